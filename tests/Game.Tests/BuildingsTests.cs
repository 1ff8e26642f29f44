// Issue "Mana sources (buildings), buy amounts, income, upgrades and the unlock conditions": jobs 4-7.
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact plays through GameRun and reaches the mana sources through building(tier), tier 1
/// being the gem and tier 8 the dearest source.
/// </summary>
public class BuildingsTests
{
    /// <summary>
    /// Finds the visual of that tier in GameManager.Instance.Buildings and returns its building; a
    /// tier that is missing makes Find give null, and reading .building then throws.
    /// </summary>
    static Building building(int tier) => GameManager.Instance.Buildings.Find(x => x.Tier == tier).building;

    [Fact]
    public void Job4_BuyManaSources() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gem = building(1);
        for (int i = 0; i < 10; i++) game.Run("click Orb");
        // Ten clicks leave mana exactly at the price of the first level, so the buy leaves less
        // than 0.01.
        Assert.Equal(gem.cost_current, GameManager.Instance.Mana.Value);

        string shown = game.Run("click Buildings/Building1", "show Buildings/Building1", "show Screen");

        Assert.Equal(1, gem.Level.ValueInt);
        Assert.True(GameManager.Instance.Mana.Value < 0.01);
        // Income is the building's profit times the global Profit factor, which at level 1 reads
        // 0.1 per second.
        Assert.Equal(gem.Profit.Value * GameManager.Instance.Profit.Value, GameManager.Instance.PPS.Value);
        Assert.Equal(1UL, Statistic.TotalBuildings.ValueInt);
        Assert.Contains("Building1/LevelLabelPanel/LevelLabel: 1", shown);
        Assert.Contains("Income: 0.1 per second", shown);

        // Too little mana: nothing. Ctrl (x10) buys up to the next multiple of 10, Ctrl and Shift (Max) all that mana allows.
        game.Run("click Buildings/Building1");
        Assert.Equal(1, gem.Level.ValueInt);
        for (int i = 0; i < 130; i++) game.Run("click Orb");
        // The wait lets a frame see the held key and set BuyPack before the click; from level 1
        // the x10 pack stops at level 10.
        game.Run("hold LeftControl", "wait 0.1", "click Buildings/Building1");
        Assert.Equal(10, gem.Level.ValueInt);
        for (int i = 0; i < 60; i++) game.Run("click Orb");
        game.Run("hold LeftShift", "wait 0.1", "click Buildings/Building1");
        // Max keeps buying until the next level costs more than what is left; TotalBuildings
        // equals the level because only this source was bought.
        Assert.True(gem.Level.ValueInt > 11);
        Assert.True(GameManager.Instance.Mana.Value < gem.cost_current);
        Assert.Equal((ulong)gem.Level.ValueInt, Statistic.TotalBuildings.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void BuyAmountWidget_CyclesOnClickAndFollowsModifiers() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        string label = "Buildings/BuyAmount";

        // Each click moves the pack on: 1, 25, 100, Max and back to 1.
        Assert.Contains("label: 25", game.Run("click " + label, "show " + label));
        Assert.Contains("label: 100", game.Run("click " + label, "show " + label));
        Assert.Contains("label: Max", game.Run("click " + label, "show " + label));
        Assert.Contains("label: 1", game.Run("click " + label, "show " + label));
        Assert.Equal(1, GameManager.Instance.BuyPack);

        // Holding Shift sets BuyPack to 25 only while it is held, each change read after a frame.
        game.Run("hold LeftShift", "wait 0.1");
        Assert.Equal(25, GameManager.Instance.BuyPack);
        game.Run("release LeftShift", "wait 0.1");
        Assert.Equal(1, GameManager.Instance.BuyPack);

        // A right click opens the Select list instead of cycling; choosing x1000 sets the pack and
        // closes the list.
        game.Run("rclick " + label);
        Assert.True(GameManager.Instance.MultyBuy.Select.activeSelf);
        game.Run("click " + label + "/Select/x1000");
        Assert.Equal(1000, GameManager.Instance.BuyPack);
        Assert.False(GameManager.Instance.MultyBuy.Select.activeSelf);
        // x1000 of the dearest source is priced past float range.
        Assert.Contains("Building8/CostLabelPanel/CostLabel: 1.89e66", game.Run("wait 0.1", "show Buildings/Building8"));
    });

    [Fact]
    public void AutoBuy_ArrowsAndKeysWalkTheList() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        // 1e12 mana pays for the level 1 and level 2 passes below; the arrows stay hidden until
        // paragon 20.
        GameManager.Instance.Mana.SetValue(new BigNumber("1e12"));
        Assert.False(EngineLoop.Find("Buildings/BuyAmount").transform.Find("LeftBA").gameObject.activeSelf);
        // The arrows come with paragon level 20.
        GameRun.Paragon(20);

        // The down arrow key buys one level of every source, and a click on RightBA does the same
        // again.
        game.Run("key DownArrow", "wait 0.5");
        foreach (var visual in GameManager.Instance.Buildings) Assert.Equal(1, visual.building.Level.ValueInt);

        game.Run("click Buildings/BuyAmount/RightBA", "wait 0.5");
        foreach (var visual in GameManager.Instance.Buildings) Assert.Equal(2, visual.building.Level.ValueInt);

        // Bottom to top: with mana for one level only, the top tier gets it first.
        GameManager.Instance.Mana.SetValue(building(8).cost_current);
        // The up arrow walks from the top tier down, so the mana for a single level goes to tier
        // 8.
        game.Run("key UpArrow");
        Assert.Equal(3, building(8).Level.ValueInt);
        Assert.Equal(2, building(1).Level.ValueInt);

        // VIP 5: a right click keeps one direction passing every second, the other one off.
        GameManager.Instance.Shop.VipTier = 5;
        // After a frame at VIP 5, right-clicking RightBA after LeftBA leaves only RightBA's on
        // marker lit.
        game.Run("wait 0.5", "rclick Buildings/BuyAmount/LeftBA", "rclick Buildings/BuyAmount/RightBA");
        var left = EngineLoop.Find("Buildings/BuyAmount/LeftBA/on").GetComponent<UnityEngine.UI.Image>();
        var right = EngineLoop.Find("Buildings/BuyAmount/RightBA/on").GetComponent<UnityEngine.UI.Image>();
        Assert.False(left.enabled);
        Assert.True(right.enabled);
        GameManager.Instance.Mana.SetValue(new BigNumber("1e15"));
        int level = building(1).Level.ValueInt;
        // With the right arrow passing every second, 2.5 seconds give tier 1 at least two more
        // levels.
        game.Run("wait 2.5");
        Assert.True(building(1).Level.ValueInt >= level + 2);
    });

    [Fact]
    public void Job5_Upgrades() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gem = building(1);
        Assert.DoesNotContain("Mana Gem Mastery", game.Run("show Upgrades"));
        // With no offer listed, the BuyAll button is not interactable.
        Assert.False(EngineLoop.Find("Upgrades/BuyAll/button").GetComponent<UnityEngine.UI.Button>().interactable);

        // Gem level 10 puts Mana Gem Mastery in Cell0, but it can't be bought until 100 mana
        // arrives and a frame passes.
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
        // on_buy_upgrade hands the bought Upgrade to the test so that its ID and listing can be
        // checked.
        GameManager.Instance.UpgradeManager.on_buy_upgrade += x => bought = x;

        shown = game.Run("click Upgrades/Grid/Cell0/views/Upgrade", "wait 0.1", "show Upgrades");

        // The buy takes more than 90 of the 100 mana and doubles the gem's profit, and so the
        // income.
        Assert.True(GameManager.Instance.Mana.Value < 10);
        Assert.Equal(profit * 2, gem.Profit.Value);
        Assert.Equal(pps * 2, GameManager.Instance.PPS.Value);
        Assert.DoesNotContain("Mana Gem Mastery", shown);
        Assert.Equal("1", bought.ID);
        Assert.Contains(bought, GameManager.Instance.UpgradeManager.ActiveUpgradeList);
        Assert.Equal(1UL, Statistic.BoughtUpgrades.ValueInt);

        // B buys every offer that mana allows: the click upgrade (50), not Grimoire Mastery (1000).
        building(2).Level.SetValue(10);
        // 25 manual clicks open the click upgrade; 60 mana covers that offer of 50 but not the one
        // of 1000, so B buys one and Grimoire Mastery stays listed.
        Statistic.Clicks.SetValue(25);
        var click = GameManager.Instance.Orb.click_profit.Value;
        GameManager.Instance.Mana.SetValue(60);
        game.Run("wait 0.1", "key B", "wait 0.1");
        Assert.Equal(click * 2, GameManager.Instance.Orb.click_profit.Value);
        Assert.Equal(2UL, Statistic.BoughtUpgrades.ValueInt);
        Assert.Contains("Grimoire Mastery", game.Run("show Upgrades"));
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job6_Conditions()
    {
        // A Geode of level 10 takes 0.4 a level off the character levels required.
        Fresh.Run(() => GameRun.Save(s => { s.Pet = PetNames.Geode; s.PetExp[PetNames.Geode] = 250; s.Statistics["Clicks"] = 999; }));
        // The first run only writes a save with a Geode of 250 experience and 999 manual clicks;
        // the second plays from it.
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            // Portrait, then PetButton, opens the pet list; clicking Pixie at 999 clicks leaves
            // the Geode chosen, as its condition is not met.
            string shown = game.Run("wait 2", "click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/Pixie", "show PetPanel");
            Assert.Contains("Pixie | Requires character level 1 | Reach manual clicks 1000", shown);
            Assert.Contains("Zombie | Requires character level 3 | Reach time in idle mode 1h", shown);
            Assert.IsType<Geode>(GameManager.Instance.CurrentPet.Pet);

            // The click on the Orb makes 1000 manual clicks, so the same Pixie click now switches
            // pets.
            game.Run("click Orb", "click PetPanel/Pixie");
            Assert.IsType<Pixie>(GameManager.Instance.CurrentPet.Pet);
        });
    }

    [Fact]
    public void Job7_BuildingCounter() => Fresh.Run(() =>
    {
        var game = new GameRun();
        // The counter takes level 5 from the input; its label shows that level's price, and the
        // clipboard gets a list of 20.
        string shown = game.Run("wait 2", "type BuildingCounter/input 5", "click BuildingCounter", "show BuildingCounter");

        var gem = building(1);
        // The expected price is CostBase times cost_growth to the power of the level, times 10.
        var cost = gem.CostBase * gem.cost_growth.Value.Pow(5) * 10;
        Assert.Contains("level: " + cost.ToReadableString("F2"), shown);
        string[] lines = game.Run("clipboard").Trim().Split('\n');
        Assert.Equal(20, lines.Length);
        Assert.Equal(cost.ToReadableString("F2"), lines[0].Trim());
        Assert.Equal((gem.CostBase * gem.cost_growth.Value.Pow(1905) * 10).ToReadableString("F2"), lines[19].Trim());
        // Typing another level and clicking again recomputes the label.
        shown = game.Run("type BuildingCounter/input 7", "click BuildingCounter", "show BuildingCounter");
        Assert.Contains("level: " + (gem.CostBase * gem.cost_growth.Value.Pow(7) * 10).ToReadableString("F2"), shown);
    });
}
