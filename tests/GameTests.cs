/*
 * Plays the game through Play's helpers and checks its rules. Each test begins at the title with
 * Start or in a running game with StartGame. It gives Run commands such as click, wait, key and
 * show, and drags or touches cells given as (row, col). It then asserts on the screen text that
 * Run returns and on the blocks, the clock and the score. Any layout a test needs is picked from
 * what Chains and Cells report rather than set up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Indexed by a Block.Type's number to name that colour's bomb button, so the order must follow
    /// the enum's first five values.
    /// </summary>
    private static readonly string[] Colours = { "yellow", "green", "pink", "red", "blue" };

    [Fact]
    public void GameStart_Drops48BlocksRowByRowThenStartsTheClockAt50()
    {
        Start();
        Assert.Contains("tx_time: 50", Run("click btn_start"));
        Assert.All(Cells(), c => Assert.Null(At(c)));
        Run("wait 0.5");
        // Half a second in, row 7 already holds a block while row 0 is still empty.
        Assert.NotNull(At((7, 0)));
        Assert.Null(At((0, 0)));
        Run("wait 1.5");
        Assert.All(Cells(), c => Assert.Equal(Block.State.normal, At(c).GetState()));
        Assert.True(Cells().Select(c => At(c).GetType()).Distinct().Count() > 1);
        Run("wait 1");
        // Three seconds after the click the clock reads 49, not 47, so it only started once the
        // board was full.
        Assert.Equal(49, Clock());
    }

    [Fact]
    public void Link_ExplodesThreeScoresOneAndRefillsTheBoard()
    {
        StartGame();
        List<(int row, int col)> chain = Chains().First(p => p.Count == 3);
        Drag(chain);
        Assert.Equal(1, Score());
        Assert.All(chain, c => Assert.Equal(Block.State.bomb, At(c).GetState()));
        // The gauge runs from -300, empty, to 0, full; one chain of three moves it by 10, to -290.
        Assert.Equal(-290f, Find("img_bombGauge").GetComponent<RectTransform>().anchoredPosition.x);
        Run("wait 1.5");
        Assert.All(Cells(), c => Assert.Equal(Block.State.normal, At(c).GetState()));
    }

    [Fact]
    public void Link_RefusesAGapAnotherColourAndFewerThanThreeAndUnselectsGoingBack()
    {
        StartGame();
        // A two-block chain whose first block has a neighbour of another colour and a block of its
        // own colour two cells away, so each refused case fits into one link.
        var (a, b, other, gap) = (from p in Chains() where p.Count == 2
                                  from o in Cells() where Distance(p[0], o) == 1 && At(o).GetType() != At(p[0]).GetType()
                                  from g in Cells() where Distance(p[0], g) == 2 && At(g).GetType() == At(p[0]).GetType()
                                  select (p[0], p[1], o, g)).First();
        Touch(true, a);
        Touch(true, gap);
        Touch(true, other);
        Touch(true, b);
        Assert.Equal(Block.State.select, At(a).GetState());
        Assert.Equal(Block.State.normal, At(gap).GetState());
        Assert.Equal(Block.State.normal, At(other).GetState());
        Assert.Equal(Block.State.select, At(b).GetState());

        // Touching a again steps back and unselects b; releasing with only two blocks leaves both
        // normal and scores nothing.
        Touch(true, a);
        Assert.Equal(Block.State.normal, At(b).GetState());
        Touch(true, b);
        Touch(false, b);
        Assert.Equal(Block.State.normal, At(a).GetState());
        Assert.Equal(Block.State.normal, At(b).GetState());
        Assert.Equal(0, Score());
    }

    [Fact]
    public void ColourBomb_TurnsOnAtAFullGaugeAndClearsOneColour()
    {
        StartGame();
        RawImage uv = Find("img_uv0").GetComponent<RawImage>();
        // Links the longest chain, at most 30 times, until the red bomb button is on, which means
        // the gauge is full.
        for (int i = 0; i < 30 && Run("show").Contains("btn_red: off"); i++)
        {
            Drag(Chains().OrderByDescending(p => p.Count).First());
            Run("wait 1.2");
        }
        string screen = Run("show");
        Assert.Contains("button btn_red: on able_redbomb", screen);
        Assert.Contains("image img_ani", screen);
        Assert.Equal(0f, Find("img_bombGauge").GetComponent<RectTransform>().anchoredPosition.x);
        float x = uv.uvRect.x;
        Run("wait 0.5");
        // The double modulo measures the drift across the wrap: a move from 0.95 to 0.1 gives
        // ((-0.85 % 1) + 1) % 1 = 0.15.
        Assert.True(((uv.uvRect.x - x) % 1f + 1f) % 1f > 0.1f);

        Block.Type colour = Cells().GroupBy(c => At(c).GetType()).OrderByDescending(g => g.Count()).First().Key;
        List<(int row, int col)> cells = Cells().Where(c => At(c).GetType() == colour && At(c).GetState() == Block.State.normal).ToList();
        int score = Score();
        screen = Run("click btn_" + Colours[(int)colour]);
        // The score rises by the count of that colour's normal blocks less 2; for example, 12
        // blocks add 10.
        Assert.Equal(score + cells.Count - 2, Score());
        Assert.All(cells, c => Assert.Equal(Block.State.bomb, At(c).GetState()));
        Assert.Contains("button btn_red: off disable_redbomb", screen);
        Assert.DoesNotContain("img_ani", screen);
        Assert.Equal(-300f, Find("img_bombGauge").GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Theory]
    [InlineData(300f)]
    [InlineData(30f)]
    public void BonusTimeBlock_DropsInFallsAndReachesTheClockForTenSecondsAtMostTheMaximum(float maximum)
    {
        StartGame();
        // A maximum of 30, below the clock's 50, checks the cap, while 300 lets the full ten
        // seconds count.
        GameManager.Instance.m_TimeMax = maximum;
        Run("wait 3");
        Drag(Chains().First(p => p.Count == 3));
        Run("wait 1.5");
        (int row, int col) bonus = Cells().Single(c => At(c).GetType() == Block.Type.bonus);
        Assert.Equal(0, bonus.row);
        Touch(true, bonus);
        Assert.Equal(Block.State.normal, At(bonus).GetState());
        Touch(false, bonus);

        for (int i = 0; i < 20; i++)
        {
            int before = Clock();
            // Under the bonus block first, else beside the cells under it, so that their colours change.
            Drag(Chains().Where(p => p.Count >= 3).OrderByDescending(p => p.Sum(c => c.row <= bonus.row ? 0 : c.col == bonus.col ? 10 : System.Math.Abs(c.col - bonus.col) == 1 ? 1 : 0)).ThenBy(p => p.Count).First());
            Run("wait 1.2");
            // Once no bonus block is left in its column, the clock must have gained ten seconds up
            // to the maximum, less up to 3 that ran meanwhile: from 41, that is 48 to 51 with 300
            // and 27 to 30 with 30.
            if (!Cells().Any(c => c.col == bonus.col && At(c).GetType() == Block.Type.bonus))
            {
                Assert.InRange(Clock(), System.Math.Min(before + 10, maximum) - 3, System.Math.Min(before + 10, maximum));
                return;
            }
            bonus = Cells().Single(c => c.col == bonus.col && At(c).GetType() == Block.Type.bonus);
        }
        Assert.Fail("the bonus block did not reach the bottom row");
    }

    [Fact]
    public void Clock_PausesResumesAndTurnsRedWithTheTimerSoundUnderTen()
    {
        StartGame();
        Run("click btn_pause");
        int paused = Clock();
        Run("wait 2");
        Assert.Equal(paused, Clock());
        Run("click btn_replay");
        string screen = Run("wait 2");
        // Two seconds after resuming, the clock is down by 2 or 3, depending on where it stood
        // within its second.
        Assert.InRange(Clock(), paused - 3, paused - 2);
        Assert.DoesNotContain("timer", screen);
        // Another 38.5 seconds bring it to 9, under ten, where it turns red and the timer sound
        // loops.
        screen = Run("wait 38.5");
        Assert.Contains("tx_time: 9 (#E60000)", screen);
        Assert.Contains("timer loop", screen);
    }

    [Fact]
    public void TimeUp_ShowsTheResultWithTheBestBadgeAndSavesTheRecords()
    {
        StartGame();
        Drag(Chains().First(p => p.Count == 3));
        string screen = Run("wait 60");
        // One chain of three gives a result of 1, a new best, so the badge shows and both records
        // are saved as 1.
        Assert.Contains("text dialog/tx_score: 1 CM", screen);
        Assert.Contains("image img_best", screen);
        Assert.Contains("result loop", screen);
        Assert.Equal(1, PlayerPrefsX.SecurityGetInt("BestScore", 0));
        Assert.Equal(1, PlayerPrefsX.SecurityGetInt("WeekScore0", 0));
        Assert.StartsWith("scene: title", Run("click btn_close"));
    }

    [Fact]
    public void ResultDialog_NewGameRestartsTheBoardAndEscapeGoesToTheTitle()
    {
        StartGame();
        string screen = Run("wait 60");
        Assert.Contains("text dialog/tx_score: 0 CM", screen);
        Assert.DoesNotContain("img_best", screen);
        screen = Run("click btn_newgame");
        Assert.DoesNotContain("btn_newgame", screen);
        Assert.DoesNotContain("result loop", screen);
        Assert.Contains("tx_time: 50", screen);
        Run("wait 2");
        Assert.All(Cells(), c => Assert.Equal(Block.State.normal, At(c).GetState()));

        // A chain still exploding when the time is up is not carried into the next game.
        while (Clock() > 0) Host.Frame(Shell.Frame);
        Drag(Chains().First(p => p.Count == 3));
        Run("wait 1");
        Run("click btn_newgame");
        while (GameManager.Instance.m_GameState != GameManager.State.play) Host.Frame(Shell.Frame);
        Block[,] board = Shell.Board();
        Run("wait 1");
        Assert.Equal(board, Shell.Board());
        Run("wait 60");
        Assert.StartsWith("scene: title", Run("key Escape"));
    }

    [Fact]
    public void SoundEffects_ComeFromThePoolAndGoBackWhenDone()
    {
        Start();
        Run("click btn_option");
        // Clicking options plays a sound from a pooled AudioObject; half a second later it is
        // inactive and back in the first pool entry.
        GameObject sound = Find("AudioObject");
        Assert.True(sound.audio.isPlaying);
        Run("wait 0.5");
        Assert.False(sound.activeSelf);
        Assert.Contains(sound, ObjectPool.Instance.m_Entries[0].m_Pool);
    }

    [Fact]
    public void SoundOff_TheGameStillRunsToItsResult()
    {
        PlayerPrefsX.SecuritySetFloat("VolumeSound", 0f);
        StartGame();
        Assert.Contains("text dialog/tx_score: 0 CM", Run("wait 60"));
    }

    [Fact]
    public void Decorations_TheBackgroundDriftsAndTheResultBlockJumpsAndBlinks()
    {
        Start();
        RectTransform background = Find("img_background").GetComponent<RectTransform>();
        Vector2 position = background.anchoredPosition;
        float angle = background.localEulerAngles.z;
        Run("wait 1");
        Assert.NotEqual(position.x, background.anchoredPosition.x);
        Assert.NotEqual(angle, background.localEulerAngles.z);

        Run("click btn_start");
        Run("wait 62");
        Transform block = Find("ResultBlock").transform;
        Animator eye = block.FindChild("eye").GetComponent<Animator>();
        HashSet<float> heights = new HashSet<float>();
        HashSet<float> kinds = new HashSet<float>();
        // Over 900 frames after the result, the block must take more than 10 heights and its eye
        // more than one kind.
        for (int i = 0; i < 15 * 60; i++)
        {
            Host.Frame(Shell.Frame);
            heights.Add(block.localPosition.y);
            kinds.Add(eye.GetFloat("kind"));
        }
        Assert.True(heights.Count > 10);
        Assert.True(kinds.Count > 1);
    }
}
