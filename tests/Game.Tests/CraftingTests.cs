// Issue "Crafting: resources, items and the equipment doll, new items, dust experiments, weapons,
// trade": jobs 29-33, then the rules they rest on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the equipment window with I, drives it by clicking paths under Equipment, and
/// checks the CraftManager figures behind it.
/// </summary>
public class CraftingTests
{
    /// <summary>
    /// This is read anew on each use because every Fresh.Run has its own GameManager.Instance.
    /// </summary>
    static CraftManager craft => GameManager.Instance.Craft;

    // The paragon level given, through its requirements, in a save whose paragon awards were given.
    static void paragon(int level)
    {
        // Awarded is set before the requirements, so the CheckLevel call at the end of
        // GameRun.Paragon sees it.
        GameManager.Instance.Paragon.Awarded = 22;
        GameRun.Paragon(level);
    }

    static void resources(int amount)
    {
        // Every resource kept in craft.map gets the same amount; for example, resources(250) gives
        // 250 red, blue, green and yellow.
        foreach (VariableInt stock in craft.map.Values) stock.SetValue(amount);
    }

    // An item of the drop list, put into the item grid as a drop would.
    static Item own(int id)
    {
        Item item = craft.DropList.Find(x => x.ID == id);
        // Removing the item from the drop list keeps it from being crafted again, and adding it to
        // the grid makes it the next cell shown.
        craft.DropList.Remove(item);
        craft.window.grid.AddData(item);
        return item;
    }

    // A current hero with the spells given, as the hero choice would leave it.
    static void hero(params Spells[] spells)
    {
        // A bare HeroSlot on a new GameObject with level 1 holds only the spell list the test
        // needs.
        var slot = new GameObject("Hero").AddComponent<HeroSlot>();
        slot.Level = new VariableInt(1);
        slot.Hero = new Hero { SpellList = new List<Spells>(spells) };
        GameManager.Instance.CurrentHero = slot;
        // ChangeSpellSet runs after CurrentHero is replaced so the spell book picks up the new
        // spell list.
        GameManager.Instance.SpellBook.ChangeSpellSet();
    }

    // How many times the production multiplier grew by the command (the hero's bonus moves it a
    // little every frame).
    static double profitChange(GameRun game, string command)
    {
        double before = GameManager.Instance.Profit.Value.ToDouble();
        game.Run(command);
        // Returns a ratio: 1.2 means production grew by 20%. A zero starting profit would make it
        // meaningless.
        return GameManager.Instance.Profit.Value.ToDouble() / before;
    }

    static bool interactable(string path) => EngineLoop.Find(path).GetComponent<UnityEngine.UI.Button>().interactable;

    [Fact]
    public void Job29_GatherAndCraft() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2", "key I");
        Assert.False(EngineLoop.Find("Equipment").activeSelf);
        Assert.Equal(0, craft.Red.ValueInt);

        paragon(8);
        game.Run("key I", "wait 11");
        Assert.True(EngineLoop.Find("Equipment").activeSelf);
        // After paragon 8, eleven seconds of gathering give 1 red and 1 yellow, and 4 resources
        // collected in all.
        Assert.Equal(1, craft.Red.ValueInt);
        Assert.Equal(1, craft.Yellow.ValueInt);
        Assert.Equal(4UL, Statistic.TotalResourcesCollected.ValueInt);
        Assert.Contains("Equipment/Tip/labelPanel/label: <b>Gathering</b> |  | Level 0 | Progress: 4 / 1000", game.Run("hover Equipment/Gathering", "show Equipment/Tip"));
        Assert.Contains("label: <b>Crafting</b> |  | Level 0", game.Run("hover Equipment/Crafting", "show Equipment/Tip"));

        resources(250);
        string shown = game.Run("click Equipment/CreateNew/button", "show Equipment");
        // A new item costs 100 red and 100 blue, so 250 drops to 150, and the progress moves up by
        // 0.1.
        Assert.Equal(150, craft.Red.ValueInt);
        Assert.Equal(150, craft.Blue.ValueInt);
        Assert.Equal(0.1f, craft.ProgressToNew, 4);
        Assert.Contains("Equipment/redPanel/red: 150", shown);
        Assert.Contains("progressPreviewText: 10.00% -> 20.00%", shown);

        int left = craft.DropList.Count;
        craft.ProgressToNew = 0.95f;
        shown = game.Run("click Equipment/CreateNew/button", "show Equipment/Items");
        Assert.Equal(left - 1, craft.DropList.Count);
        // From 0.95, adding 0.1 gives 1.05: one item is unlocked and the 0.05 over the mark
        // carries forward.
        Assert.Equal(0.05f, craft.ProgressToNew, 4);
        Assert.Equal(1UL, Statistic.UnlockedItems.ValueInt);
        Assert.Contains("Equipment/Items/Cell0/views/Item/labelPanel/label: ", shown);

        game.Run("wait 0.1");
        // Red is now 50, below the 100 a craft costs, so the button is disabled and the click
        // below changes nothing.
        Assert.False(interactable("Equipment/CreateNew/button"));
        game.Run("click Equipment/CreateNew/button");
        Assert.Equal(50, craft.Red.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job30_Equip() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        paragon(8);
        own(2);
        own(1);
        game.Run("key I");

        // Clicking Cell0 equips the Circlet of Justice on the head, which multiplies production by
        // 1.2.
        Assert.Equal(1.2, profitChange(game, "click Equipment/Items/Cell0/views/Item"), 2);
        Assert.Contains("Equipment/Doll/Head/labelPanel/label: Circlet of Justice", game.Run("show Equipment/Doll"));
        // The robe, and the set bonus of the two.
        double click = gm.Orb.click_profit.Value.ToDouble();
        // The robe and the set bonus together double production again: 1.2 × 2 = 2.4, the factor
        // that taking off the head removes below.
        Assert.Equal(2, profitChange(game, "click Equipment/Items/Cell1/views/Item"), 2);
        Assert.Equal(1.5, gm.Orb.click_profit.Value.ToDouble() / click, 2);

        var intelligence = gm.AttributeManager.Panel.intelligence;
        gm.AttributeManager.Earn(20);
        gm.AttributeManager.Panel.Open();
        // With this equipment, intelligence has a cap of 10, so Fill stops there even though 20
        // points were earned.
        Assert.Equal(10, intelligence.cap);
        game.Run("click AttributePanel/FillButton");
        Assert.Equal(10, intelligence.parameter.Level.ValueInt);
        gm.AttributeManager.Panel.Close();

        // Preset1/Save records the doll as it is, and Load puts the circlet back, restoring the
        // same 2.4 factor.
        game.Run("key I", "click Equipment/Preset1/Save");
        Assert.Equal(1 / 2.4, profitChange(game, "click Equipment/Doll/Head"), 2);
        Assert.Null(craft.window.doll.Slots.Find(x => x.Key == SlotKey.Head).Item);
        Assert.Equal(2.4, profitChange(game, "click Equipment/Preset1/Load"), 2);
        Assert.Equal("Circlet of Justice", craft.window.doll.Slots.Find(x => x.Key == SlotKey.Head).Item.Name);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job31_Weapon() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        // Level 28 runs every entry of the needs list in GameRun.Paragon.
        paragon(28);
        var slot = gm.Scrolls.Scrolls[0];
        hero(Spells.LightningBolt);
        // Right-clicking the scroll opens ChoosePanel, where LightningBolt is assigned to the
        // first scroll.
        game.Run("rclick Scrolls/Scroll1", "click ChoosePanel/LightningBolt");
        // The tier-3 building at level 16 supplies the L3 of the evocation formula given further
        // down.
        gm.Buildings.Find(x => x.Tier == 3).building.Level.SetValue(16);
        Weapon bird = (Weapon)own(1004);
        game.Run("key I", "click Equipment/Items/Cell0/views/Item");
        Assert.Same(bird, craft.window.doll.Slots.Find(x => x.Key == SlotKey.Weapon).Item);

        var evocation = gm.Scrolls.EvocationEfficiency.Value;
        for (int i = 0; i < 4; i++)
        {
            // Each cast follows AddProgressBuild(20), and four casts fill the bird's progress to
            // 1, one charge.
            slot.spell.AddProgressBuild(20);
            game.Run("click Scrolls/Scroll1");
        }
        Assert.Equal(1f, bird.Progress);
        // 1 + charges * L3^E: 1 + 1 * 16^0.25.
        Assert.Equal(evocation * 3, gm.Scrolls.EvocationEfficiency.Value);

        // OnPointerEnter(null) is called on the slot directly to bring up the weapon tooltip.
        EngineLoop.Find("Equipment/Doll/Weapon").GetComponent<ItemSlot>().OnPointerEnter(null);
        string shown = game.Run("show Equipment/Tip");
        Assert.Contains("Quality: Common", shown);
        Assert.Contains("Enchantment level 0 (inactive): evocation efficiency +25.00% a level", shown);
        Assert.Contains("Charges: 1.00", shown);

        game.Run("click Equipment/Doll/Weapon");
        // Clicking the equipped weapon takes it off: evocation efficiency returns to its value
        // before the charges and the progress resets to 0.
        Assert.Equal(evocation, gm.Scrolls.EvocationEfficiency.Value);
        Assert.Equal(0f, bird.Progress);

        // A weapon with a timed ability: the staff fires when an experiment charges it, and stops after its duration.
        Weapon staff = (Weapon)own(1020);
        resources(50);
        // A gambling total of 4 makes the next experiment run, so its click charges the staff at
        // once.
        craft.window.gambling.Load(new GamblingToSave { total = 4 });
        game.Run("click Equipment/Items/Cell0/views/Item", "click Equipment/Experiments/button", "wait 0.1");
        Assert.True(staff.isActive);
        Assert.Equal(0f, staff.Progress);
        game.Run("wait 1");
        // One second later the staff's timed ability has ended.
        Assert.False(staff.isActive);

        // The prism with no charges leaves Kelphior's Black Beam as it is.
        hero(Spells.KelphiorsBlackBeam);
        game.Run("rclick Scrolls/Scroll1", "click ChoosePanel/KelphiorsBlackBeam");
        // This charges the scroll, casts it and returns the mana gained by the cast.
        System.Func<double> beam = () =>
        {
            slot.spell.AddProgressBuild(20);
            double mana = gm.Mana.Value.ToDouble();
            game.Run("click Scrolls/Scroll1");
            return gm.Mana.Value.ToDouble() - mana;
        };
        double gain = beam();
        Weapon prism = (Weapon)own(1005);
        game.Run("click Equipment/Items/Cell0/views/Item");
        Assert.Same(prism, craft.window.doll.Slots.Find(x => x.Key == SlotKey.Weapon).Item);
        // A ratio within 10% of 1 shows the uncharged prism leaves the beam's yield as it was.
        Assert.InRange(beam() / gain, 0.9, 1.1);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job32_DustExperiment() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        paragon(22);
        resources(200);
        var gambling = craft.window.gambling;
        game.Run("key I");
        // With a total of 4, the next experiment gives a trial key, and each experiment costs 50
        // green (200 to 150).
        gambling.Load(new GamblingToSave { total = 4 });

        string shown = game.Run("click Equipment/Experiments/button", "show Equipment/Experiments");
        Assert.Equal(150, craft.Green.ValueInt);
        Assert.Equal(1, gm.Trials.Keys.ValueInt);
        Assert.Equal("drop_TrialKey", gambling.icon.sprite.name);
        Assert.Contains("Equipment/Experiments/resultObj/amountPanel/amount:  + 1", shown);

        // A total of 0 makes the experiment give enchanting dust instead.
        gambling.Load(new GamblingToSave { total = 0 });
        shown = game.Run("click Equipment/Experiments/button", "show Equipment/Experiments");
        Assert.Equal("drop_EnchantingDust", gambling.icon.sprite.name);
        Assert.Contains("amount:  + " + craft.EnchantingDust.Value.ToReadableString("F0"), shown);

        // The pacers before it have had their hit; the attribute reset's is certain at the last try of its cycle.
        var save = new GamblingToSave();
        foreach (var type in new[] { DustGambling.DropType.Relic, DustGambling.DropType.GetMyst, DustGambling.DropType.Warp, DustGambling.DropType.Coin, DustGambling.DropType.Buff })
            save.Add(type, 0, 1);
        save.Add(DustGambling.DropType.AttReset, 80, 0);
        // Load replaces the whole experiment state with this save before the next click.
        gambling.Load(save);
        int resets = gm.AttributeManager.Resets;
        shown = game.Run("click Equipment/Experiments/button", "show Equipment/Experiments");
        Assert.Equal(resets + 1, gm.AttributeManager.Resets);
        Assert.Contains("amount:  + 1 free reset", shown);

        gambling.Load(new GamblingToSave { total = 4 });
        game.Run("click Equipment/Experiments/button");
        Assert.Equal(2, gm.Trials.Keys.ValueInt);
        // Four experiments at 50 each use up all 200 green, so the button is disabled.
        Assert.Equal(0, craft.Green.ValueInt);
        Assert.False(interactable("Equipment/Experiments/button"));
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job33_Trade() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        paragon(8);
        resources(7);
        string shown = game.Run("key I", "click Equipment/TradeButton", "show Equipment/Trade");
        // With 7 of each resource, the trade offers 3 red for 1 green.
        Assert.Contains("Equipment/Trade/Left/labelPanel/label: 3", shown);
        Assert.Contains("Equipment/Trade/Right/labelPanel/label: 1", shown);

        game.Run("click Equipment/Trade/AcceptButton");
        Assert.Equal(4, craft.Red.ValueInt);
        // Accepting gives red 7 − 3 = 4 and green 7 + 1 = 8.
        Assert.Equal(8, craft.Green.ValueInt);

        var left = craft.window.trade.left;
        var right = craft.window.trade.right;
        game.Run("click Equipment/Trade/Left/UpResource");
        Assert.Equal(CraftResource.Green, left.key);
        // Moving the left side to green pushes the right side, which held green, to red, so both
        // sides never hold the same resource.
        Assert.Equal(CraftResource.Red, right.key);
        game.Run("click Equipment/Trade/Right/UpResource");
        Assert.Equal(CraftResource.Blue, right.key);
        craft.Yellow.SetValue(2);
        game.Run("click Equipment/Trade/Left/DownResource", "click Equipment/Trade/Left/DownResource");
        Assert.Equal(CraftResource.Yellow, left.key);
        Assert.Equal(CraftResource.Blue, right.key);
        // The left side now asks for 3 yellow but only 2 are held, so Accept is disabled and the
        // click leaves yellow and blue as they were.
        Assert.False(interactable("Equipment/Trade/AcceptButton"));
        game.Run("click Equipment/Trade/AcceptButton");
        Assert.Equal(2, craft.Yellow.ValueInt);
        Assert.Equal(7, craft.Blue.ValueInt);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Jars_FillUnderTheCapFasterWithParagonLevels() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var resourcesManager = GameManager.Instance.Resources;
        paragon(12);
        resourcesManager.applyParagonBonus();
        paragon(13);
        resourcesManager.applyParagonBonus();
        // Calling applyParagonBonus after levels 12 and 13 leaves the jar efficiency at 1.13.
        Assert.Equal(1.13, resourcesManager.JarsEff.Value.ToDouble(), 6);

        craft.Red.SetValue(1000);
        game.Run("wait 10");
        // Red set to 1000 does not grow during the wait, while green gains 1 in the same 10 s.
        Assert.Equal(1000, craft.Red.ValueInt);
        Assert.Equal(1, craft.Green.ValueInt);
    });

    [Fact]
    public void Doll_SlotsOpenByParagonLevelAndChallenge() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        paragon(8);
        own(1004);
        own(1);
        game.Run("key I", "click Equipment/Items/Cell1/views/Item");
        // At paragon 8 the weapon slot is hidden, and clicking Cell1 leaves it empty.
        Assert.False(EngineLoop.Find("Equipment/Doll/Weapon").activeSelf);
        Assert.Null(craft.window.doll.Slots.Find(x => x.Key == SlotKey.Weapon).Item);

        game.Run("click Equipment/Items/Cell0/views/Item", "click Equipment/Close");
        var profit = gm.Profit.Value.ToDouble();
        gm.ChallengeManager.ActiveChallenge = new Challenge("No items", 1) { Rules = new ChallengeRulles() };
        // With the "No items" challenge active, ClearSlots empties the doll, so the equipped
        // circlet's 1.2 is taken out of production.
        craft.ClearSlots();
        Assert.Equal(1 / 1.2, gm.Profit.Value.ToDouble() / profit, 6);
        Assert.Null(craft.window.doll.Slots.Find(x => x.Key == SlotKey.Head).Item);
        game.Run("key I");
        Assert.False(EngineLoop.Find("Equipment").activeSelf);
    });
}
