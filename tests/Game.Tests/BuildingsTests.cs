// Issue "Mana sources (buildings), buy amounts, income, upgrades and the unlock conditions": jobs 4-7.
using UnityEngine;
using Xunit;

public class BuildingsTests
{
    static Building building(int tier) => GameManager.Instance.Buildings.Find(x => x.Tier == tier).building;

    [Fact]
    public void Job4_BuyManaSources() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gem = building(1);
        for (int i = 0; i < 10; i++) game.Run("click Orb");
        Assert.Equal(gem.cost_current, GameManager.Instance.Mana.Value);

        string shown = game.Run("click Buildings/Building1", "show Buildings/Building1", "show Screen");

        Assert.Equal(1, gem.Level.ValueInt);
        Assert.True(GameManager.Instance.Mana.Value < 0.01);
        Assert.Equal(gem.Profit.Value * GameManager.Instance.Profit.Value, GameManager.Instance.PPS.Value);
        Assert.Equal(1UL, Statistic.TotalBuildings.ValueInt);
        Assert.Contains("Building1/LevelLabelPanel/LevelLabel: 1", shown);
        Assert.Contains("Income: 0.1 per second", shown);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void BuyAmountWidget_CyclesOnClickAndFollowsModifiers() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        string label = "Buildings/BuyAmount";

        Assert.Contains("label: 25", game.Run("click " + label, "show " + label));
        Assert.Contains("label: 100", game.Run("click " + label, "show " + label));
        Assert.Contains("label: Max", game.Run("click " + label, "show " + label));
        Assert.Contains("label: 1", game.Run("click " + label, "show " + label));
        Assert.Equal(1, GameManager.Instance.BuyPack);

        game.Run("hold LeftShift", "wait 0.1");
        Assert.Equal(25, GameManager.Instance.BuyPack);
        game.Run("hold LeftControl", "wait 0.1");
        Assert.Equal(-1, GameManager.Instance.BuyPack);
        game.Run("release LeftShift", "wait 0.1");
        Assert.Equal(10, GameManager.Instance.BuyPack);
        game.Run("release LeftControl", "wait 0.1");
        Assert.Equal(1, GameManager.Instance.BuyPack);

        game.Run("rclick " + label);
        Assert.True(GameManager.Instance.MultyBuy.Select.activeSelf);
        game.Run("click " + label + "/Select/x1000");
        Assert.Equal(1000, GameManager.Instance.BuyPack);
        Assert.False(GameManager.Instance.MultyBuy.Select.activeSelf);
    });

    [Fact]
    public void BuyAmounts_NextMultipleMaxAndTooLittleMana() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gem = building(1);
        gem.Level.SetValue(3);
        Statistic.TotalBuildings.SetValue(3);

        // x10 from level 3 buys 7 levels, priced as their sum.
        gem.CalculateCost(10);
        GameManager.Instance.Mana.SetValue(gem.Cost);
        game.Run("hold LeftControl", "wait 0.1", "click Buildings/Building1", "release LeftControl", "wait 0.1");
        Assert.Equal(10, gem.Level.ValueInt);
        Assert.Equal(10UL, Statistic.TotalBuildings.ValueInt);

        // Too little mana: nothing.
        GameManager.Instance.Mana.SetValue(gem.cost_current * 0.99);
        game.Run("click Buildings/Building1");
        Assert.Equal(10, gem.Level.ValueInt);

        // Max: every level mana allows, one by one.
        gem.CalculateCost(5);
        GameManager.Instance.Mana.SetValue(gem.Cost * 1.01);
        GameManager.Instance.BuyPack = -1;
        game.Run("click Buildings/Building1");
        Assert.Equal(15, gem.Level.ValueInt);
        Assert.True(GameManager.Instance.Mana.Value < gem.cost_current);
        Assert.Equal(15UL, Statistic.TotalBuildings.ValueInt);

        // x1000 of the dearest source is priced past float range: a finite sum below ten times the last level.
        var nexus = building(8);
        nexus.CalculateCost(1000);
        Assert.True(nexus.Cost > nexus.cost_current * nexus.cost_growth.Value.Pow(999));
        Assert.True(nexus.Cost < nexus.cost_current * nexus.cost_growth.Value.Pow(1000) * 10);
    });

    [Fact]
    public void AutoBuy_ArrowsAndKeysWalkTheList() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.Mana.SetValue(new BigNumber("1e12"));
        Assert.False(EngineLoop.Find("Buildings/BuyAmount").transform.Find("LeftBA").gameObject.activeSelf);
        // The arrows come with paragon level 20.
        GameRun.Paragon(20);

        game.Run("key DownArrow", "wait 0.5");
        foreach (var visual in GameManager.Instance.Buildings) Assert.Equal(1, visual.building.Level.ValueInt);

        game.Run("click Buildings/BuyAmount/RightBA", "wait 0.5");
        foreach (var visual in GameManager.Instance.Buildings) Assert.Equal(2, visual.building.Level.ValueInt);

        // Bottom to top: with mana for one level only, the top tier gets it first.
        GameManager.Instance.Mana.SetValue(building(8).cost_current);
        game.Run("key UpArrow");
        Assert.Equal(3, building(8).Level.ValueInt);
        Assert.Equal(2, building(1).Level.ValueInt);

        // VIP 5: a right click keeps one direction passing every second, the other one off.
        GameManager.Instance.Shop.VipTier = 5;
        game.Run("wait 0.5", "rclick Buildings/BuyAmount/LeftBA", "rclick Buildings/BuyAmount/RightBA");
        var left = EngineLoop.Find("Buildings/BuyAmount/LeftBA/on").GetComponent<UnityEngine.UI.Image>();
        var right = EngineLoop.Find("Buildings/BuyAmount/RightBA/on").GetComponent<UnityEngine.UI.Image>();
        Assert.False(left.enabled);
        Assert.True(right.enabled);
        GameManager.Instance.Mana.SetValue(new BigNumber("1e15"));
        int level = building(1).Level.ValueInt;
        game.Run("wait 2.5");
        Assert.True(building(1).Level.ValueInt >= level + 2);
    });

    [Fact]
    public void Income_SumsProfitTimesLevelsTimesGlobalProfit() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        building(1).Level.SetValue(10);
        building(2).Level.SetValue(2);
        building(2).TemporalyLevel.SetValue(3);
        GameManager.Instance.Profit.Change(0, 2);

        var one = building(1).Profit.Value * 10;
        var two = building(2).Profit.Value * 5;
        Assert.Equal((one + two) * GameManager.Instance.Profit.Value, GameManager.Instance.PPS.Value);
        Assert.Equal((one / (one + two)).ToDouble(), GameManager.Instance.Buildings[0].PartOfProfit);
        Assert.Equal(0, GameManager.Instance.Buildings[2].PartOfProfit);

        var mana = GameManager.Instance.Mana.Value;
        game.Run("wait 1");
        Assert.True(GameManager.Instance.Mana.Value - mana > GameManager.Instance.PPS.Value * 0.99);
    });

    [Fact]
    public void Job5_Upgrades() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gem = building(1);
        Assert.DoesNotContain("Mana Gem Mastery", game.Run("show Upgrades"));
        Assert.False(EngineLoop.Find("Upgrades/BuyAll/button").GetComponent<UnityEngine.UI.Button>().interactable);

        gem.Level.SetValue(10);
        string shown = game.Run("wait 0.1", "show Upgrades");
        Assert.Contains("Upgrades/Grid/Cell0/views/Upgrade/NamePanel/Name: Mana Gem Mastery", shown);
        Assert.False(GameManager.Instance.UpgradeManager.CanBuy());

        GameManager.Instance.Mana.SetValue(100);
        game.Run("wait 0.1");
        Assert.True(GameManager.Instance.UpgradeManager.CanBuy());
        Assert.True(EngineLoop.Find("Upgrades/BuyAll/button").GetComponent<UnityEngine.UI.Button>().interactable);
        var profit = gem.Profit.Value;
        var pps = GameManager.Instance.PPS.Value;
        Upgrade bought = null;
        GameManager.Instance.UpgradeManager.on_buy_upgrade += x => bought = x;

        shown = game.Run("click Upgrades/Grid/Cell0/views/Upgrade", "wait 0.1", "show Upgrades");

        Assert.True(GameManager.Instance.Mana.Value < 10);
        Assert.Equal(profit * 2, gem.Profit.Value);
        Assert.Equal(pps * 2, GameManager.Instance.PPS.Value);
        Assert.DoesNotContain("Mana Gem Mastery", shown);
        Assert.Equal("1", bought.ID);
        Assert.Contains(bought, GameManager.Instance.UpgradeManager.ActiveUpgradeList);
        Assert.Equal(1UL, Statistic.BoughtUpgrades.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void BuyAll_BuysEveryAffordableOffer() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        building(1).Level.SetValue(10);
        building(2).Level.SetValue(10);
        Statistic.Clicks.SetValue(25);
        var click = GameManager.Instance.Orb.click_profit.Value;
        GameManager.Instance.Mana.SetValue(150);
        game.Run("wait 0.1");

        // Only the two cheapest fit: the click upgrade (50) and the mana gem one (100).
        game.Run("click Upgrades/BuyAll/button", "wait 0.1");

        Assert.Equal(click * 2, GameManager.Instance.Orb.click_profit.Value);
        Assert.Equal(2, GameManager.Instance.UpgradeManager.ActiveUpgradeList.Count);
        Assert.Contains("Grimoire Mastery", game.Run("show Upgrades"));
        Assert.False(GameManager.Instance.UpgradeManager.CanBuy());
    });

    [Fact]
    public void Job6_Conditions() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var pixie = new Pixie();
        pixie.Init();

        Statistic.Clicks.SetValue(999);
        Assert.False(pixie.CheckConditions());
        Statistic.Clicks.SetValue(1000);
        Assert.True(pixie.CheckConditions());

        Assert.Equal(3, pixie.LevelReq);
        GameManager.Instance.LevelReduction.SetValue(2);
        Assert.Equal(1, pixie.LevelReq);
        GameManager.Instance.LevelReduction.SetValue(5);
        Assert.Equal(1, pixie.LevelReq);
    });

    [Fact]
    public void Conditions_KeysLessVariablesAndPreview() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var more = new ConditionUnlockMore("Building.6.Level", "25", "Reach amount of Circle of Power ");
        var less = new ConditionUnlockMore("Base.PlayedTime", "1800", "Exile in less than 30min", false, default(BigNumber), true);
        var unknown = new ConditionUnlockMore("Time.Nobody", "1", "Play as nobody ");
        var variable = new ConditionUnlockVariable(Statistic.UnlockedItems, "20", "Create items ");

        Assert.False(more.Check());
        building(6).Level.SetValue(25);
        Assert.True(more.Check());
        Assert.Equal("Reach amount of Circle of Power 25 / 25", more.Preview(true));
        Assert.Equal("Reach amount of Circle of Power 25", more.Preview());
        Assert.True(less.Check());
        Statistic.TimeSession.SetValue(1800);
        Assert.False(less.Check());
        Assert.Equal("Exile in less than 30min", less.Preview(true));
        Assert.False(unknown.Check());
        Assert.False(variable.Check());
        Statistic.UnlockedItems.SetValue(20);
        Assert.True(variable.Check());

        var min = ConditionFactory.Create("Min").condition;
        Assert.True(min("Building.6.Level", "25"));
        Assert.False(ConditionFactory.Create("More").condition("Building.6.Level", "25"));
        Assert.True(ConditionFactory.Create("Less").condition("Building.6.Level", "26"));
        Assert.False(min("Time.Nobody", "0"));
        Assert.True(ConditionFactory.Create(null).condition(null, null));
    });

    [Fact]
    public void Job7_BuildingCounter() => Fresh.Run(() =>
    {
        var game = new GameRun();
        string shown = game.Run("wait 2", "type BuildingCounter/input 5", "click BuildingCounter", "show BuildingCounter");

        var gem = building(1);
        var cost = gem.CostBase * gem.cost_growth.Value.Pow(5) * 10;
        Assert.Contains("level: " + cost.ToReadableString("F2"), shown);
        string[] lines = game.Run("clipboard").Trim().Split('\n');
        Assert.Equal(20, lines.Length);
        Assert.Equal(cost.ToReadableString("F2"), lines[0].Trim());
        Assert.Equal((gem.CostBase * gem.cost_growth.Value.Pow(1905) * 10).ToReadableString("F2"), lines[19].Trim());
        shown = game.Run("type BuildingCounter/input 7", "click BuildingCounter", "show BuildingCounter");
        Assert.Contains("level: " + (gem.CostBase * gem.cost_growth.Value.Pow(7) * 10).ToReadableString("F2"), shown);
    });
}
