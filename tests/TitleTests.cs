/*
 * Scene tests for the title screen, options, tutorial and weekly record pages, driven through
 * shell commands and checked against the screen text. Most tests store prefs before Start so the
 * program reads them when it starts up. Two tests check directly how GlobalManager places a score
 * in the weekly top five, and how PlayerPrefsX encodes values and falls back to the default.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void Start_OpensTheTitleWithTheBannerAndTheBgmAtItsSavedVolume()
    {
        PlayerPrefsX.SecuritySetFloat("VolumeBGM", 0.5f);
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        // Error output is captured so the test can count ads initialisation lines; it is restored
        // before the asserts, so a failure leaves the console as it was.
        Console.SetError(log);
        string screen = Start();
        Console.SetError(error);
        Assert.Single(Regex.Matches(log.ToString(), "ads: init"));
        Assert.Contains("scene: title | ad banner: shown", screen);
        // The saved 0.5 is shown with two decimals as 0.50.
        Assert.Contains("sound: main loop 0.50", screen);
    }

    [Fact]
    public void Title_OpensTheRecordsAndStartsAGame()
    {
        Start();
        Assert.StartsWith("scene: select", Run("click btn_record"));
        Assert.StartsWith("scene: title", Run("click btn_title"));
        Assert.StartsWith("scene: game", Run("click btn_start"));
    }

    [Fact]
    public void Options_ShowTheSavedVolumesAndKeepWhatTheSlidersSet()
    {
        PlayerPrefsX.SecuritySetFloat("VolumeSound", 0.3f);
        Start();
        string screen = Run("click btn_option");
        // No BGM volume was saved, so its slider shows the 1.00 default beside the saved 0.30.
        Assert.Contains("slider slider_bgm: 1.00", screen);
        Assert.Contains("slider slider_sound: 0.30", screen);
        // At 0 the main loop line drops off the screen; sliding to 0.6 brings it back at that
        // volume.
        Assert.DoesNotContain("main loop", Run("slide slider_bgm 0"));
        Assert.Contains("main loop 0.60", Run("slide slider_bgm 0.6"));
        Assert.DoesNotContain("slider_bgm", Run("key Escape"));

        // After Restart the title plays the main loop at 0.60, so the slider value was saved.
        Assert.Contains("main loop 0.60", Restart());
        Run("click btn_option");
        Run("slide slider_sound 0.8");
        // Exit quits the program; the restart then shows the sound slider saved at 0.80.
        Run("click btn_Exit");
        Assert.True(Host.m_Quit);
        Restart();
        Assert.Contains("slider slider_sound: 0.80", Run("click btn_option"));
    }

    [Fact]
    public void Options_HideTheExitButtonOnIPhone()
    {
        // Set after the constructor, so it overrides the Linux platform chosen there.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        string screen = Run("click btn_option");
        Assert.Contains("btn_close", screen);
        Assert.DoesNotContain("btn_Exit", screen);
    }

    [Fact]
    public void Tutorial_OpensAndClosesByButtonOrEscape()
    {
        Start();
        Assert.Contains("btn_tutorial_close", Run("click btn_tutorial"));
        Assert.DoesNotContain("btn_tutorial_close", Run("click btn_tutorial_close"));
        Run("click btn_tutorial");
        Assert.DoesNotContain("btn_tutorial_close", Run("key Escape"));
    }

    [Fact]
    public void WeeklyRecords_ShowBestThisWeekAndLastWeek()
    {
        // Storing the current week prevents the weekly rollover, so the seeded scores count as
        // this week's.
        PlayerPrefsX.SecuritySetInt("WeekOfMonth", Tool.GetCurrentWeekOfMonth());
        PlayerPrefsX.SecuritySetInt("BestScore", 12345);
        PlayerPrefsX.SecuritySetInt("WeekScore0", 500);
        PlayerPrefsX.SecuritySetInt("LastWeekScore0", 77);
        Start();
        string screen = Run("click btn_record");
        Assert.Contains("best_record/tx_input: 12,345 CM\n", screen);
        Assert.Contains("weekly_best/tx_input: 500 CM\n", screen);
        Assert.Contains("record_1st/tx_input: 500 CM\n", screen);
        // Empty ranking slots show a dash, and the best score gets a thousands separator.
        Assert.Contains("record_2nd/tx_input: - CM\n", screen);

        // Each click of the week button switches between this week's and last week's lists, so a
        // second click returns to this week.
        screen = Run("click btn_weekSelect");
        Assert.Contains("record/tx_weeklyRecord: Last Week Record\n", screen);
        Assert.Contains("record_1st/tx_input: 77 CM\n", screen);
        Assert.Contains("record_1st/tx_input: 500 CM\n", Run("click btn_weekSelect"));
        Assert.StartsWith("scene: title", Run("key Escape"));
    }

    [Fact]
    public void WeeklyRollover_MovesThisWeekToLastWeekWhenTheWeekChanged()
    {
        int week = Tool.GetCurrentWeekOfMonth();
        // Stores a week other than the current one: week 3 gives 4, week 6 gives 1.
        PlayerPrefsX.SecuritySetInt("WeekOfMonth", week % 6 + 1);
        PlayerPrefsX.SecuritySetInt("WeekScore0", 900);
        PlayerPrefsX.SecuritySetInt("LastWeekScore0", 5);
        Start();
        // After the rollover this week's list is empty, and last week holds the 900 that replaced
        // the old 5.
        Assert.Contains("record_1st/tx_input: - CM\n", Run("click btn_record"));
        Assert.Contains("record_1st/tx_input: 900 CM\n", Run("click btn_weekSelect"));
        Assert.Equal(week, PlayerPrefsX.SecurityGetInt("WeekOfMonth", 0));
        Assert.Equal(900, PlayerPrefsX.SecurityGetInt("LastWeekScore0", 0));
        Assert.Equal(0, PlayerPrefsX.SecurityGetInt("WeekScore0", -1));
    }

    [Fact]
    public void SetScore_PlacesAScoreInTheTopFiveAndFlagsANewBest()
    {
        PlayerPrefsX.SecuritySetInt("WeekOfMonth", Tool.GetCurrentWeekOfMonth());
        PlayerPrefsX.SecuritySetInt("BestScore", 50);
        // Seeds the top five as 50, 40, 30, 20 and 10, with a best of 50.
        for (int i = 0; i < 5; i++) PlayerPrefsX.SecuritySetInt("WeekScore" + i, 50 - 10 * i);
        Start();
        GlobalManager global = GlobalManager.Instance;
        // Trace: 45 gives 50,45,40,30,20 and is not a new best; 60 gives 60,50,45,40,30 and is; 35
        // pushes out 30; 5 is below the lowest and is dropped.
        Assert.False(global.SetScore(45));
        Assert.True(global.SetScore(60));
        Assert.False(global.SetScore(35));
        Assert.False(global.SetScore(5));
        Assert.Equal(new[] { 60, 50, 45, 40, 35 }, Enumerable.Range(0, 5).Select(i => PlayerPrefsX.SecurityGetInt("WeekScore" + i, -1)));
        Assert.Equal(60, PlayerPrefsX.SecurityGetInt("BestScore", -1));
    }

    [Fact]
    public void PlayerPrefsX_HidesValuesAndGivesTheDefaultForMissingOrUnreadableOnes()
    {
        PlayerPrefsX.SecuritySetInt("Score", 1234);
        PlayerPrefsX.SecuritySetFloat("Volume", 0.25f);
        // The raw stored string does not contain the plain digits.
        Assert.DoesNotContain("1234", PlayerPrefs.GetString("Score", ""));
        Assert.Equal(1234, PlayerPrefsX.SecurityGetInt("Score", 7));
        Assert.Equal(0.25f, PlayerPrefsX.SecurityGetFloat("Volume", 7f));

        PlayerPrefs.SetString("Broken", "not Base64!");
        PlayerPrefs.SetString("Word", Convert.ToBase64String(Encoding.UTF8.GetBytes("word")));
        Assert.Equal(7, PlayerPrefsX.SecurityGetInt("Missing", 7));
        // A string that is not Base64 reads back as the default.
        Assert.Equal(7, PlayerPrefsX.SecurityGetInt("Broken", 7));
        // Valid Base64 of plain text still is not a readable stored float, so the default is
        // returned.
        Assert.Equal(7f, PlayerPrefsX.SecurityGetFloat("Word", 7f));
    }
}
