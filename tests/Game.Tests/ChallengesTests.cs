// Issue "Challenges and trials": jobs 24-25.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Facts reach a paragon level with reach, start a challenge or trial through the UI and check how
/// it ends and what it restores; GameRun.SignedIn is given one action per run, so Job24 and Job25
/// span a restart.
/// </summary>
public class ChallengesTests
{
    /// <summary>Within a tenth: the mysteries' factor (3e8 here) is what these checks see.</summary>
    static void near(double expected, double actual) => Assert.InRange(actual / expected, 0.9, 1.1);

    /// <summary>Reaches the paragon level given (2 or 3) the way its requirements ask.</summary>
    static GameManager reach(GameRun game, int level)
    {
        // Souls at 1e10, with OnSoulsChange called right after, and 50 attributes meet the paragon
        // requirements; level 3 also needs 12 completed challenges, and the level is read after a
        // second of play.
        game.Run("wait 2");
        var gm = GameManager.Instance;
        Reborn.Souls.SetValue((BigNumber)"1e10");
        gm.Reborn.OnSoulsChange();
        gm.AttributeManager.Earn(50);
        if (level >= 3) gm.ChallengeManager.CompletedChallenges.SetValue(12);
        game.Run("wait 1");
        Assert.Equal(level, gm.Paragon.Level);
        return gm;
    }

    /// <summary>Chooses the first challenge in the tab and starts it through the confirmation.</summary>
    static Challenge start(GameRun game)
    {
        // R opens the journal's challenge tab, Powerless is chosen by name and the confirmation
        // accepted; the active challenge is returned, null if none began.
        game.Run("key R", "click Journal/ChallengeManager/Powerless", "click Journal/ChallengeManager/Start", "click ConfirmWindow/Accept", "wait 1");
        return GameManager.Instance.ChallengeManager.ActiveChallenge;
    }

    /// <summary>Job 24's save without a challenge, exported before the challenge and imported over it after a restart.</summary>
    static string exported = GameRun.SaveFolder + ".challenge";

    /// <summary>
    /// The first action writes a save with VIP tier 2 and 600 of profit buff, the second plays on
    /// it, and the third restarts on the save the second left.
    /// </summary>
    [Fact]
    public void Job24_Challenge() => GameRun.SignedIn(
        () => GameRun.Save(s => { s.VipTier = 2; s.Buffs[(int)ResourcesGame.BuffProfit] = 600; }), () =>
    {
        var game = new GameRun(true);
        // The start offers to compare saves; LoadLocal with the confirmation keeps the local one.
        game.Run("wait 1", "click CompareSaveWindow/LoadLocal", "click ConfirmWindow/Accept");
        var gm = reach(game, 2);
        string shown = game.Run("key BackQuote", "click Settings/Saves/Export", "show Settings/Saves/EditorLabel/Field", "key BackQuote");
        // show returns "path: text", so the save text is whatever follows the first ": ".
        File.WriteAllText(exported, shown.Substring(shown.IndexOf(": ") + 2).Trim());
        // The baseline profit is taken with the VIP, the buff and the souls all in effect.
        var profit = gm.Profit.Value.ToDouble();
        gm.ManaChange((BigNumber)"1e6");
        // Shift makes the pack 25, so 1e6 mana buys 25 levels of tier 1, which the challenge start
        // then resets to 0.
        game.Run("hold LeftShift", "click Buildings/Building1", "release LeftShift");
        Assert.Equal(25, gm.Buildings[0].building.Level.ValueInt);

        game.Run("key R", "click Journal/ChallengeManager/Powerless");
        // Picking Powerless shows the manager, its Start button and a label of what the challenge
        // turns off.
        Assert.True(gm.ChallengeManager.gameObject.activeInHierarchy);
        Assert.True(gm.ChallengeManager.Start.gameObject.activeInHierarchy);
        Assert.Contains("VIP, buffs, market is unavailable.", gm.ChallengeManager.Label.text);

        var challenge = start(game);
        Assert.Equal("Powerless", challenge.Name);
        Assert.Equal(0, gm.Buildings[0].building.Level.ValueInt);
        // The VIP is off, and so is its starting mana of 1e9.
        Assert.Equal(0, gm.Mana.Value.ToDouble());
        // Without the mysteries, the VIP's 50% and the buff's doubling.
        near(profit / (1 + (Reborn.Souls.Value * Reborn.SoulPower.Value).ToDouble()) / 3, gm.Profit.Value.ToDouble());
        // The Blind timer starts at zero with the challenge, so after two seconds it reads
        // 00:00:0x.
        Assert.Contains("Blind/labelPanel/label: 00:00:0", game.Run("wait 2", "show Blind"));
        // E opens the reborn window, which names the challenge; Return follows.
        Assert.Contains("Challenge Powerless", game.Run("key E", "wait 1", "show RebornWindow", "key Return"));

        var attributes = gm.AttributeManager.Total.Value.ToDouble();
        // 1e9 mana meets the Powerless target: a second later the challenge is completed, counted
        // once and rewarded.
        gm.ManaChange((BigNumber)"1e9");
        game.Run("wait 1");
        Assert.Null(gm.ChallengeManager.ActiveChallenge);
        Assert.True(challenge.Completed);
        Assert.Contains("completed!", game.Run("show ChallengeMessage"));
        Assert.Equal(1, gm.ChallengeManager.CompletedChallenges.ValueInt);
        // Five for the reward, and maybe one more earned with time meanwhile.
        Assert.InRange(gm.AttributeManager.Total.Value.ToDouble() - attributes, 5, 6);
        near(profit, gm.Profit.Value.ToDouble());
        Assert.Equal(0, EngineLoop.ErrorCount);
    }, () =>
    {
        // The save made during the challenge, chosen again at the next start, is no failure: the challenge goes on.
        var game = new GameRun(true);
        string shown = game.Run("wait 1", "click CompareSaveWindow/LoadLocal", "click ConfirmWindow/Accept", "wait 1", "show ChallengeMessage", "show Blind");
        Assert.DoesNotContain("failed!", shown);
        Assert.Contains("Blind/labelPanel/label: 00:00:0", shown);
        // At least 4 seconds of session time, more than this run's two waits add, shows the
        // session time went on from the save.
        Assert.True(Statistic.TimeSession.ValueInt >= 4);
        // The Shop stays blocked while the challenge runs.
        Assert.Contains("Not available in this challenge.", game.Run("key M", "hover Shop", "show Shop", "key M"));

        // A save without a challenge imported over it leaves it off, with no failure, and the VIP and the buff back.
        shown = game.Run("key BackQuote", "click Settings/Saves/Import", "type Settings/Saves/EditorLabel/Field " + File.ReadAllText(exported),
            "click Settings/Saves/EditorLabel/ImportButton", "wait 1", "show ChallengeMessage", "show Blind", "hover Vip", "show Vip", "hover Buffs/BuffProfit", "show Buffs");
        // The imported save had no challenge: the Blind is gone, the VIP tip reads tier 2, and the
        // buff of 600 seconds, ten minutes, shows 00:09:5x left.
        Assert.Null(GameManager.Instance.ChallengeManager.ActiveChallenge);
        Assert.DoesNotContain("failed!", shown);
        Assert.DoesNotContain("Blind/", shown);
        Assert.Contains("Vip/TipPanel/Tip: <b>VIP 2</b>", shown);
        Assert.Contains("Buffs/BuffProfit/TipPanel/Tip: Production doubled. |  | Time left: 00:09:5", shown);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Challenge_FailsByItsConditionTimeLimitOrHome() => Fresh.Run(() =>
    {
        var game = new GameRun();
        var gm = reach(game, 2);
        // A user ID and 30 rubies let the market sell an upgrade and a buff pack, so the baseline
        // profit includes them.
        gm.UserID = 5;
        gm.Rubies.SetValue(30);
        game.Run("key M", "click Market/UpgradeButton", "click Market/BuffPack", "click Market/Close", "wait 1");
        var profit = gm.Profit.Value.ToDouble();

        start(game);
        // During the challenge the Shop shows a refusal and its visual stays hidden.
        Assert.Contains("Not available in this challenge.", game.Run("key M", "hover Shop", "show Shop"));
        Assert.False(gm.Shop.Visual.gameObject.activeSelf);
        // A manual click on the Orb fails Powerless, and the challenge ends.
        game.Run("click Orb", "wait 1");
        Assert.Null(gm.ChallengeManager.ActiveChallenge);
        Assert.Contains("failed!", game.Run("show ChallengeMessage"));
        // The VIP tier and the buffs the challenge took away are back.
        near(profit, gm.Profit.Value.ToDouble());
        // After the failure the buff's timer runs: a second later its time left is lower.
        var left = gm.BuffManager.buffs[0].CurrentTime;
        game.Run("wait 1");
        Assert.True(gm.BuffManager.buffs[0].CurrentTime < left);

        var challenge = start(game);
        Assert.NotNull(challenge);
        // 3599 seconds plus one second of play reach 3600, an hour, and the challenge ends.
        Statistic.TimeSession.SetValue(3599);
        game.Run("wait 1");
        Assert.Null(gm.ChallengeManager.ActiveChallenge);

        start(game);
        // Going home from the reborn window ends it too, uncompleted and uncounted, and profit
        // comes back.
        game.Run("key E", "wait 1", "click RebornWindow/home", "wait 1");
        Assert.Null(gm.ChallengeManager.ActiveChallenge);
        Assert.False(challenge.Completed);
        Assert.Equal(0, gm.ChallengeManager.CompletedChallenges.ValueInt);
        near(profit, gm.Profit.Value.ToDouble());
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job25_Trial()
    {
        GameRun.SignedIn(() =>
        {
            var game = new GameRun();
            // Level 3, every challenge done, four trials behind and one rune open the trials.
            var gm = reach(game, 3);
            foreach (var c in gm.ChallengeManager.Challenges) c.Completed = true;
            gm.Trials.Completed.SetValue(4);
            gm.Trials.Keys.SetValue(1);

            Assert.Contains("Runes: 1", game.Run("key T", "wait 1", "show Journal/Trials"));
            game.Run("click Journal/Trials/StartButton");
            // StartButton brings up a confirm that offers two different challenges.
            Assert.True(gm.Trials.TrialConfirm.gameObject.activeSelf);
            Assert.NotEqual(gm.Trials.TrialConfirm.first.text, gm.Trials.TrialConfirm.second.text);
            // Choosing the first makes it the active challenge, spends the rune and sets active to
            // 0.
            game.Run("click TrialConfirm/firstPanel/first", "click ConfirmWindow/Accept", "wait 1");
            Assert.Equal(gm.Trials.TrialConfirm.first.text, gm.ChallengeManager.ActiveChallenge.Name);
            Assert.Equal(0, gm.Trials.active);
            Assert.Equal(0, gm.Trials.Keys.ValueInt);
            // Return and quit leave the save made during the trial for the restart.
            game.Run("wait 2", "key Return", "quit");
        },
        // The trial runs on after a restart where the save made during it is chosen again, as no failure.
        () =>
        {
            var game = new GameRun(true);
            string shown = game.Run("wait 1", "click CompareSaveWindow/LoadLocal", "click ConfirmWindow/Accept", "wait 1", "show ChallengeMessage", "show Blind");
            Assert.DoesNotContain("failed!", shown);
            Assert.Contains("Blind/labelPanel/label: 00:00:0", shown);
            var gm = GameManager.Instance;
            Assert.NotNull(gm.ChallengeManager.ActiveChallenge);
            Assert.True(Statistic.TimeSession.ValueInt >= 4);
            // active 0 and tries 0 show the trial was carried over, not counted as a try.
            Assert.Equal(0, gm.Trials.active);
            Assert.Equal(0, gm.Trials.tries);
            var timer = gm.Trials.TimerWin.Value.ToDouble();

            // 1e9 mana with Target lowered to 1 finishes the trial: Completed goes to 5, tries to
            // 1, active to -1 and TimerWin drops by 3600.
            gm.ManaChange((BigNumber)"1e9");
            gm.ChallengeManager.Target.SetValue(1);
            shown = game.Run("wait 1", "show TrialReward");
            Assert.Null(gm.ChallengeManager.ActiveChallenge);
            Assert.Contains("TrialReward/TitlePanel/Title: Reward:", shown);
            Assert.Equal(5, gm.Trials.Completed.ValueInt);
            Assert.Equal(1, gm.Trials.tries);
            Assert.Equal(-1, gm.Trials.active);
            Assert.Equal(timer - 3600, gm.Trials.TimerWin.Value.ToDouble());
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void Trial_NeedsARuneAndLeavingCountsATry() => Fresh.Run(() =>
    {
        var game = new GameRun();
        var gm = reach(game, 3);
        foreach (var c in gm.ChallengeManager.Challenges) c.Completed = true;

        game.Run("key T", "click Journal/Trials/StartButton");
        // Without a rune, StartButton brings up no confirm.
        Assert.False(gm.Trials.TrialConfirm.gameObject.activeSelf);

        // Offline with TimerWin's whole seconds earns exactly one rune.
        gm.Trials.Offline((int)gm.Trials.TimerWin.Value.ToDouble());
        Assert.Equal(1, gm.Trials.Keys.ValueInt);
        game.Run("click Journal/Trials/StartButton", "click TrialConfirm/secondPanel/second", "click ConfirmWindow/Accept", "wait 1");
        Assert.Equal(0, gm.Trials.active);
        // Going home ends the trial as a try, not as a completion.
        game.Run("key E", "wait 1", "click RebornWindow/home", "wait 1");
        Assert.Null(gm.ChallengeManager.ActiveChallenge);
        Assert.Equal(-1, gm.Trials.active);
        Assert.Equal(1, gm.Trials.tries);
        Assert.Equal(0, gm.Trials.Completed.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });
}
