/*
 * Shared fixture for the scene tests. The constructor resets the host, points saved prefs at a
 * temporary file and fixes the platform, culture and random seed. Dispose resets the host again
 * and deletes that file. Start builds a new Shell and returns its screen text, Restart quits and
 * starts again over the same prefs file, and Run sends text commands to the current shell. The
 * other helpers read labels and the board: an 8-row by 6-column grid, a king-move distance, and a
 * search for every same-colour path a player could drag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew, as example/ does, with the saved prefs in a file of its own.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Each test instance gets its own file, so prefs written by one test never reach another.
    /// </summary>
    private readonly string m_Prefs = Path.GetTempFileName();
    private Shell m_Shell;

    protected Play()
    {
        Host.Reset();
        PlayerPrefs.path = m_Prefs;
        Application.platform = RuntimePlatform.LinuxPlayer;
        // The invariant culture and the fixed seed keep formatted numbers such as 0.50 or 12,345
        // and any random draws the same on every machine and every run.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(m_Prefs);
    }

    /// <summary>
    /// Run needs m_Shell, so Start must be called before any command is sent.
    /// </summary>
    protected string Start()
    {
        m_Shell = new Shell();
        return Shell.Screen();
    }

    // Quits, then starts again with the prefs read back from the file.
    protected string Restart()
    {
        Application.Quit();
        Host.Reset();
        // The path is set again after the reset, so the next start reads what the previous run
        // saved to this test's file.
        PlayerPrefs.path = m_Prefs;
        return Start();
    }

    protected string Run(string command)
    {
        return m_Shell.Run(command);
    }

    protected void StartGame()
    {
        Start();
        Run("click btn_start");
        Run("wait 2");
    }

    protected static GameObject Find(string name)
    {
        // First throws if no object has that name, so a missing label fails the test at once.
        return Host.Objects().First(o => o.name == name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    protected static int Score()
    {
        // AllowThousands lets a label such as 12,345 parse as 12345.
        return int.Parse(Text("tx_cm"), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
    }

    protected static int Clock()
    {
        return int.Parse(Text("tx_time"), CultureInfo.InvariantCulture);
    }

    protected static IEnumerable<(int row, int col)> Cells()
    {
        // Index i maps to row i / 6 and column i % 6; for example, 13 gives (2, 1).
        return Enumerable.Range(0, 48).Select(i => (i / 6, i % 6));
    }

    protected static Block At((int row, int col) cell)
    {
        return Shell.Board()[cell.row, cell.col];
    }

    protected static int Distance((int row, int col) a, (int row, int col) b)
    {
        // Diagonal neighbours count as distance 1: (2,3) and (3,4) give max(1, 1) = 1.
        return Math.Max(Math.Abs(a.row - b.row), Math.Abs(a.col - b.col));
    }

    // Every run of settled blocks of one colour, each a neighbour of the last, 2 to 6 long.
    protected static List<List<(int row, int col)>> Chains()
    {
        List<List<(int row, int col)>> chains = new List<List<(int row, int col)>>();
        Block[,] board = Shell.Board();
        // A cell can join a chain only if it holds a block in the normal state whose type is below
        // Block.Type.max.
        Func<(int row, int col), bool> settled = c => board[c.row, c.col] != null && board[c.row, c.col].GetState() == Block.State.normal && board[c.row, c.col].GetType() < Block.Type.max;
        Action<List<(int row, int col)>> grow = null;
        grow = path =>
        {
            // Every prefix of length 2 or more is recorded, and each path is found from both ends,
            // so one run of 3 yields several entries.
            if (path.Count >= 2) chains.Add(new List<(int row, int col)>(path));
            if (path.Count == 6) return;
            foreach ((int row, int col) next in Cells())
            {
                if (Distance(next, path[path.Count - 1]) != 1 || path.Contains(next) || !settled(next)) continue;
                // Colour is compared with the chain's first cell, so the whole path shares one
                // type.
                if (board[next.row, next.col].GetType() != board[path[0].row, path[0].col].GetType()) continue;
                path.Add(next);
                grow(path);
                // Removing the last cell after the recursive call backtracks, so the same list can
                // be reused for the next neighbour.
                path.RemoveAt(path.Count - 1);
            }
        };
        foreach ((int row, int col) cell in Cells().Where(settled)) grow(new List<(int row, int col)> { cell });
        return chains;
    }

    protected string Drag(IEnumerable<(int row, int col)> cells)
    {
        // Cells are sent as row,col pairs separated by spaces, for example "drag 0,0 0,1 1,1".
        return Run("drag " + string.Join(" ", cells.Select(c => c.row + "," + c.col)));
    }

    // One frame with the finger on a cell, held down or lifted.
    protected static void Touch(bool held, (int row, int col) cell)
    {
        Host.SetMouse(held, Scenes.CellCenter(cell.row, cell.col));
        Host.Frame(Shell.Frame);
    }
}
