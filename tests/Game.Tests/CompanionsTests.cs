// Issue "Companions: choosing, unlocking, experience and levels, abilities, offline work": jobs 17-20.
using UnityEngine;
using Xunit;

public class CompanionsTests
{
    /// <summary>
    /// Looks up a companion by its NameKey on the pet panel and returns its Pet, whether or not it
    /// is unlocked or chosen.
    /// </summary>
    static Pet pet(PetNames key) => GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == key).Pet;

    static GameRun boot()
    {
        // GameRun() without keepSave deletes the save folder, so boot always starts a new game
        // rather than loading one.
        var game = new GameRun();
        game.Run("wait 2");
        return game;
    }

    [Fact]
    public void Job17_ChooseACompanion() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        var slot = g.CurrentPet;
        // Click profit is taken before any companion is chosen, and the later asserts are
        // multiples of this baseline.
        var clicks = g.Orb.click_profit.Value;

        // Locked: the pixie wants 1000 manual clicks (and character level 3).
        string shown = game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "show PetPanel");
        Assert.Contains("Reach manual clicks 1000", shown);
        game.Run("click PetPanel/Pixie");
        // Clicking a locked companion leaves the slot empty.
        Assert.Null(slot.Pet);

        Statistic.Clicks.SetValue(1000);
        Statistic.TimeIdleSession.SetValue(3600);
        g.LevelReduction.SetValue(10);
        // The statistics above meet the unlock rules without play, and RecalculateLevel(4) sets
        // the pixie to level 4 directly.
        pet(PetNames.Pixie).RecalculateLevel(4);
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/Pixie");
        Assert.IsType<Pixie>(slot.Pet);
        Assert.False(slot.PetPanel.gameObject.activeSelf);
        Assert.Equal(4, slot.Level.ValueInt);
        // At 0.25 per level (1.25 at level 1, 1.5 at level 2 in the next test), level 4 gives 1 +
        // 4 × 0.25 = 2 times the baseline.
        Assert.Equal(clicks * 2, g.Orb.click_profit.Value);

        // The zombie takes the pixie's place: click profit back, an autoclick a second.
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/ZombieWarrior");
        Assert.IsType<ZombieWarrior>(slot.Pet);
        // Replacing the pixie removes its click bonus, so click profit is back at the baseline.
        Assert.Equal(clicks, g.Orb.click_profit.Value);
        var auto = Statistic.AutoClicks.ValueInt;
        game.Run("wait 3");
        // Three seconds give two or three autoclicks, depending on where the ticks fall within the
        // wait.
        Assert.InRange(Statistic.AutoClicks.ValueInt - auto, 2UL, 3UL);

        // The Voidfiend at level 0 leaves void mana's power as it was.
        var power = g.VoidManaManager.Power.Value;
        Statistic.VoidManaSession.SetValue(100000);
        g.LevelReduction.SetValue(30);
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/Voidfiend");
        Assert.IsType<Voidfiend>(slot.Pet);
        Assert.Equal(power, g.VoidManaManager.Power.Value);

        // The Abolisher forces its Doppelganger and blocks the slot.
        g.CurrentHero.SetHero(HeroesNames.Abolisher);
        Assert.IsType<Doppelganger>(slot.Pet);
        // The tooltip is read by hovering over Pet, and the final bare "hover" moves the pointer
        // off it again.
        Assert.Contains("Buying cost mustn't exceed", game.Run("hover Pet", "show Pet", "hover"));
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton");
        // With the Abolisher, the PetButton no longer opens the panel.
        Assert.False(slot.PetPanel.gameObject.activeSelf);
        slot.PetPanel.Open();
        game.Run("click PetPanel/Pixie");
        // Even with the panel opened by code, clicking the pixie leaves the forced Doppelganger in
        // place.
        Assert.IsType<Doppelganger>(slot.Pet);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job18_ExperienceAndLevel()
    {
        // The first Fresh.Run writes a save with the pixie and 1e12 mana. The second Fresh.Run
        // loads it through GameRun(true) with fresh static state.
        Fresh.Run(() => GameRun.Save(s => { s.Pet = PetNames.Pixie; s.Statistics["ManaAllTime"] = s.Statistics["ManaSession"] = (BigNumber)"1e12"; }));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1");
            var g = GameManager.Instance;
            var clicks = g.Orb.click_profit.Value;

            // An autoclick a second, an experience each: the first level costs 10, the second 10 * 1.16 more.
            string shown = game.Run("wait 10", "hover Pet", "show Pet");
            // Ten seconds give 10 experience, exactly the cost of level 1.
            Assert.Equal(1, g.CurrentPet.Level.ValueInt);
            Assert.Equal(1UL, Statistic.PetMaxLevel.ValueInt);
            Assert.Equal(clicks * 1.25, g.Orb.click_profit.Value);
            Assert.Contains("Pet/TipPanel/Tip: Pixie, level 1", shown);
            game.Run("wait 12");
            // Level 2 needs 10 × 1.16 = 11.6 more, a total of 21.6, and 10 + 12 = 22 seconds is
            // enough.
            Assert.Equal(2, g.CurrentPet.Level.ValueInt);
            Assert.Equal(clicks * 1.5, g.Orb.click_profit.Value);

            // The exile takes the companions' experience.
            game.Run("key E", "wait 1", "click RebornWindow/AscendButton", "click ConfirmWindow/Accept", "wait 3");
            Assert.Equal(0, g.CurrentPet.Level.ValueInt);
            Assert.Equal(clicks, g.Orb.click_profit.Value);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void Job19_Abilities()
    {
        Fresh.Run(() => GameRun.Save(s => s.Pet = PetNames.Geode));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 0.5");
            var g = GameManager.Instance;
            var panel = g.AttributeManager.Panel;
            // The eight attribute panels are summed by total(), so one number checks all of them
            // at once.
            var attributes = new[] { panel.intelligence, panel.insight, panel.spellcraft, panel.wisdom, panel.dominance, panel.patience, panel.mastery, panel.empathy };
            int total() { int sum = 0; foreach (var a in attributes) sum += a.parameter.Level.ValueInt; return sum; }
            Assert.True(g.CurrentPet.Ability.activeSelf);

            // Charges for 30 / (1 + 1) seconds, then all eight attributes +1 and one +2 more, for 10 s.
            game.Run("wait 7");
            // The charge takes 30 / 2 = 15 s, so after 7 s the fill is about 7/15 ≈ 0.47.
            Assert.InRange(g.CurrentPet.AbilityFiller.fillAmount, 0.45f, 0.55f);
            Assert.Equal(0, total());
            game.Run("wait 8");
            // After 7 + 8 = 15 s the ability fires: eight attributes +1 each plus one more +2
            // gives 10.
            Assert.Equal(10, total());
            game.Run("wait 10");
            // Ten seconds later the effect has ended and every attribute is back at 0.
            Assert.Equal(0, total());
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void Job20_OfflineWork()
    {
        // Moving SaveTime back 3600 s makes the next load count an hour of offline time.
        Fresh.Run(() => GameRun.Save(s => { s.Pet = PetNames.ZombieWarrior; s.SaveTime = s.SaveTime.AddSeconds(-3600); }));
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 0.5");
            var g = GameManager.Instance;
            // One experience and one autoclick per offline second give about 3600, and the upper
            // bound allows for the seconds run after loading.
            Assert.InRange(g.CurrentPet.Pet.TotalExp.Value.ToDouble(), 3600, 3610);
            Assert.InRange(Statistic.AutoClicks.ValueInt, 3600UL, 3610UL);
            var mana = g.Orb.click_profit.Value * 1.4f * 3600; // an autoclick's 50%, x 2.8 for its crits
            Assert.InRange(g.Mana.Value.ToDouble(), mana.ToDouble(), mana.ToDouble() * 1.01);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void TierTwo_WantsItsTierOneAtLevel100() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        // The panel entry is kept, not its Pet, because IsAvailable and OnPointerClick belong to
        // the entry.
        var ent = g.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Ent);
        Statistic.AutoClicks.SetValue(100000);
        g.AttributeManager.Panel.dominance.parameter.Level.SetValue(30);
        g.LevelReduction.SetValue(80);
        GameRun.Paragon(4);
        pet(PetNames.Pixie).RecalculateLevel(100);
        // At paragon 4 a level 100 pixie is not enough.
        Assert.False(ent.IsAvailable());

        GameRun.Paragon(5);
        pet(PetNames.Pixie).RecalculateLevel(99);
        // At paragon 5 the pixie must be level 100, and 99 still fails.
        Assert.False(ent.IsAvailable());
        pet(PetNames.Pixie).RecalculateLevel(100);
        Assert.True(ent.IsAvailable());
        // OnPointerClick(null) chooses the entry directly, without a UI command.
        ent.OnPointerClick(null);
        Assert.IsType<Ent>(g.CurrentPet.Pet);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });
}
