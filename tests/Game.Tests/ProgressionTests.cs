// Issue "Exile, paragons and attributes": jobs 21-23.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressionTests
{
    [Fact]
    public void Job21_Exile() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        // The Apprentice's profit grows each second: taken off, so profits compare across time.
        gm.CurrentHero.Hero.DisableAll();
        var profit = gm.Profit.Value.ToDouble();

        gm.ManaChange((BigNumber)"1e11");
        var gem = gm.Buildings[0].building;
        var gemProfit = gem.Profit.Value.ToDouble();
        // After the Shift-held click and key B, the first building must stand at level 25, and its
        // own profit must be twice the reading taken at level 0 just above.
        game.Run("hold LeftShift", "click Buildings/Building1", "release LeftShift", "key B");
        Assert.Equal(25, gem.Level.ValueInt);
        Assert.Equal(gemProfit * 2, gem.Profit.Value.ToDouble(), 6);
        // Key E opens the exile window, and the one-second wait lets its labels refresh before
        // they are read.
        string shown = game.Run("key E", "wait 1", "show RebornWindow");
        // The 1e11 mana granted so far stays below the amount the locked message names, so the
        // exile is still unavailable.
        Assert.Contains("Earn 1.00e12 mana to unlock Exile.", shown);
        Assert.False(gm.Reborn.AscendButton.interactable);
        game.Run("click RebornWindow/AscendButton");
        // While the button is not interactable, a click on it must not open the confirmation
        // window, so nothing is reset.
        Assert.False(gm.ConfirmWindow.gameObject.activeSelf);

        // 9.1e12 of all-time mana gives floor((sqrt(8 * 9.1 + 1) - 1) / 2) = 3 mysteries.
        gm.ManaChange((BigNumber)"9e12");
        shown = game.Run("wait 1", "show RebornWindow");
        Assert.Contains("Mysteries earned after exiling: 3.00", shown);
        game.Run("click RebornWindow/AscendButton");
        // Once the exile is unlocked, a click only opens the confirmation; nothing is reset until
        // Accept is clicked.
        Assert.True(gm.ConfirmWindow.gameObject.activeSelf);
        // The three-second wait gives the reset time to run before its results are checked.
        game.Run("click ConfirmWindow/Accept", "wait 3");

        // The 3 mysteries previewed in the window are the 3 that are now owned.
        Assert.Equal(3, Reborn.Souls.Value.ToDouble());
        Assert.Equal(1, Statistic.Ascends.Value.ToDouble());
        // Mana goes back to StartingMana rather than to zero, while the session's mana count
        // starts again from 0.
        Assert.Equal(gm.StartingMana.Value.ToDouble(), gm.Mana.Value.ToDouble(), 6);
        Assert.Equal(0, Statistic.ManaSession.Value.ToDouble(), 6);
        Assert.Equal(0, gem.Level.ValueInt);
        // With the level back at 0, the first building's profit equals the reading taken before
        // buying, so the doubling from level 25 is undone too.
        Assert.Equal(gemProfit, gem.Profit.Value.ToDouble(), 6);
        Assert.Empty(gm.UpgradeManager.ActiveUpgradeList);
        // With no building levels or upgrades left, the 3 mysteries alone must lift total profit
        // to 1.09 times the reading taken before anything was bought.
        Assert.Equal(profit * 1.09, gm.Profit.Value.ToDouble(), 6);
        Assert.Contains("RebornWindow/label_currentPanel/label_current: 3.00", game.Run("show RebornWindow"));
        Assert.False(gm.Reborn.visualEffect.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job22_Paragons() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        // The Apprentice's profit grows each second: taken off, so profits compare across time.
        gm.CurrentHero.Hero.DisableAll();
        var profit = gm.Profit.Value.ToDouble();

        // 1e10 mysteries alone reach paragon level 1, which opens attributes but not challenges.
        Reborn.Souls.SetValue((BigNumber)"1e10");
        game.Run("wait 1");
        Assert.Equal(1, gm.Paragon.Level);
        Assert.True(gm.Paragon.AttributesIsAvailable);
        Assert.False(gm.Paragon.ChallengesIsAvailable);

        // Adding 50 earned attributes and 12 completed challenges must lift the paragon to level
        // 3, which opens trials.
        gm.AttributeManager.Earn(50);
        gm.ChallengeManager.CompletedChallenges.SetValue(12);
        game.Run("wait 1");
        Assert.Equal(3, gm.Paragon.Level);
        Assert.True(gm.Paragon.TrialsIsAvailable);
        // Level 3 doubles profit, which matches the "Increases profits by 100%" text checked in
        // the journal below.
        Assert.Equal(profit * 2, gm.Profit.Value.ToDouble(), 6);

        // Key J opens the journal, and the paragon panel must sit inside it.
        string shown = game.Run("key J", "wait 1", "show Journal");
        Assert.True(gm.Paragon.gameObject.activeInHierarchy);
        Assert.Contains("Unlocks Trials. Increases profits by 100%", shown);
        // The trial switcher is reached through the Journal component on the paragon panel's
        // parent, and its button must now be clickable.
        Assert.True(gm.Paragon.transform.parent.GetComponent<Journal>().trial_switcher.button.interactable);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Paragons_PastThreeByAchievements_AwardsOnce()
    {
        // A save the game made, edited to a long play: 300 achievements and what the levels to 8 ask.
        Fresh.Run(() => GameRun.Save(save =>
        {
            save.Souls = (BigNumber)"1e80";
            save.AttributesTotal = 50;
            save.CompletedChallenges = 12;
            save.Statistics["HeroMaxLevelAllTime"] = 110;
            // The keys are copied into a list first, so the loop walks the list while values in
            // the dictionary change; achievements whose key starts with "Secret" get 0, all others
            // 4.
            foreach (string key in new List<string>(save.Achievements.Keys))
                save.Achievements[key] = key.StartsWith("Secret") ? 0 : 4;
        }));
        Fresh.Run(() =>
        {
            // Passing true starts from the kept save written by the first Fresh.Run.
            var game = new GameRun(true);
            game.Run("wait 2", "key I");
            // Level 8 is reached on load, with the Equipment object active after key I.
            Assert.Equal(8, GameManager.Instance.Paragon.Level);
            Assert.True(EngineLoop.Find("Equipment").activeSelf);
            // Every crafting stock in the map must hold 2000 after the award.
            foreach (VariableInt stock in GameManager.Instance.Craft.map.Values)
                Assert.Equal(2000, stock.ValueInt);
            // Key Return saves the run, so the next start loads the state after the award.
            game.Run("key Return");
        });
        // Not again on the next start; the dust comes with level 22.
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 2");
            var craft = GameManager.Instance.Craft;
            Assert.Equal(8, GameManager.Instance.Paragon.Level);
            // Red is still 2000 and not 4000, so loading the save did not pay the level-8 award a
            // second time.
            Assert.Equal(2000, craft.Red.ValueInt);
            GameRun.Paragon(22);
            // Raising the paragon to level 22 pays 2000 enchanting dust and leaves Red untouched.
            Assert.Equal(2000, craft.EnchantingDust.Value.ToInt());
            Assert.Equal(2000, craft.Red.ValueInt);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void Job23_Attributes() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        // The Apprentice's profit grows each second: taken off, so profits compare across time.
        gm.CurrentHero.Hero.DisableAll();
        var am = gm.AttributeManager;
        var intelligence = am.Panel.intelligence.parameter;
        var profit = gm.Profit.Value.ToDouble();

        // Before any mysteries are owned, key O leaves the attribute panel closed; after 1e10
        // mysteries the same key opens it.
        game.Run("key O");
        Assert.False(am.Panel.gameObject.activeSelf);
        Reborn.Souls.SetValue((BigNumber)"1e10");
        game.Run("wait 1", "key O");
        Assert.True(am.Panel.gameObject.activeSelf);

        // With no free points, buying leaves Intelligence at level 0.
        game.Run("click AttributePanel/Intelligence/buy");
        Assert.Equal(0, intelligence.Level.ValueInt);

        // 1, then 5 with Ctrl, then all 25 left with Shift.
        am.Earn(31);
        game.Run("click AttributePanel/Intelligence/buy", "hold LeftControl", "click AttributePanel/Intelligence/buy",
            "release LeftControl", "hold LeftShift", "click AttributePanel/Intelligence/buy", "release LeftShift");
        Assert.Equal(31, intelligence.Level.ValueInt);
        Assert.Contains("Tip: <b>Intelligence</b>  31", game.Run("hover AttributePanel/Intelligence", "show AttributePanel/Intelligence"));
        // All 31 points are spent, so nothing is left free.
        Assert.Equal(0, am.Free.ValueInt);
        // The main effect (+1% a point) and the perk at 10 (+25%).
        Assert.Equal(profit * 1.31 * 1.25, gm.Profit.Value.ToDouble(), 6);

        // Earned over time: the next point takes need seconds.
        game.Run("wait " + (am.need.ToDouble() + 1));
        Assert.Equal(1, am.Free.ValueInt);
        // Total counts spent and free points together: 31 spent plus the 1 just earned.
        Assert.Equal(32, am.Total.ValueInt);

        // The free reset, then one relic.
        game.Run("click AttributePanel/Reset", "click ConfirmWindow/Accept");
        // The reset returns all 32 points as free and sets Intelligence back to 0, while the
        // Resets count stays 0.
        Assert.Equal(32, am.Free.ValueInt);
        Assert.Equal(0, intelligence.Level.ValueInt);
        Assert.Equal(0, am.Resets);
        // With no points spent, profit falls back to the base reading.
        Assert.Equal(profit, gm.Profit.Value.ToDouble(), 6);
        game.Run("click AttributePanel/Intelligence/buy");
        gm.Rubies.SetValue(1);
        // The second reset takes the single ruby set just before it.
        game.Run("click AttributePanel/Reset", "click ConfirmWindow/Accept");
        Assert.Equal(0, gm.Rubies.ValueInt);
        Assert.Equal(0, intelligence.Level.ValueInt);
        Assert.Equal(0, am.Resets);

        // The exile's option gives the points back too.
        gm.ManaChange((BigNumber)"1e12");
        // 1e12 mana meets the unlock amount the exile window names; clicking ConfirmWindow/option
        // before Accept is what should return the spent attribute point.
        game.Run("click AttributePanel/Intelligence/buy", "key E", "wait 1", "click RebornWindow/AscendButton", "click ConfirmWindow/option", "click ConfirmWindow/Accept", "wait 3");
        Assert.Equal(1, Statistic.Ascends.Value.ToDouble());
        Assert.Equal(0, intelligence.Level.ValueInt);
        // Free equals Total, so no point remains spent after the exile.
        Assert.Equal(am.Total.ValueInt, am.Free.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Attributes_NoneEarnedPastTheCap() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var am = GameManager.Instance.AttributeManager;
        Reborn.Souls.SetValue((BigNumber)"1e10");
        // Earning eight times MaxValue puts Total at the cap the panel checks.
        am.Earn(am.MaxValue * 8);
        string shown = game.Run("wait 1", "key O", "wait 1", "show AttributePanel");
        // Progress must stand at 1 with the cap message shown, and Total must not have grown
        // during the waits.
        Assert.Equal(1, am.progress);
        Assert.Contains("You can't earn attributes now.", shown);
        Assert.Equal(am.MaxValue * 8, am.Total.ValueInt);
    });

    [Fact]
    public void Exile_GainFarBelowTheMysteriesOwnedIsNone() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        // n mysteries in all take d * n(n + 1) / 2 of all-time mana.
        BigNumber owned = (BigNumber)"1e30";
        Reborn.Souls.SetValue(owned);
        // Here 1e12 plays the part of d: all-time mana for about owned + 1e15 mysteries means a
        // gain of roughly 1e15, only 1e-15 of what is owned, and Convert must give 0.
        Statistic.ManaAllTime.SetValue((BigNumber)"1e12" * (owned + (BigNumber)"1e15").Pow(2) / 2);
        Assert.Equal(0, GameManager.Instance.Reborn.Convert().ToDouble());
        // With all-time mana for about owned + 1e17 mysteries, the gain of roughly 1e17 must show
        // up as more than 1e16.
        Statistic.ManaAllTime.SetValue((BigNumber)"1e12" * (owned + (BigNumber)"1e17").Pow(2) / 2);
        Assert.True(GameManager.Instance.Reborn.Convert() > (BigNumber)"1e16");
    });

    [Fact]
    public void Paragons_Level34LeavesLevel33sReward() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        // The list is zero-based, so index 32 holds level 33 and index 33 holds level 34.
        gm.Paragon.list[32].Activation();
        var profit = gm.Profit.Value.ToDouble();
        gm.Paragon.list[33].Activation();
        // Activating and then deactivating level 34 must leave profit at the reading taken with
        // only level 33 active.
        gm.Paragon.list[33].Deactivation();
        Assert.Equal(profit, gm.Profit.Value.ToDouble(), 6);
    });
}
