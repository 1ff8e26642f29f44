// Issue "Companions: choosing, unlocking, experience and levels, abilities, offline work": jobs 17-20.
using UnityEngine;
using Xunit;

public class CompanionsTests
{
    static Pet pet(PetNames key) => GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == key).Pet;

    static GameRun boot()
    {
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
        var clicks = g.Orb.click_profit.Value;

        // Locked: the pixie wants 1000 manual clicks (and character level 3).
        string shown = game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "show PetPanel");
        Assert.Contains("Reach manual clicks 1000", shown);
        game.Run("click PetPanel/Pixie");
        Assert.Null(slot.Pet);

        Statistic.Clicks.SetValue(1000);
        Statistic.TimeIdleSession.SetValue(3600);
        g.LevelReduction.SetValue(10);
        pet(PetNames.Pixie).RecalculateLevel(4);
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/Pixie");
        Assert.IsType<Pixie>(slot.Pet);
        Assert.False(slot.PetPanel.gameObject.activeSelf);
        Assert.Equal(4, slot.Level.ValueInt);
        Assert.Equal(clicks * 2, g.Orb.click_profit.Value);

        // The zombie takes the pixie's place: click profit back, an autoclick a second.
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton", "click PetPanel/ZombieWarrior");
        Assert.IsType<ZombieWarrior>(slot.Pet);
        Assert.Equal(clicks, g.Orb.click_profit.Value);
        var auto = Statistic.AutoClicks.ValueInt;
        game.Run("wait 3");
        Assert.InRange(Statistic.AutoClicks.ValueInt - auto, 2UL, 3UL);

        // The Abolisher forces its Doppelganger and blocks the slot.
        g.CurrentHero.SetHero(HeroesNames.Abolisher);
        Assert.IsType<Doppelganger>(slot.Pet);
        game.Run("click Hero/Portrait", "click CharacterPanel/PetButton");
        Assert.False(slot.PetPanel.gameObject.activeSelf);
        slot.PetPanel.Open();
        game.Run("click PetPanel/Pixie");
        Assert.IsType<Doppelganger>(slot.Pet);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job18_ExperienceAndLevel() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        var clicks = g.Orb.click_profit.Value;
        g.CurrentPet.SetPet(PetNames.Pixie);

        // An autoclick a second, an experience each: the first level costs 10.
        game.Run("wait 11");
        var pixie = g.CurrentPet.Pet;
        Assert.Equal(1, pixie.Level.ValueInt);
        Assert.Equal(1, g.CurrentPet.Level.ValueInt);
        Assert.Equal(1UL, Statistic.PetMaxLevel.ValueInt);
        Assert.Equal(clicks * 1.25, g.Orb.click_profit.Value);
        g.CurrentPet.OnPointerEnter(null);
        Assert.Contains("Pet/TipPanel/Tip: Pixie, level 1", game.Run("show Pet"));

        // The second level costs 10 * 1.16 more.
        pixie.AddExpConst(12);
        Assert.Equal(2, pixie.Level.ValueInt);
        Assert.Equal(clicks * 1.5, g.Orb.click_profit.Value);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job19_Abilities() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        var panel = g.AttributeManager.Panel;
        var attributes = new[] { panel.intelligence, panel.insight, panel.spellcraft, panel.wisdom, panel.dominance, panel.patience, panel.mastery, panel.empathy };
        int total() { int sum = 0; foreach (var a in attributes) sum += a.parameter.Level.ValueInt; return sum; }
        g.CurrentPet.SetPet(PetNames.Geode);
        Assert.True(g.CurrentPet.Ability.activeSelf);

        // Charges for 30 / (1 + 1) seconds, then all eight attributes +1 and one +2 more, for 10 s.
        game.Run("wait 7.5");
        Assert.InRange(g.CurrentPet.AbilityFiller.fillAmount, 0.45f, 0.55f);
        Assert.Equal(0, total());
        game.Run("wait 8");
        Assert.Equal(10, total());
        game.Run("wait 10");
        Assert.Equal(0, total());
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job20_OfflineWork() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        g.CurrentPet.SetPet(PetNames.ZombieWarrior);
        var mana = g.Mana.Value;
        var auto = Statistic.AutoClicks.ValueInt;

        g.CurrentPet.Pet.OfflineWork(3600);

        Assert.Equal(3600, g.CurrentPet.Pet.TotalExp.Value.ToInt());
        Assert.Equal(auto + 3600, Statistic.AutoClicks.ValueInt);
        Assert.Equal(mana + g.Orb.click_profit.Value * 2.8f * 3600, g.Mana.Value);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Levels_FollowExperienceBothWays() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        var clicks = g.Orb.click_profit.Value;
        g.CurrentPet.SetPet(PetNames.Pixie);
        var pixie = g.CurrentPet.Pet;

        // 10 + 11.6 for two levels; a loss below that takes the second back, the maximum stays.
        pixie.AddExpConst(22);
        Assert.Equal(2, pixie.Level.ValueInt);
        pixie.AddExpConst(-0.5);
        Assert.Equal(1, pixie.Level.ValueInt);
        Assert.Equal(1, g.CurrentPet.Level.ValueInt);
        Assert.Equal(clicks * 1.25, g.Orb.click_profit.Value);
        Assert.Equal(2UL, Statistic.PetMaxLevel.ValueInt);

        // The exile takes every companion's experience.
        pet(PetNames.Golem).AddExpConst(100);
        g.Ascend();
        Assert.Equal(0, pixie.Level.ValueInt);
        Assert.Equal(0, pet(PetNames.Golem).TotalExp.Value.ToInt());
        Assert.Equal(clicks, g.Orb.click_profit.Value);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void TierTwo_WantsItsTierOneAtLevel100() => Fresh.Run(() =>
    {
        var game = boot();
        var g = GameManager.Instance;
        var ent = g.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Ent);
        Statistic.AutoClicks.SetValue(100000);
        g.AttributeManager.Panel.dominance.parameter.Level.SetValue(30);
        g.LevelReduction.SetValue(80);
        GameRun.Paragon(4);
        pet(PetNames.Pixie).RecalculateLevel(100);
        Assert.False(ent.IsAvailable());

        GameRun.Paragon(5);
        pet(PetNames.Pixie).RecalculateLevel(99);
        Assert.False(ent.IsAvailable());
        pet(PetNames.Pixie).RecalculateLevel(100);
        Assert.True(ent.IsAvailable());
        ent.OnPointerClick(null);
        Assert.IsType<Ent>(g.CurrentPet.Pet);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });
}
