// Issue "Achievements, statistics and the Steam stats report": jobs 26-28.
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact drives a GameRun with text commands such as wait, click, key, hold and show, then
/// checks the managers reached through GameManager.Instance; show returns lines of "path: text"
/// that the asserts search.
/// </summary>
public class AchievementsTests
{
    /// <summary>
    /// Counts levels, not achievements: every Row entry of each achievement in the group adds one,
    /// the total that the window's "Unlocked x / n" label is compared with for that tab.
    /// </summary>
    static int count(AchievementManager manager, AchievementGroup group) =>
        manager.AchievList.Where(x => x.Group == group).Sum(x => x.Row.Count);

    [Fact]
    public void Job26_Unlock() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var manager = GameManager.Instance.AchievManager;
        // Two clicks short of the first Click level: the first click leaves AchievUnlocked at 0,
        // the second unlocks it for 10 points.
        Statistic.Clicks.SetValue(98);

        game.Run("click Orb");
        Assert.Equal(0, manager.AchievUnlocked.ValueInt);

        // The pop-up is read before the wait; key A then brings up the panel whose Recently grid
        // holds the newest achievement in Cell0.
        string shown = game.Run("click Orb", "show UnlockMessage", "wait 0.2", "key A", "show Achievements");
        Assert.Equal(1, manager.AchievUnlocked.ValueInt);
        Assert.Equal(10, manager.AchievsPoints.ValueInt);
        Assert.Contains("UnlockMessage/labelPanel/label: <b>Achievement</b> | Clicker | <b>unlocked!</b>", shown);
        Assert.Contains("Achievements/Recently/Cell0/views/Achievement/labelPanel/label: Clicker", shown);
        // The same unlock is reported to the Steam stats under the API name Click_1.
        Assert.True(SteamUserStats.Achievements["Click_1"]);

        // Two more seconds and the pop-up has hidden itself without a click.
        game.Run("wait 2");
        Assert.False(manager.unlock_message.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void StatisticsOffInAChallenge_KeepsCommonAchievementsLocked() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var manager = GameManager.Instance.AchievManager;
        var challenges = GameManager.Instance.ChallengeManager;
        // A challenge whose rules turn statistics off: even 100 clicks set at once leave the Click
        // levels locked.
        challenges.ActiveChallenge = new Challenge("Test", 0) { Rules = new ChallengeRulles(statistic: false) };

        Statistic.Clicks.SetValue(100);
        Assert.Equal(0, manager.AchievUnlocked.ValueInt);

        challenges.ActiveChallenge = null;
        // With the challenge cleared, one more click changes Clicks again, and the first Click
        // level now unlocks.
        game.Run("click Orb");
        Assert.True(manager.AchievList.Find(x => x.Key == AchievementKey.Click).Row[0].Unlocked);
    });

    [Fact]
    public void PopUps_QueueAndAClickSkips() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        Statistic.Clicks.SetValue(100);
        // Both statistics cross a threshold together, so two pop-ups queue: Clicker shows first, a
        // click on it brings Automaton, and a second click closes the pop-up.
        Statistic.AutoClicksTotal.SetValue(1000);

        Assert.Contains("Clicker", game.Run("show UnlockMessage"));
        Assert.Contains("Automaton", game.Run("click UnlockMessage", "show UnlockMessage"));
        game.Run("click UnlockMessage");
        Assert.False(GameManager.Instance.AchievManager.unlock_message.gameObject.activeSelf);
        // Recently lists the newest first, so Automaton comes before Clicker.
        Assert.Equal(new[] { "Automaton", "Clicker" }, GameManager.Instance.AchievManager.Recently.Data.Select(x => new string(x.Name)));
    });

    [Fact]
    public void EarnedLevels_ComeBackAfterARestartWithoutPopUps()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 2");
            Statistic.Clicks.SetValue(99);
            // The hundredth click earns Clicker; then Return and quit leave a save for the second
            // run.
            game.Run("click Orb", "key Return", "quit");
        });
        Fresh.Run(() =>
        {
            // GameRun(true) starts from that save: the level counts again with its points but is
            // not announced, while a level first earned after the restart still pops up.
            var game = new GameRun(true);
            game.Run("wait 2");
            var manager = GameManager.Instance.AchievManager;
            Assert.Equal(1, manager.AchievUnlocked.ValueInt);
            Assert.Equal(10, manager.AchievsPoints.ValueInt);
            Assert.Equal("", game.Run("show UnlockMessage"));

            Statistic.AutoClicksTotal.SetValue(1000);
            Assert.Contains("Automaton", game.Run("show UnlockMessage"));
        });
    }

    [Fact]
    public void Job27_AchievementsWindow() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var manager = GameManager.Instance.AchievManager;
        Statistic.Clicks.SetValue(100);
        // all counts every achievement, common only the levels of the Common group; Clicker is the
        // one unlocked level in both.
        int all = manager.AllAchievs.Count, common = count(manager, AchievementGroup.Common);

        game.Run("key A");
        Assert.True(manager.Window.page.GetComponent<Canvas>().enabled);
        // Plain A enables the page's Canvas; with Shift held, A opens AchievementsWindow, whose
        // label counts against all achievements.
        string shown = game.Run("hold LeftShift", "key A", "release LeftShift", "show AchievementsWindow");
        Assert.Contains("AchievementsWindow/LabelPanel/Label: Unlocked 1 / " + all, shown);
        Assert.Contains("Label: Unlocked 1 / " + common, game.Run("click AchievementsWindow/common/button", "show AchievementsWindow"));
        Assert.Contains("Label: Unlocked 0 / " + count(manager, AchievementGroup.Secrets), game.Run("click AchievementsWindow/secret/button", "show AchievementsWindow"));

        // Cells[0] of the secret tab shows a locked secret, so its tip hides the name as ???; the
        // grid reuses this cell object on each refresh, so later ShowTip calls read whatever item
        // it then holds.
        var cell = manager.Window.scroll.Cells[0].views.Find("Achievement").GetComponent<AchievementVisual>();
        cell.ShowTip();
        Assert.Equal("???", manager.Tip.label.text);

        // Back on the common tab, showUnlocked leaves out the one unlocked level, giving common -
        // 1 items, and Cell0 now holds the locked Clicker II, whose tip names it.
        game.Run("click AchievementsWindow/common/button", "click AchievementsWindow/showUnlocked");
        Assert.Equal(common - 1, manager.Window.scroll.Data.Count);
        Assert.DoesNotContain(manager.Window.scroll.Data, x => x.Unlocked);
        cell.ShowTip();
        Assert.Contains("<b>Clicker II</b>", manager.Tip.label.text);

        // Escape closes the window and its tip together.
        game.Run("key Escape");
        Assert.False(manager.Window.gameObject.activeSelf);
        Assert.False(manager.Tip.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job28_Statistics() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        // The statistics panel shows nothing until S is pressed.
        Assert.DoesNotContain("Statistics/", game.Run("show Statistics"));

        string shown = game.Run("key S", "click Orb", "wait 1", "show Statistics");
        // After one click and a second of play, mana is 1 and income 0 since nothing was bought;
        // played time matches TimeSession and is past 0s.
        Assert.Contains("Mana: 1.00", shown);
        Assert.Contains("Income: 0.00", shown);
        Assert.Contains("Clicks: 1", shown);
        Assert.Contains("Played time: " + Statistic.time_to_string(Statistic.TimeSession.Value), shown);
        Assert.NotEqual("0s", Statistic.time_to_string(Statistic.TimeSession.Value));

        // Shift with S opens StatsWindow; all time so far was played as Apprentice, so its share
        // is 100% and Druid's 0%.
        shown = game.Run("hold LeftShift", "key S", "release LeftShift", "show StatsWindow");
        var played = Statistic.GetClassPlayedTime(HeroesNames.Apprentice);
        Assert.NotEqual(0UL, played);
        Assert.Contains("StatsWindow/Apprentice/TimePanel/Time: " + Statistic.time_to_string(played), shown);
        Assert.Contains("StatsWindow/Apprentice/PartPanel/Part: 100.00%", shown);
        Assert.Contains("StatsWindow/Druid/PartPanel/Part: 0.00%", shown);
        game.Run("key Escape");
        Assert.False(GameManager.Instance.StatsWindow.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });
}
