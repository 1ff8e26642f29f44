// Issue "Exile, paragons and attributes": jobs 21-23.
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
        var profit = gm.Profit.Value.ToDouble();

        gm.ManaChange((BigNumber)"1e11");
        var gem = gm.Buildings[0].building;
        var gemProfit = gem.Profit.Value.ToDouble();
        game.Run("hold LeftShift", "click Buildings/Building1", "release LeftShift");
        gm.UpgradeManager.BuyAll();
        Assert.Equal(25, gem.Level.ValueInt);
        Assert.Equal(gemProfit * 2, gem.Profit.Value.ToDouble(), 6);
        Reborn.WindowActive = true; // TEMP until Menu
        string shown = game.Run("key E", "wait 1", "show RebornWindow");
        Assert.Contains("Earn 1.00e12 mana to unlock Exile.", shown);
        Assert.False(gm.Reborn.AscendButton.interactable);
        game.Run("click RebornWindow/AscendButton");
        Assert.False(gm.ConfirmWindow.gameObject.activeSelf);

        // 9.1e12 of all-time mana gives floor((sqrt(8 * 9.1 + 1) - 1) / 2) = 3 mysteries.
        gm.ManaChange((BigNumber)"9e12");
        shown = game.Run("wait 1", "show RebornWindow");
        Assert.Contains("Mysteries earned after exiling: 3.00", shown);
        game.Run("click RebornWindow/AscendButton");
        Assert.True(gm.ConfirmWindow.gameObject.activeSelf);
        gm.ConfirmWindow.Accept();
        game.Run("wait 3");

        Assert.Equal(3, Reborn.Souls.Value.ToDouble());
        Assert.Equal(1, Statistic.Ascends.Value.ToDouble());
        Assert.Equal(gm.StartingMana.Value.ToDouble(), gm.Mana.Value.ToDouble(), 6);
        Assert.Equal(0, Statistic.ManaSession.Value.ToDouble(), 6);
        Assert.Equal(0, gem.Level.ValueInt);
        Assert.Equal(gemProfit, gem.Profit.Value.ToDouble(), 6);
        Assert.Empty(gm.UpgradeManager.ActiveUpgradeList);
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
        var profit = gm.Profit.Value.ToDouble();

        Reborn.Souls.SetValue((BigNumber)"1e10");
        game.Run("wait 1");
        Assert.Equal(1, gm.Paragon.Level);
        Assert.True(gm.Paragon.AttributesIsAvailable);
        Assert.False(gm.Paragon.ChallengesIsAvailable);

        gm.AttributeManager.Earn(50);
        gm.ChallengeManager.CompletedChallenges.SetValue(12);
        game.Run("wait 1");
        Assert.Equal(3, gm.Paragon.Level);
        Assert.True(gm.Paragon.TrialsIsAvailable);
        Assert.Equal(profit * 2, gm.Profit.Value.ToDouble(), 6);

        string shown = game.Run("key J", "wait 1", "show Journal");
        Assert.True(gm.Paragon.gameObject.activeInHierarchy);
        Assert.Contains("Unlocks Trials. Increases profits by 100%", shown);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job23_Attributes() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        var am = gm.AttributeManager;
        var intelligence = am.Panel.intelligence.parameter;
        var profit = gm.Profit.Value.ToDouble();

        game.Run("key O");
        Assert.False(am.Panel.gameObject.activeSelf);
        Reborn.Souls.SetValue((BigNumber)"1e10");
        game.Run("wait 1", "key O");
        Assert.True(am.Panel.gameObject.activeSelf);

        game.Run("click AttributePanel/Intelligence/buy");
        Assert.Equal(0, intelligence.Level.ValueInt);

        // 1, then 5 with Ctrl, then all 25 left with Shift.
        am.Earn(31);
        game.Run("click AttributePanel/Intelligence/buy", "hold LeftControl", "click AttributePanel/Intelligence/buy",
            "release LeftControl", "hold LeftShift", "click AttributePanel/Intelligence/buy", "release LeftShift");
        Assert.Equal(31, intelligence.Level.ValueInt);
        Assert.Equal(0, am.Free.ValueInt);
        // The main effect (+1% a point) and the perk at 10 (+25%).
        Assert.Equal(profit * 1.31 * 1.25, gm.Profit.Value.ToDouble(), 6);

        // Earned over time: the next point takes need seconds.
        game.Run("wait " + (am.need.ToDouble() + 1));
        Assert.Equal(1, am.Free.ValueInt);
        Assert.Equal(32, am.Total.ValueInt);

        // The free reset, then one relic.
        game.Run("click AttributePanel/Reset");
        gm.ConfirmWindow.Accept();
        Assert.Equal(32, am.Free.ValueInt);
        Assert.Equal(0, intelligence.Level.ValueInt);
        Assert.Equal(0, am.Resets);
        Assert.Equal(profit, gm.Profit.Value.ToDouble(), 6);
        game.Run("click AttributePanel/Intelligence/buy");
        gm.Rubies.SetValue(1);
        game.Run("click AttributePanel/Reset");
        gm.ConfirmWindow.Accept();
        Assert.Equal(0, gm.Rubies.ValueInt);
        Assert.Equal(0, intelligence.Level.ValueInt);
        Assert.Equal(0, am.Resets);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });
}
