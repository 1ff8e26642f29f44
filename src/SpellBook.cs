/*
 * The spell book (GameManager.SpellBook): every spell, the ones the current hero can use, their
 * choose entries and the spell sets. Init builds the spells from the data, then each spell's
 * effects by its key (a spell without effects of its own gets its group's plain one: an evocation
 * gives mana, a summoning clicks the orb while it runs, an incantation multiplies production while
 * it runs), each with its group's efficiency.
 */
using System.Collections.Generic;
using Scrolls;
using UnityEngine;
using UnityEngine.UI;

public class SpellBook
{
    /// <summary>
    /// SpellList holds one Spell per SpellFormat record, in data order. GetSpell and ChangeSpellSet
    /// search it.
    /// </summary>
    public List<Spell> SpellList;
    /// <summary>
    /// AvailableSpells is empty after Init and is filled only by ChangeSpellSet. RecheckSpells
    /// reads it to decide which scrolls keep their spell and which choose entries show.
    /// </summary>
    public List<Spell> AvailableSpells;
    public List<SpellChoose> SpellChooses;
    public SetsPanel SetsPanel;

    /// <summary>
    /// Init reads GameManager.Instance.Scrolls for its Efficiency Variables and ChoosePanel, so the
    /// scroll panel must already exist. Calling Init again builds fresh Spell objects and a second
    /// set of choose entries.
    /// </summary>
    public void Init()
    {
        ScrollPanel scrolls = GameManager.Instance.Scrolls;
        SpellList = GlobalData.SpellFormats.ConvertAll(f => new Spell(f));
        AvailableSpells = new List<Spell>();
        SpellChooses = new List<SpellChoose>();
        foreach (Spell s in SpellList)
        {
            // This replaces the empty list the Spell constructor made, so each spell gets its own
            // effect objects.
            s.effects = effects(s);
            // Evocation effects get EvocationEfficiency, summoning effects get
            // SummoningEfficiency, and any other group gets IncantationEfficiency.
            foreach (IEffect e in s.effects) e.SetEfficiency(scrolls.Efficiency(s.Type));

            // Each choose entry is a new GameObject named after the spell key and parented under
            // the choose panel. Its Button click calls the entry's Choose.
            SpellChoose choose = new GameObject(s.NameKey.ToString()).AddComponent<SpellChoose>();
            choose.transform.SetParent(scrolls.ChoosePanel.transform);
            choose.Spell = s;
            choose.SpellName = s.NameKey;
            choose.Label.text = s.Name;
            // Resources.Load gives null when no sprite exists at "Spells/" plus the key, and then
            // the icon has no sprite.
            choose.Icon.sprite = Resources.Load<Sprite>("Spells/" + s.NameKey);
            choose.gameObject.AddComponent<Button>().onClick.AddListener(choose.Choose);
            SpellChooses.Add(choose);
        }
        // Sets are initialised and then loaded, in that order, only after every spell and choose
        // entry exists.
        SetsPanel.Init();
        SetsPanel.LoadSets();
    }

    /// <summary>
    /// Keys that share a case get equal but separate effect lists. A key with no case falls through
    /// to its group's plain effect below; for example, a summoning without a case gets one
    /// EffectAutoClick(1, 1, 0, 0).
    /// </summary>
    private List<IEffect> effects(Spell s)
    {
        GameManager gm = GameManager.Instance;
        switch (s.NameKey)
        {
            case Spells.FireBall: return new List<IEffect> { new EffectAddProduction(20), new EffectAutoClick(2, 1, 0, 0) };
            case Spells.SummonInfernalThrasher:
            case Spells.SummonHornedIncinerator: return new List<IEffect> { new EffectAutoClick(2, 1, 0, 0) };
            case Spells.Hellstorm: return new List<IEffect> { new EffectAddProductionPeriodic(2, 1) };
            case Spells.KelphiorsBlackBeam:
            case Spells.Debilitate: return new List<IEffect> { new EffectAddProduction(30) };
            case Spells.Wormhole:
            case Spells.CraftedWormhole: return new List<IEffect> { new WarpEffect(600) };
            case Spells.TemperTheSteel: return new List<IEffect> { new EffectTemperTheSteelPeriodic(1, 0, 0.001f, 0, s.Use, 1), new EffectTemperTheSteelPersistent() };
            case Spells.JAMissileStorm: return new List<IEffect> { new EffectJMS(1, 0.5f, 0, 1) };
            case Spells.StabilizeTheFlow: return new List<IEffect> { new EffectStabilizeTheFlow(new SimpleEffect(gm.Profit, 0, 0.5f)) };
            case Spells.TimeHelix: return new List<IEffect> { new EffectTimeHelix(new SimpleEffect(gm.Profit, 0, 1)) };
            case Spells.Transmute: return new List<IEffect> { new EffectTransmutation(1, null, 1) };
            case Spells.SyntheticEntity: return new List<IEffect> { new SEEffect() };
            case Spells.FuriousStrike:
            case Spells.AbyssalStrike: return new List<IEffect> { new MultiChargesEffect(20, s.NameKey, 0.5f) };
            case Spells.VoidLure:
            case Spells.Voidbolt:
            case Spells.BurningVoid: return new List<IEffect> { new EffectAddVoidMana(10) };
            case Spells.VoidAutomaton:
            case Spells.VoidElemental: return new List<IEffect> { new EffectAddVoidMana(1, 1) };
            case Spells.VoidRadiance: return new List<IEffect> { new EffectAddVoidMana(1, 1), new EffectRadianceQuality() };
            case Spells.VoidSyphon: return new List<IEffect> { new TradeVoidToShardsEffect(0.5f, 0.5f, null) };
            case Spells.VoidDecompression: return new List<IEffect> { new EffectAddVoidManaW(10, 1, 0.5f, s.Use) };
            case Spells.CondensingShadows:
            case Spells.SeetheInShadows: return new List<IEffect> { new EffectAddShadows(10, 0, 0) };
            case Spells.Eclipse:
            case Spells.DayIntoNight:
            case Spells.ShadowsOfTheVoid:
            case Spells.UmbralRage: return new List<IEffect> { new SimpleEffect(gm.Profit, 0, 1), new DrainShadows(s.NameKey, 1, 0) };
            case Spells.Smite: return new List<IEffect> { new EffectUseMega(1) };
            case Spells.HallowedWritings: return new List<IEffect> { new EffectOrnaments() };
            case Spells.FlashFire: return new List<IEffect> { new EffectAddOfflineProduction(20) };
            case Spells.VoidPrison: return new List<IEffect> { new EffectAddCollectItem(1, 0.1f) };
            // The function adds the hero's ClassBonusStacks, as a float, to Time.timeScale and
            // then zeroes the stacks. A second cast therefore adds only the stacks gained since
            // the first.
            case Spells.TemporalDistortion: return new List<IEffect> { new EffectFunction(() => { Time.timeScale += gm.CurrentHero.ClassBonusStacks.Value.ToFloat(); gm.CurrentHero.ClassBonusStacks.SetValue(0); }) };
        }
        if (s.Type == SpellTypeGroup.Evocation) return new List<IEffect> { new EffectAddProduction(20) };
        if (s.Type == SpellTypeGroup.Summoning) return new List<IEffect> { new EffectAutoClick(1, 1, 0, 0) };
        // Any group other than evocation or summoning reaches this default.
        return new List<IEffect> { new SimpleEffect(gm.Profit, 0, 1) };
    }

    public Spell GetSpell(Spells key)
    {
        // Find gives null when no spell has the key.
        return SpellList.Find(x => x.NameKey == key);
    }

    /// <summary>Takes the current hero's spell list as the spells on offer.</summary>
    public void ChangeSpellSet()
    {
        List<Spells> keys = GameManager.Instance.CurrentHero.Hero.SpellList;
        // AvailableSpells keeps SpellList's order, not the order of the hero's list. Hero keys
        // with no matching spell are skipped.
        AvailableSpells = SpellList.FindAll(x => keys.Contains(x.NameKey));
        // The recheck clears any scroll whose spell is no longer on offer, with its progress and
        // charges lost, and hides that spell's choose entry.
        GameManager.Instance.Scrolls.RecheckSpells();
    }

    /// <summary>Void mana a second that Void Radiance gives.</summary>
    public BigNumber getRadianceProfit()
    {
        // The cast relies on effects putting an EffectAddVoidMana first for Void Radiance. The
        // rate is its Count times its Frequency times its efficiency.
        EffectAddVoidMana e = GetSpell(Spells.VoidRadiance).effects[0] as EffectAddVoidMana;
        return e.Count * e.Frequency * e.GetEfficiency();
    }
}
