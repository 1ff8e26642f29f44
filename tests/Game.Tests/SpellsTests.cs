// Issue "Spells: scrolls, casting, the spell book, spell effects, spell sets, shards and buffs":
// jobs 8-13, then the rules they rest on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpellsTests
{
    // The current hero (the Apprentice at the start) with the spells given instead of its own.
    static void hero(params Spells[] spells)
    {
        // ChangeSpellSet makes the new list take effect; in
        // ASpellSitsInOneScrollAndLeavesWithItsHero a spell left out of the list leaves its scroll
        // and its choose button is hidden.
        GameManager.Instance.CurrentHero.Hero.SpellList = new List<Spells>(spells);
        GameManager.Instance.SpellBook.ChangeSpellSet();
    }

    /// <summary>
    /// The index is zero-based, while the scene names the scrolls Scroll1 onwards.
    /// </summary>
    static Scroll scroll(int i) => GameManager.Instance.Scrolls.Scrolls[i];

    static Spell spell(Spells key) => GameManager.Instance.SpellBook.GetSpell(key);

    // Opens each scroll's choose panel (a right click) and picks the spell for it.
    static void choose(GameRun game, params Spells[] spells)
    {
        // spells[i] goes into scroll i + 1; any scrolls after the last spell given are left
        // untouched.
        for (int i = 0; i < spells.Length; i++)
            game.Run("rclick Scrolls/Scroll" + (i + 1), "click ChoosePanel/" + spells[i]);
    }

    [Fact]
    public void Job8_ChooseASpell() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        Assert.Equal(HeroesNames.Apprentice, GameManager.Instance.CurrentHero.Hero.NameKey);

        // A left click on an empty scroll opens the choose panel.
        game.Run("click Scrolls/Scroll1");
        Assert.True(EngineLoop.Find("ChoosePanel").activeSelf);
        // LightningBolt is not in the Apprentice's list, so its button is inactive and a click on
        // it leaves the scroll empty.
        Assert.False(EngineLoop.Find("ChoosePanel/LightningBolt").activeSelf);
        game.Run("click ChoosePanel/LightningBolt");
        Assert.Null(scroll(0).spell);

        string shown = game.Run("click ChoosePanel/MagicMissile", "wait 0.1", "show Scrolls");
        Assert.Equal(Spells.MagicMissile, scroll(0).spell.NameKey);
        Assert.Contains("Scrolls/Scroll1/LabelPanel/Label: Magic Missile", shown);

        // Clear empties the scroll, and Close hides the panel.
        game.Run("click ChoosePanel/Clear", "click ChoosePanel/Close");
        Assert.Null(scroll(0).spell);
        Assert.False(EngineLoop.Find("ChoosePanel").activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job9_ChargeAndCast() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.CurrentHero.APSpeed.SetValue(0); // holds the Apprentice's time bonus still
        hero(Spells.MagicMissile, Spells.SpellFocus);
        choose(game, Spells.MagicMissile, Spells.SpellFocus);
        var events = new List<string>();
        var scrolls = GameManager.Instance.Scrolls;
        // The four handlers record the order in which the events fire, which is checked after each
        // cast.
        scrolls.OnPreCast += s => events.Add("pre " + s.NameKey);
        scrolls.OnCast += s => events.Add("cast " + s.NameKey);
        scrolls.OnPostCast += s => events.Add("post " + s.NameKey);
        scrolls.OnCastEnd += s => events.Add("end " + s.NameKey);

        // A click before any charge exists fires no event and counts no cast.
        game.Run("click Scrolls/Scroll1");
        Assert.Empty(events);
        Assert.Equal(0UL, Statistic.CastSpell.ValueInt);

        // Twenty seconds of waiting build one charge.
        game.Run("wait 20");
        Assert.Equal(1UL, spell(Spells.MagicMissile).chargeCount);
        // PPS is fixed at 10 just before the cast, so the 800-mana floor is measured against a
        // known rate.
        GameManager.Instance.PPS.SetValue(10);
        var mana = GameManager.Instance.Mana.Value;
        string shown = game.Run("click Scrolls/Scroll1", "show Screen");
        Assert.True(GameManager.Instance.Mana.Value >= mana + 800);
        Assert.Contains("Mana: " + GameManager.Instance.Mana.Value.ToReadableString("F0"), shown);
        Assert.Equal(new[] { "pre MagicMissile", "cast MagicMissile", "post MagicMissile", "end MagicMissile" }, events);
        Assert.Equal(1UL, Statistic.CastSpell.ValueInt);
        // The cast uses up the charge.
        Assert.Equal(0UL, spell(Spells.MagicMissile).chargeCount);

        events.Clear();
        var profit = GameManager.Instance.Profit.Value;
        // Adding 60 progress gives SpellFocus its charge, and the cast doubles profit.
        spell(Spells.SpellFocus).AddProgressBuild(60);
        game.Run("click Scrolls/Scroll2");
        Assert.Equal(profit * 2, GameManager.Instance.Profit.Value);
        game.Run("wait 59");
        // The effect is still running at 59 seconds; by 61 seconds it has stopped and profit is
        // back at the base reading.
        Assert.True(scroll(1).active);
        game.Run("wait 2", "click Orb");
        Assert.False(scroll(1).active);
        Assert.Equal(profit, GameManager.Instance.Profit.Value);
        Assert.Equal(new[] { "pre SpellFocus", "cast SpellFocus", "post SpellFocus", "end SpellFocus" }, events);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job10_Autocast() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.MagicMissile);
        choose(game, Spells.MagicMissile);
        var missile = spell(Spells.MagicMissile);
        var modes = GameManager.Instance.Scrolls.ChoosePanel.Autocast;

        // A Shift-click sets careless autocast on the spell alone, leaves the panel's mode at
        // none, and still puts the spell in the scroll.
        game.Run("hold LeftShift", "click ChoosePanel/MagicMissile", "release LeftShift", "wait 0.1");
        Assert.Equal(AutocastModes.Mode.careless, missile.autocast);
        Assert.Equal(AutocastModes.Mode.none, modes.mode);
        Assert.Equal(missile, scroll(0).spell);
        // 20 progress builds a charge, and careless autocast casts it within 0.1 seconds.
        missile.AddProgressBuild(20);
        game.Run("wait 0.1");
        Assert.Equal(1UL, Statistic.CastSpell.ValueInt);

        game.Run("click ChoosePanel/Autocast/Careful");
        Assert.Equal(AutocastModes.Mode.careful, modes.mode);
        game.Run("click ChoosePanel/MagicMissile", "click ChoosePanel/Autocast/Careful");
        Assert.Equal(AutocastModes.Mode.careful, missile.autocast);
        // In careful mode 40 progress does not cast; 20 more does, and two charges remain after
        // that cast, whereas careless mode cast at the first charge.
        missile.AddProgressBuild(40);
        game.Run("wait 0.1");
        Assert.Equal(1UL, Statistic.CastSpell.ValueInt);
        missile.AddProgressBuild(20);
        game.Run("wait 0.1");
        Assert.Equal(2UL, Statistic.CastSpell.ValueInt);
        Assert.Equal(2UL, missile.chargeCount);

        // An Alt-click clears the spell's autocast, and clicking Reckless leaves the panel's mode
        // at careless.
        game.Run("hold LeftAlt", "click ChoosePanel/MagicMissile", "release LeftAlt", "click ChoosePanel/Autocast/Reckless");
        Assert.Equal(AutocastModes.Mode.none, missile.autocast);
        Assert.Equal(AutocastModes.Mode.careless, modes.mode);
    });

    [Fact]
    public void Job11_SpellSets() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.MagicMissile, Spells.ConjureManabeast, Spells.SpellFocus);
        choose(game, Spells.MagicMissile, Spells.ConjureManabeast, Spells.SpellFocus);
        var panel = GameManager.Instance.SpellBook.SetsPanel;

        // Saving copies the scrolls into set 0, padded with None to six entries.
        game.Run("click ChoosePanel/Sets/Save1");
        Assert.Equal(new[] { Spells.MagicMissile, Spells.ConjureManabeast, Spells.SpellFocus, Spells.None, Spells.None, Spells.None }, panel.sets[0]);
        var view = EngineLoop.Find("ChoosePanel/Sets/content/SpellSet(Clone)").GetComponent<SpellSet>();
        Assert.True(view.icons[0].enabled);
        Assert.Equal(GameManager.Instance.SpellBook.SpellChooses.Find(x => x.SpellName == Spells.MagicMissile).Icon.sprite, view.icons[0].sprite);
        // Frame 0 must show the locked sprite and frame 3 the unlocked sprite.
        Assert.Equal(panel.locked, view.frame[0].sprite);
        Assert.Equal(panel.unlocked, view.frame[3].sprite);

        // Choosing SpellFocus for scroll 1 takes it out of scroll 3, because a spell sits in only
        // one scroll, and scroll 2 is then cleared.
        choose(game, Spells.SpellFocus);
        game.Run("rclick Scrolls/Scroll2", "click ChoosePanel/Clear");
        Assert.Equal(Spells.SpellFocus, scroll(0).spell.NameKey);
        Assert.Null(scroll(1).spell);
        Assert.Null(scroll(2).spell);

        // Loading set 1 puts all three spells back into their saved scrolls.
        game.Run("click ChoosePanel/Sets/Load1");
        Assert.Equal(Spells.MagicMissile, scroll(0).spell.NameKey);
        Assert.Equal(Spells.ConjureManabeast, scroll(1).spell.NameKey);
        Assert.Equal(Spells.SpellFocus, scroll(2).spell.NameKey);

        game.Run("click ChoosePanel/Sets/Save4");
        Assert.Empty(panel.sets[3]);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job12_Shards() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.MagicMissile);
        choose(game, Spells.MagicMissile);
        var scrolls = GameManager.Instance.Scrolls;
        game.Run("wait 10");
        // Ten seconds fill the pool past 15%, and the filler image shows the same fraction to two
        // decimals.
        float fill = scrolls.GetPoolFillPercent();
        Assert.True(fill > 0.15f);
        Assert.Equal(fill, EngineLoop.Find("Scrolls/Pool/filler").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);

        float pool = scrolls.ManualClickShardsPool;
        // The click empties the pool into a single shard worth at least 1 plus what the pool held.
        game.Run("click Orb");
        Assert.True(scrolls.ManualClickShardsPool < 0.1f);
        var shards = GameManager.Instance.Orb.AnimatedShards;
        Assert.Single(shards.active_shards);
        float value = shards.active_shards[0].Value;
        Assert.True(value >= 1 + pool);

        var missile = spell(Spells.MagicMissile);
        // Full charges are counted at FullBuild each, so a shard that overflows into a new charge
        // is still included in the total.
        float before = missile.progress + missile.chargeCount * missile.FullBuild;
        var session = Statistic.ShardsSession.Value;
        // Collecting the shard adds at least its value to the missile's build and to the session's
        // shard count.
        game.Run("click Orb/Shards/start_point/shard(Clone)");
        Assert.Empty(shards.active_shards);
        Assert.True(missile.progress + missile.chargeCount * missile.FullBuild >= before + value);
        Assert.True(Statistic.ShardsSession.Value >= session + value);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job13_Buffs() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.CurrentHero.APSpeed.SetValue(0); // holds the Apprentice's time bonus still
        game.Run("wait 1");
        var buffs = GameManager.Instance.BuffManager;
        var profit = GameManager.Instance.Profit.Value;

        // Each call activates one of the inactive buffs; the id lies between BuffProfit and
        // BuffShard, and after the first call 4 remain inactive.
        int id = buffs.GainRandom(60, true);
        Assert.InRange(id, (int)ResourcesGame.BuffProfit, (int)ResourcesGame.BuffShard);
        Assert.Equal(4, buffs.GetAllNonActive().Count);
        // Four more calls activate all five buffs.
        for (int i = 0; i < 4; i++) buffs.GainRandom(60, true);
        Assert.Empty(buffs.GetAllNonActive());
        Assert.Equal(profit * 2, GameManager.Instance.Profit.Value);

        // Over this wait, with timeScale at 2, the profit buff loses 20 of its 60 seconds, leaving
        // the 39 to 41 checked below.
        Time.timeScale = 2;
        game.Run("wait 20");
        Time.timeScale = 1;
        game.Run("click Orb");
        var buff = buffs.buffs.Find(x => x.ID == (int)ResourcesGame.BuffProfit);
        Assert.InRange(buff.CurrentTime, 39, 41);

        // OffBuffs stops the buffs and removes their profit, and OnBuffs brings both back.
        buffs.OffBuffs();
        Assert.False(buff.Active);
        Assert.Equal(profit, GameManager.Instance.Profit.Value);
        buffs.OnBuffs();
        Assert.True(buff.Active);
        Assert.Equal(profit * 2, GameManager.Instance.Profit.Value);

        // Waiting 42 seconds runs past the roughly 40 left, so all 5 buffs end and profit returns
        // to the base reading.
        game.Run("wait 42", "click Orb");
        Assert.False(buff.Active);
        Assert.Equal(profit, GameManager.Instance.Profit.Value);
        Assert.Equal(5, buffs.GetAllNonActive().Count);
    });

    [Fact]
    public void ChargesCapAtMaxAndNonShardSpellsBuildByTime() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.MagicMissile, Spells.FuriousStrike, Spells.SpellFocus);
        choose(game, Spells.MagicMissile, Spells.FuriousStrike, Spells.SpellFocus);
        var missile = spell(Spells.MagicMissile);
        var strike = spell(Spells.FuriousStrike);

        // 1000 progress stops at 3 charges, with progress held at FullBuild.
        missile.AddProgressBuild(1000);
        Assert.Equal(3UL, missile.chargeCount);
        Assert.Equal(missile.FullBuild, missile.progress);

        float progress = strike.progress;
        // FillScrolls(5, false) must not move FuriousStrike, while one second of waiting adds
        // about 1 progress.
        GameManager.Instance.Scrolls.FillScrolls(5, false);
        Assert.Equal(progress, strike.progress);
        game.Run("wait 1");
        Assert.InRange(strike.progress - progress, 0.9f, 1.1f);

        // With one scroll left, the second scroll is hidden and emptied, and the first keeps its
        // missile.
        GameManager.Instance.Scrolls.ScrollCount.SetValue(1);
        Assert.False(scroll(1).gameObject.activeSelf);
        Assert.Null(scroll(1).spell);
        Assert.Equal(Spells.MagicMissile, scroll(0).spell.NameKey);
    });

    [Fact]
    public void ASpellSitsInOneScrollAndLeavesWithItsHero() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.MagicMissile, Spells.SpellFocus);
        choose(game, Spells.MagicMissile);
        // Putting the missile into scroll 2 takes it out of scroll 1.
        game.Run("rclick Scrolls/Scroll2", "click ChoosePanel/MagicMissile");
        Assert.Null(scroll(0).spell);
        Assert.Equal(Spells.MagicMissile, scroll(1).spell.NameKey);

        var missile = spell(Spells.MagicMissile);
        // 30 progress gives one charge; replacing the missile in its scroll with SpellFocus keeps
        // that charge, but Clear later sets both charges and progress to 0.
        missile.AddProgressBuild(30);
        game.Run("click ChoosePanel/SpellFocus");
        Assert.Equal(1UL, missile.chargeCount);
        game.Run("click ChoosePanel/MagicMissile", "click ChoosePanel/Clear");
        Assert.Equal(0UL, missile.chargeCount);
        Assert.Equal(0, missile.progress);

        game.Run("click ChoosePanel/SpellFocus");
        hero(Spells.MagicMissile);
        // The hero's new list lacks SpellFocus, so scroll 2 is emptied and its choose button
        // hidden.
        Assert.Null(scroll(1).spell);
        Assert.False(EngineLoop.Find("ChoosePanel/SpellFocus").activeSelf);
        Assert.True(EngineLoop.Find("ChoosePanel/MagicMissile").activeSelf);
    });

    [Fact]
    public void RunningSpellsWorkAndStop() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.ConjureManabeast, Spells.Eclipse);
        game.Run("rclick Scrolls/Scroll2", "click ChoosePanel/ConjureManabeast", "rclick Scrolls/Scroll3", "click ChoosePanel/Eclipse");
        int autoclicks = 0;
        GameManager.Instance.Orb.OnAutoClick += () => autoclicks++;
        var ended = new List<Spells>();
        GameManager.Instance.Scrolls.OnCastEnd += s => ended.Add(s.NameKey);

        spell(Spells.ConjureManabeast).AddProgressBuild(40);
        var mana = GameManager.Instance.Mana.Value;
        // ConjureManabeast autoclicks about once a second, so 10 seconds give 9 to 11 clicks and
        // at least 9 autoclick profits of mana.
        game.Run("click Scrolls/Scroll2", "wait 10");
        Assert.InRange(autoclicks, 9, 11);
        Assert.True(GameManager.Instance.Mana.Value >= mana + 9 * GameManager.Instance.Orb.autoclick_profit.Value);
        // By 31 seconds the spell has ended exactly once, and no autoclicks follow afterwards.
        game.Run("wait 21");
        Assert.Equal(new[] { Spells.ConjureManabeast }, ended);
        int clicks = autoclicks;
        game.Run("wait 2");
        Assert.Equal(clicks, autoclicks);

        // Without shadow energy the shadow spell stops itself at once.
        spell(Spells.Eclipse).AddProgressBuild(60);
        game.Run("click Scrolls/Scroll3", "wait 1.2");
        Assert.False(scroll(2).active);
        // The second entry in ended is the Eclipse end event.
        Assert.Equal(Spells.Eclipse, ended[1]);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void VoidSpellsGiveAndTradeVoidMana() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        hero(Spells.VoidLure, Spells.VoidSyphon);
        choose(game, Spells.VoidLure, Spells.VoidSyphon);
        var voidMana = GameManager.Instance.VoidMana;

        // 20 progress casts VoidLure, which gives at least 19 void mana.
        spell(Spells.VoidLure).AddProgressBuild(20);
        game.Run("click Scrolls/Scroll1");
        Assert.True(voidMana.Value >= 19);

        // Above V^0.5 void mana turns into reap^0.5 * (1 + efficiency^0.8) shards a second.
        voidMana.SetValue(10000);
        GameManager.Instance.Scrolls.IncantationEfficiency.SetValue(4);
        spell(Spells.VoidSyphon).AddProgressBuild(60);
        game.Run("click Scrolls/Scroll2");
        // Worked: 10000 void mana leaves sqrt(10000) = 100 and reaps 9900.
        Assert.InRange(voidMana.Value.ToDouble(), 99, 101);
        var shards = Statistic.ShardsSession.Value;
        game.Run("wait 1.5");
        // sqrt(9900) is about 99.5 and 4^0.8 about 3.03, so the expected gain is about 99.5 *
        // 4.03, or roughly 401 shards, with 10 of slack allowed.
        double expected = System.Math.Sqrt(9900) * (1 + System.Math.Pow(4, 0.8));
        Assert.InRange((Statistic.ShardsSession.Value - shards).ToDouble(), expected, expected + 10);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void TheAlchemistsSecretRecipeFollowsTheCasts() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.CurrentHero.SetHero(HeroesNames.Alchemist);
        hero(Spells.MagicMissile, Spells.ConjureManabeast, Spells.SpellFocus);
        choose(game, Spells.MagicMissile, Spells.ConjureManabeast, Spells.SpellFocus);
        // Seeding with UserID and drawing Range(0, 3) gives the scroll index, 0 to 2, at which the
        // test expects the recipe to start.
        Random.InitState(GameManager.Instance.UserID);
        int first = Random.Range(0, 3);
        var shown = EngineLoop.Find("Orb/Alchemist/SecretRecipe/ve");
        Assert.False(shown.activeSelf);

        // Worked: if first is 2, Scroll1 (index 0) is cast first and must not show the recipe;
        // casting Scroll3 then does show it.
        spell(scroll((first + 1) % 3).spell.NameKey).AddProgressBuild(60);
        game.Run("click Scrolls/Scroll" + ((first + 1) % 3 + 1));
        Assert.False(shown.activeSelf);
        spell(scroll(first).spell.NameKey).AddProgressBuild(60);
        game.Run("click Scrolls/Scroll" + (first + 1));
        Assert.True(shown.activeSelf);
        game.Run("wait 1.1");
        // The recipe effect is hidden again after 1.1 seconds.
        Assert.False(shown.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    // A save the game made, edited: the class given unlocked and played, a hundred mana gems, the
    // spell in the first scroll with a charge, and what more the edit sets; the next start loads it.
    static void save(HeroesNames hero, Spells key, System.Action<SaveData> edit = null) => GameRun.Save(save =>
    {
        save.Classes.Add(hero);
        save.Hero = hero;
        save.Buildings[0] = 100;
        save.Scrolls[0] = key;
        // One stored charge lets the first click on the scroll cast straight away.
        save.Spells[key].charges = 1;
        if (edit != null) edit(save);
    });

    [Fact]
    public void SmiteGivesHallowedClicksMana()
    {
        Fresh.Run(() => save(HeroesNames.Exorcist, Spells.Smite));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1");
            var mana = GameManager.Instance.Mana.Value;
            game.Run("click Scrolls/Scroll1");
            // One Smite cast gives 2 hallowed clicks, each worth at least the click profit times
            // Exorcist.MegaProfit.
            Assert.Equal(2UL, Statistic.HCTotal.ValueInt);
            Assert.True(GameManager.Instance.Mana.Value - mana >= 2 * GameManager.Instance.Orb.click_profit.Value * GameContext.GetResource("Exorcist.MegaProfit").Value);
        });
    }

    [Fact]
    public void HallowedWritingsRaisesMaxHallowedClicksWhileItLasts()
    {
        Fresh.Run(() => save(HeroesNames.Heretic, Spells.HallowedWritings, s => s.VoidMana = new BigNumber("1e6")));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1");
            // The bonus is the exponent of the 1e6 void mana; while the spell runs, the
            // hallowed-click cap is 10 plus that exponent.
            int bonus = GameManager.Instance.VoidMana.Value.Exponent;
            Assert.True(bonus >= 5);
            string shown = game.Run("click Scrolls/Scroll1", "show Hero");
            Assert.Contains("mega_clicks(Clone)/labelPanel/label: 0/" + (10 + bonus), shown);
            shown = game.Run("wait 61", "show Hero");
            // After 61 seconds the cap is back at 10, and one hallowed click has built up.
            Assert.Contains("mega_clicks(Clone)/labelPanel/label: 1/10", shown);
        });
    }

    [Fact]
    public void FlashFireGrantsOfflineProduction()
    {
        Fresh.Run(() => save(HeroesNames.Umbramancer, Spells.FlashFire, s => s.Attributes[3] = 10));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1");
            GameManager gm = GameManager.Instance;
            var mana = gm.Mana.Value;
            game.Run("click Scrolls/Scroll1");
            var expected = gm.PPS.Value * 20 * 2 * gm.OfflineProduction.Value;
            // The gain is compared with 20 seconds of PPS, doubled and scaled by
            // OfflineProduction, with up to one more second of PPS allowed.
            Assert.InRange((gm.Mana.Value - mana).ToDouble(), expected.ToDouble(), expected.ToDouble() + gm.PPS.Value.ToDouble());
        });
    }

    [Fact]
    public void VoidPrisonCollectsVoidEntities()
    {
        Fresh.Run(() => save(HeroesNames.Voidmancer, Spells.VoidPrison));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1", "click Scrolls/Scroll1");
            // The cast collects 2 void entities at once, and 2 more are collected within the next
            // 10.1 seconds.
            Assert.Equal(2UL, Statistic.ClickableCollect.ValueInt);
            Assert.True(GameManager.Instance.VoidMana.Value > 0);
            game.Run("wait 10.1");
            Assert.Equal(4UL, Statistic.ClickableCollect.ValueInt);
        });
    }

    [Fact]
    public void TemporalDistortionSpendsCompressedTime()
    {
        Fresh.Run(() => save(HeroesNames.Chronomancer, Spells.TemporalDistortion, s => s.SubResource = 1000));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            game.Run("wait 1");
            GameManager gm = GameManager.Instance;
            var mana = gm.Mana.Value;
            game.Run("wait 1");
            // The mana earned in this second is the baseline that the sped-up second is compared
            // with.
            var before = gm.Mana.Value - mana;
            float spent = gm.CurrentHero.ClassBonusStacks.Value.ToFloat();
            Assert.True(spent >= 5);
            game.Run("click Scrolls/Scroll1");
            // Worked: if spent is 6, timeScale must lie between 7 and 7.1; the upper bound is
            // capped at 10.
            Assert.InRange(Time.timeScale, 1 + spent, Mathf.Min(1.1f + spent, 10));
            // The cast spends all the stored stacks.
            Assert.InRange(gm.CurrentHero.ClassBonusStacks.Value.ToDouble(), 0, 0.01);
            mana = gm.Mana.Value;
            game.Run("wait 1");
            // A sped-up second must earn more than four times the baseline second.
            Assert.True(gm.Mana.Value - mana > before * 4);
            game.Run("wait 70");
            // After 70 more seconds the distortion has ended and timeScale is back at 1.
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }
}
