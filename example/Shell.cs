/*
 * Plays the Unity player's part: starts at the title scene, runs frames at 60 a second, turns typed
 * commands into input (a click, a key, a slider move, a finger dragged over the board) and prints what
 * the screen shows after each.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shell drives Host's frames and input, and reads the screen back from the live objects. Program
/// prints Screen once after construction, then once per command through Run.
/// </summary>
public class Shell
{
    public const float Frame = 1f / 60f;
    /// <summary>
    /// Cast from GameManager's enum, so the board's size follows the game's own values.
    /// </summary>
    private const int Rows = (int)GameManager.GameValue.stageRow;
    private const int Cols = (int)GameManager.GameValue.stageCol;

    public Shell()
    {
        // Scenes are registered, then title is loaded. One frame is run so the title's scripts
        // have woken before Program prints the first screen.
        Scenes.Register();
        Host.LoadScene("title");
        Host.Frame(Frame);
    }

    // Runs one command; gives a one-line message for bad input, then the screen.
    public string Run(string line)
    {
        // Runs of spaces are dropped. A blank line gives no message and just the screen.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string message = words.Length == 0 ? "" : Command(words[0], words.Skip(1).ToArray());
        return (message == "" ? "" : message + "\n") + Screen();
    }

    private string Command(string command, string[] args)
    {
        float number = 0f;
        // The number is always read from the last argument, in invariant culture, so "0.5" parses
        // the same everywhere. Each command checks its own argument count.
        bool hasNumber = args.Length > 0 && float.TryParse(args[args.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (command)
        {
            case "wait":
                if (args.Length != 1 || !hasNumber) return "usage: wait SECONDS";
                Wait(number);
                return "";
            case "click":
                // Takes the first object of that name that has a Button.
                Button button = args.Length == 1 ? Find<Button>(args[0]) : null;
                if (button == null) return "no button here: " + string.Join(" ", args);
                if (!button.enabled) return "button is off: " + args[0];
                button.onClick.Invoke();
                // One frame follows each click, so a scene change queued by LoadLevel, which lands
                // at the end of a frame, shows up in this same screen.
                Host.Frame(Frame);
                return "";
            case "key":
                KeyCode key;
                // Matching ignores case. IsDefined refuses plain numbers, so "key 5" is rejected
                // even though Enum.TryParse turns it into (KeyCode)5, while "key escape" gives
                // Escape.
                if (args.Length != 1 || !Enum.TryParse(args[0], true, out key) || !Enum.IsDefined(key)) return "unknown key: " + string.Join(" ", args);
                Host.PressKey(key);
                Host.Frame(Frame);
                return "";
            case "slide":
                Slider slider = args.Length == 2 && hasNumber ? Find<Slider>(args[0]) : null;
                if (slider == null) return "usage: slide SLIDER VALUE, with a slider on the screen";
                slider.value = number;
                Host.Frame(Frame);
                return "";
            case "drag":
                return Drag(args);
            case "show":
                return "";
            case "quit":
                // This sets Host.m_Quit, which ends Program's read loop. The screen is still
                // printed once after it.
                Application.Quit();
                return "";
        }
        return "unknown command: " + command;
    }

    public void Wait(float seconds)
    {
        // Runs seconds × 60 frames, rounded. For example, 0.5 runs 30 frames and 1.5 runs 90. A
        // zero or negative value runs none, and the loop stops early once the app has quit.
        for (int i = (int)Math.Round(seconds * 60f); i > 0 && !Host.m_Quit; i--) Host.Frame(Frame);
    }

    // Press on the first cell, move through the rest a frame each, release on the last.
    private string Drag(string[] cells)
    {
        if (Host.m_Scene != "game") return "no board here";
        Vector3[] points = new Vector3[cells.Length];
        // Every cell is checked before any input is sent, so one bad cell cancels the whole drag.
        for (int i = 0; i < cells.Length; i++)
        {
            string[] rc = cells[i].Split(',');
            int row, col;
            if (rc.Length != 2 || !int.TryParse(rc[0], out row) || !int.TryParse(rc[1], out col) || row < 0 || row >= Rows || col < 0 || col >= Cols)
                return "bad cell: " + cells[i] + " (ROW,COL with ROW 0-7 and COL 0-5)";
            points[i] = Scenes.CellCenter(row, col);
        }
        // Reached with no arguments, because then the check loop does nothing.
        if (points.Length == 0) return "usage: drag ROW,COL ROW,COL ...";
        // The button is held for one frame per cell, and the release adds one more. So "drag 0,0
        // 0,1 1,1" takes 4 frames: press, move, move, release.
        foreach (Vector3 point in points)
        {
            Host.SetMouse(true, point);
            Host.Frame(Frame);
        }
        Host.SetMouse(false, points[points.Length - 1]);
        Host.Frame(Frame);
        return "";
    }

    private static T Find<T>(string name) where T : Component
    {
        GameObject go = Host.Objects().FirstOrDefault(o => o.name == name && o.GetComponent<T>() != null);
        return go == null ? null : go.GetComponent<T>();
    }

    // The blocks on the board by cell, as the scene shows them.
    public static Block[,] Board()
    {
        // Only blocks whose parent is named "blocks" are placed, each at its m_row and m_col.
        // Cells with no block stay null. If two blocks claim one cell, the later one in
        // Host.Objects order wins.
        Block[,] board = new Block[Rows, Cols];
        foreach (GameObject go in Host.Objects())
        {
            Block block = go.GetComponent<Block>();
            if (block != null && go.transform.parent != null && go.transform.parent.name == "blocks")
                board[block.m_row, block.m_col] = block;
        }
        return board;
    }

    /// <summary>
    /// Static, so Program can print the first screen straight after construction.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        GlobalManager global = UnityEngine.Object.FindObjectOfType(typeof(GlobalManager)) as GlobalManager;
        // Reported as hidden when there is no GlobalManager or it has no ADSManager.
        bool banner = global != null && global.m_ADSManager != null && global.m_ADSManager.m_IsShow;
        screen.AppendLine("scene: " + Host.m_Scene + " | ad banner: " + (banner ? "shown" : "hidden"));
        // Lists each playing AudioSource as clip name, "loop" if it loops, then volume to two
        // decimals, for example "NAME loop 0.80".
        string sounds = string.Join(", ", Host.Objects().Select(o => o.audio).Where(a => a != null && a.isPlaying)
            .Select(a => a.clip.name + (a.loop ? " loop" : "") + " " + Number(a.volume)));
        screen.AppendLine("sound: " + (sounds == "" ? "-" : sounds));
        foreach (GameObject go in Host.Objects())
        {
            // The parent's name is prefixed, so repeated names such as tx_input read as
            // best_record/tx_input.
            string name = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
            Text text = go.GetComponent<Text>();
            if (text != null)
                screen.AppendLine("text " + name + ": " + text.text + (text.color.Equals(Color.white) ? "" : " (" + Hex(text.color) + ")"));
            Button button = go.GetComponent<Button>();
            Image image = go.GetComponent<Image>();
            string sprite = image != null && image.sprite != null ? " " + image.sprite.name : "";
            // An object with a Button gets one button line, with on or off and its sprite, instead
            // of an image line.
            if (button != null)
                screen.AppendLine("button " + go.name + ": " + (button.enabled ? "on" : "off") + sprite);
            else if (image != null)
                screen.AppendLine("image " + go.name + sprite);
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) screen.AppendLine("slider " + go.name + ": " + Number(slider.value));
        }
        if (Host.m_Scene == "game") screen.Append(BoardText());
        return screen.ToString();
    }

    // A letter by colour (T: bonus time block), then * selected, x exploding, v falling, > flying to the clock.
    private static string BoardText()
    {
        StringBuilder text = new StringBuilder("board:\n");
        Block[,] board = Board();
        for (int row = 0; row < Rows; row++)
        {
            for (int col = 0; col < Cols; col++)
            {
                Block block = board[row, col];
                if (block == null) { text.Append(" . "); continue; }
                // Each cell takes three characters (a space, the letter, then the marker), so the
                // columns line up. An empty cell prints " . ". The block type's number picks the
                // letter from the string.
                text.Append(' ').Append("YGPRB?T"[(int)block.GetType()]);
                switch (block.GetState())
                {
                    case Block.State.select: text.Append('*'); break;
                    case Block.State.bomb: text.Append('x'); break;
                    case Block.State.start:
                    case Block.State.move: text.Append('v'); break;
                    case Block.State.moveTarget: text.Append('>'); break;
                    default: text.Append(' '); break;
                }
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    private static string Number(float value)
    {
        // Always a dot and two decimals, so 0.5 prints as "0.50" in any culture.
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    private static string Hex(Color c)
    {
        // Each channel is scaled to 0–255, rounded, and written as two hex digits: r = 0.5 gives
        // 127.5, which rounds to 128, or "80".
        return "#" + string.Concat(new float[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(v * 255f)).ToString("X2")));
    }
}
