// Issue "Hero classes: choosing, unlocking, levelling, class bonuses, quotes, the character panel": jobs 14-16.
using UnityEngine;
using Xunit;

public class HeroesTests
{
    // Unlocks a class, takes its level requirement off (GameManager.LevelReduction) and picks it in the class list.
    static void choose(GameRun game, HeroesNames key)
    {
        GameManager.Instance.CurrentHero.HeroPanel.HeroMap[key].Unlocked = true;
        // SetValue replaces the reduction rather than adding to it, so calling choose repeatedly
        // within one run leaves it at 200.
        GameManager.Instance.LevelReduction.SetValue(200);
        game.Run("rclick Hero/Portrait", "click HeroPanel/" + key);
        Assert.Equal(key, GameManager.Instance.CurrentHero.Hero.NameKey);
    }

    // Puts the spells given into the scrolls, one each, through the spell choose panel.
    static void spells(GameRun game, params Spells[] keys)
    {
        // Scroll objects are numbered from 1, so keys[0] goes into Scroll1 and keys[1] into
        // Scroll2. There are only as many slots as ScrollCount allows, which is why the alchemist
        // test raises it to 5 before placing five spells.
        for (int i = 0; i < keys.Length; i++)
            game.Run("rclick Scrolls/Scroll" + (i + 1), "click ChoosePanel/" + keys[i]);
    }

    /// <summary>
    /// Covers the starting character panel, a locked class being refused, an unlocked class still
    /// being held back by its level, the Druid's effects once it is chosen, and how class upgrades
    /// behave when classes are switched back and forth.
    /// </summary>
    [Fact]
    public void Job14_PickAClass() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 3");
        HeroSlot hero = GameManager.Instance.CurrentHero;
        // Profit and summoning efficiency are read before any class change, so the Druid's effects
        // can be checked later as a drop in one and a rise in the other.
        var profit = GameManager.Instance.Profit.Value;
        var summoning = GameManager.Instance.Scrolls.SummoningEfficiency.Value;
        Assert.True(profit > 1);

        // On a fresh Apprentice the panel shows no paragon level, eight attributes at 0 and
        // Resource4 at 0.
        string shown = game.Run("click Hero/Portrait", "show CharacterPanel");
        Assert.Contains("CharacterPanel/ParagonPanel/Paragon: Paragon Level: -", shown);
        Assert.Contains("CharacterPanel/AttributesPanel/Attributes: 0 | 0 | 0 | 0 | 0 | 0 | 0 | 0", shown);
        Assert.Contains("CharacterPanel/Resource4: 0", shown);

        // The Druid is still locked here, so the click changes nothing. The right-click opens the
        // class list and leaves the character panel closed.
        game.Run("rclick Hero/Portrait", "click HeroPanel/Druid");
        Assert.False(EngineLoop.Find("CharacterPanel").activeSelf);
        Assert.Equal(HeroesNames.Apprentice, hero.Hero.NameKey);
        // Unlocking alone is not enough. The click below still keeps the Apprentice, and the
        // summoning value is unchanged, so no Druid bonus has been applied.
        hero.HeroPanel.HeroMap[HeroesNames.Druid].Unlocked = true;
        game.Run("click HeroPanel/Druid");
        Assert.Equal(HeroesNames.Apprentice, hero.Hero.NameKey);
        Assert.Equal(summoning, GameManager.Instance.Scrolls.SummoningEfficiency.Value);

        // These two statistics raise the hero's level within the next second (Job15 reaches level
        // 22 from the same values), and after that the same Druid click succeeds.
        Statistic.TotalBuildings.SetValue(1000);
        Statistic.ManaSession.SetValue(new BigNumber("1e100"));
        shown = game.Run("wait 1", "click HeroPanel/Druid", "show Hero");

        Assert.Equal(HeroesNames.Druid, hero.Hero.NameKey);
        Assert.False(hero.HeroPanel.gameObject.activeSelf);
        Assert.True(GameManager.Instance.Profit.Value < profit);
        Assert.True(GameManager.Instance.Scrolls.SummoningEfficiency.Value > summoning);
        // Choosing the Druid also renames the tier-4 building, and the new class speaks one of its
        // two quotes.
        Assert.Equal("Tree Of Life", GameManager.Instance.Buildings.Find(x => x.Tier == 4).building.Name);
        Assert.Matches("Quote: (I follow the Nature's course.|The Wild calls.)", shown);

        // A class left takes its upgrade's watch with it: chosen twice, each learns its upgrade's spell once.
        foreach (var key in new[] { HeroesNames.Heretic, HeroesNames.Archon })
        {
            choose(game, key);
            choose(game, HeroesNames.Druid);
            choose(game, key);
            // The 0.1 s wait comes before BuyAll so the upgrade list can update after the switch.
            // The single-entry check fails if a class bought its upgrade's spell twice.
            GameManager.Instance.Mana.SetValue(new BigNumber("1e9"));
            game.Run("wait 0.1", "click Upgrades/BuyAll/button");
            // Whichever class is current, at most one of these two spells may appear, and it must
            // appear exactly once.
            Assert.Single(hero.Hero.SpellList.FindAll(x => x == Spells.VoidPrison || x == Spells.NotAI));
        }
    });

    /// <summary>
    /// Covers levelling through statistics, the hero's level and time records, and class unlocks
    /// driven by clicks, a building's level and other classes being unlocked.
    /// </summary>
    [Fact]
    public void Job15_UnlockAndLevel() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 6");
        HeroSlot hero = GameManager.Instance.CurrentHero;
        var profit = GameManager.Instance.Profit.Value;
        // Six seconds with no statistics set leave the hero at level 1.
        Assert.Equal(1, hero.Level.ValueInt);

        Statistic.TotalBuildings.SetValue(1000);
        Statistic.ManaSession.SetValue(new BigNumber("1e100"));
        string shown = game.Run("wait 1", "show Hero");

        // With 1000 total buildings and 1e100 session mana, the hero is at level 22 one second
        // later, and the all-time maximum level follows.
        Assert.Equal(22, hero.Level.ValueInt);
        Assert.Equal(22UL, Statistic.HeroMaxLevelAllTime.ValueInt);
        Assert.Contains("ClassLabel: Apprentice, level 22", shown);
        Assert.Matches("Quote: (Following the Path.|I grow in power.|My knowledge expands.)", shown);
        // Profit starts near 1.02 and ends between 1.45 and 1.50 at level 22.
        Assert.InRange(profit.ToDouble(), 1.01, 1.03);
        Assert.InRange(GameManager.Instance.Profit.Value.ToDouble(), 1.45, 1.50);
        // Played time counts at least the six seconds waited, and the per-class statistic for the
        // Apprentice holds the same number.
        Assert.True(hero.PlayedTime.ValueInt >= 6);
        Assert.Equal((ulong)hero.PlayedTime.ValueInt, Statistic.GetClassPlayedTime(HeroesNames.Apprentice));

        Hero druid = hero.HeroPanel.HeroMap[HeroesNames.Druid];
        // 2000 clicks alone leave the Druid locked. Raising the tier-4 building to level 50
        // unlocks it, but only when the next second's update runs.
        Statistic.Clicks.SetValue(2000);
        game.Run("wait 1");
        Assert.False(druid.Unlocked);
        GameManager.Instance.Buildings.Find(x => x.Tier == 4).building.Level.SetValue(50);
        game.Run("wait 1");
        Assert.True(druid.Unlocked);

        // The Temporalist waits for the classes it requires as well.
        var map = hero.HeroPanel.HeroMap;
        // The played-time resources for both required classes are set to 7200. That alone does not
        // unlock the Temporalist; it unlocks only once both classes are unlocked too.
        GameContext.GetResource("Time.Chronomancer").SetValue(7200);
        GameContext.GetResource("Time.Prodigy").SetValue(7200);
        game.Run("wait 1");
        Assert.False(map[HeroesNames.Temporalist].Unlocked);
        // The chained assignment unlocks both required classes in one statement.
        map[HeroesNames.Chronomancer].Unlocked = map[HeroesNames.Prodigy].Unlocked = true;
        game.Run("wait 1");
        Assert.True(map[HeroesNames.Temporalist].Unlocked);
    });

    [Fact]
    public void Switch_RefusedWhileAChallengeForbidsIt() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Druid].Unlocked = true;
        GameManager.Instance.LevelReduction.SetValue(200);
        // A reference to the challenge is kept so its rules can be swapped below on the same
        // active challenge. Rules built with default arguments block the switch; rules with
        // change_hero: true allow it.
        var challenge = GameManager.Instance.ChallengeManager.ActiveChallenge = new Challenge("Test", 1) { Rules = new ChallengeRulles() };

        game.Run("rclick Hero/Portrait", "click HeroPanel/Druid");
        Assert.Equal(HeroesNames.Apprentice, GameManager.Instance.CurrentHero.Hero.NameKey);

        challenge.Rules = new ChallengeRulles(change_hero: true);
        game.Run("click HeroPanel/Druid");
        Assert.Equal(HeroesNames.Druid, GameManager.Instance.CurrentHero.Hero.NameKey);
    });

    /// <summary>
    /// Runs twice. The first run fills the meter and quits with Return, which leaves the save that
    /// the second run loads through GameRun(true).
    /// </summary>
    [Fact]
    public void Job16_ChronomancerMeter()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 1");
            choose(game, HeroesNames.Chronomancer);

            string shown = game.Run("wait 5", "show Hero");
            // Five seconds as a Chronomancer give about one stack, shown as 1/5 on the meter's
            // label and in its tip.
            Assert.InRange(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToDouble(), 0.9, 1.1);
            Assert.Contains("chrono(Clone)/labelPanel/label: 1/5", shown);
            Assert.Contains("Hero/TipPanel/Tip: Compressed time: | 1 / 5", game.Run("hover Hero", "hover Hero/chrono(Clone)", "show Hero"));

            // A time scale of 30 is brought down to 10 within the next 0.1 s. Twenty more seconds
            // at that speed fill the meter, which stops at 5.
            Time.timeScale = 30;
            game.Run("wait 0.1");
            Assert.Equal(10, Time.timeScale);
            game.Run("wait 20");
            Assert.Equal(5, GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToDouble());
            game.Run("key Return", "quit");
        });
        // A full meter saved shows full on the label after a restart, as its tip does.
        Fresh.Run(() => Assert.Contains("chrono(Clone)/labelPanel/label: 5/5", new GameRun(true).Run("wait 1", "show Hero")));
    }

    /// <summary>
    /// Checks one hallowed click: it is charged over time, spent on the next orb click, and
    /// followed by a plain click.
    /// </summary>
    [Fact]
    public void Job16_ExorcistHallowedClicks() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        choose(game, HeroesNames.Exorcist);
        var click = GameManager.Instance.Orb.click_profit.Value;

        // After 41 seconds the meter holds one charge out of 10.
        string shown = game.Run("wait 41", "show Hero");
        Assert.Contains("mega_clicks(Clone)/labelPanel/label: 1/10", shown);
        var mana = GameManager.Instance.Mana.Value;
        // The click spends the charge. The label drops to 0/10, HCTotal counts 1, mana rises by at
        // least 10000 × click_profit, and idle turns on.
        shown = game.Run("click Orb", "show Hero");

        Assert.Contains("mega_clicks(Clone)/labelPanel/label: 0/10", shown);
        Assert.Equal(1UL, Statistic.HCTotal.ValueInt);
        Assert.True(GameManager.Instance.Mana.Value - mana >= click * 10000);
        Assert.True(GameManager.Instance.Idle.IdleActive);

        // With no charge left, the click adds exactly click_profit and idle turns off.
        mana = GameManager.Instance.Mana.Value;
        game.Run("click Orb");
        Assert.Equal(click, GameManager.Instance.Mana.Value - mana);
        Assert.False(GameManager.Instance.Idle.IdleActive);
    });

    /// <summary>
    /// Sets 100 stacks and cycles the stances by key. Alpha8 gives Meditation, Alpha9 Defence and
    /// Alpha0 Attack.
    /// </summary>
    [Fact]
    public void Job16_IronsoulStances() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        choose(game, HeroesNames.Ironsoul);
        IronStance stances = (GameManager.Instance.CurrentHero.Hero as Ironsoul).stances;
        ScrollPanel scrolls = GameManager.Instance.Scrolls;
        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(100);
        game.Run("wait 1");
        Assert.Equal(Ironsoul.Effect.Meditation, stances.activeStance);
        // In Meditation with 100 stacks, incantation efficiency is 1.5.
        Assert.Equal(1.5, scrolls.IncantationEfficiency.Value.ToDouble(), 3);

        game.Run("key Alpha9");
        Assert.Equal(Ironsoul.Effect.Deffence, stances.activeStance);
        Assert.True(stances.active[1].enabled && !stances.active[0].enabled);
        // In Defence, incantation duration is 1 / (1 + log10(101)). That is about 1 / 3.0043 ≈
        // 0.333.
        Assert.Equal(1 / (1 + System.Math.Log10(101)), scrolls.IncantationDuration.Value.ToDouble(), 3);

        game.Run("key Alpha0");
        Assert.Equal(Ironsoul.Effect.Attack, stances.activeStance);
        // Leaving Defence puts the duration back to 1. Attack sets evocation efficiency to 101,
        // one more than the stacks.
        Assert.Equal(1, scrolls.IncantationDuration.Value.ToDouble(), 6);
        Assert.Equal(101, scrolls.EvocationEfficiency.Value.ToDouble(), 3);

        game.Run("key Alpha8");
        Assert.Equal(Ironsoul.Effect.Meditation, stances.activeStance);
        // Leaving Attack puts evocation efficiency back to 1.
        Assert.Equal(1, scrolls.EvocationEfficiency.Value.ToDouble(), 6);
    });

    /// <summary>
    /// Casts five scrolls so the cauldron settles on a recipe, then toggles the elixir on and off
    /// with the orb button.
    /// </summary>
    [Fact]
    public void Job16_AlchemistCauldron() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        choose(game, HeroesNames.Alchemist);
        var alchemist = GameManager.Instance.CurrentHero.Hero as Alchemist;
        var cauldron = GameManager.Instance.Orb.Custom.GetComponent<AlchemistOrb>();
        // Two incantations, an evocation and two summonings: the Evocation Elixir's recipe.
        GameManager.Instance.Scrolls.ScrollCount.SetValue(5);
        spells(game, Spells.RitualOfPower, Spells.Denaturation, Spells.GemResonance, Spells.ArtificialMuse, Spells.Automatise);
        // After a 60 s wait all five scrolls are cast. The 0.1 s wait lets the cauldron read the
        // casts before its recipe is checked.
        game.Run("wait 60", "click Scrolls/Scroll1", "click Scrolls/Scroll2", "click Scrolls/Scroll3", "click Scrolls/Scroll4", "click Scrolls/Scroll5", "wait 0.1");
        Assert.Equal(Alchemist.Effect.Evocation, cauldron.recept);

        // The first click makes the elixir active and copies bonus_evo into evocation efficiency.
        // The second click turns it off and sets the efficiency back to 1.
        game.Run("click Orb/Alchemist/Button");
        Assert.Equal(Alchemist.Effect.Evocation, alchemist.active);
        Assert.Contains("Tip/labelPanel/label: <b>Evocation Elixir</b> is active", game.Run("hover Orb/Alchemist", "show Tip"));
        Assert.True(alchemist.bonus_evo > 1);
        Assert.Equal(alchemist.bonus_evo, GameManager.Instance.Scrolls.EvocationEfficiency.Value);

        game.Run("click Orb/Alchemist/Button");
        Assert.Equal(Alchemist.Effect.None, alchemist.active);
        Assert.Equal(1, GameManager.Instance.Scrolls.EvocationEfficiency.Value.ToDouble(), 6);
    });

    /// <summary>
    /// Condensing Shadows gathers shadow energy, then Umbral Rage turns some of it into class
    /// stacks and raises offline production.
    /// </summary>
    [Fact]
    public void Job16_UmbramancerShadows() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        choose(game, HeroesNames.Umbramancer);
        var shadows = ShadowEnergyManager.instance;
        var offline = GameManager.Instance.OfflineProduction.Value;
        spells(game, Spells.CondensingShadows, Spells.UmbralRage);
        string shown = game.Run("wait 60", "click Scrolls/Scroll1", "wait 0.1", "show Hero");
        var gathered = shadows.ShadowEnergy.Value;
        Assert.True(gathered > 0);
        // The label shows the energy with no decimals (format F0).
        Assert.Contains("shadow(Clone)/labelPanel/label: " + gathered.ToReadableString("F0"), shown);

        // Over 5.1 s of Umbral Rage at least 4 stacks are taken, and the energy left is exactly
        // the amount gathered minus the stacks.
        game.Run("click Scrolls/Scroll2", "wait 5.1");
        var spent = GameManager.Instance.CurrentHero.ClassBonusStacks.Value;
        Assert.True(spent >= 4);
        Assert.Equal(gathered - spent, shadows.ShadowEnergy.Value);
        Assert.True(GameManager.Instance.OfflineProduction.Value > offline);
    });
}
