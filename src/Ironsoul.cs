/*
 * Runs a hero with a passive bonus and three stances, all scaled by class bonus stacks that each
 * Incantation cast adds. ApplyEffects creates or reshows the IronStance control, hands it the
 * Apply method and starts in Meditation. Apply always removes the current stance's effect before
 * adding the new one, so only one stance works at a time. Defence shortens incantation duration,
 * Attack multiplies evocation efficiency, and Meditation charges scroll spells on every game tick.
 * IronsoulQS speaks when the stance changes, choosing quotes by the active stance.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using UnityEngine;

// Class for Ironsoul hero
public class Ironsoul : Hero
{
    // Stances
    public enum Effect
    {
        /// <summary>
        /// Apply and Remove act only on the first three values. None matches no branch, so applying
        /// it just removes the current stance.
        /// </summary>
        Meditation, // passive
        Deffence,
        Attack
        , None
    };
    
	/// <summary>
	/// Scrolls.IncantationDuration, with mult set to 1 / bonus_deffence.
	/// </summary>
	private SimpleEffect effectDeffence;
	/// <summary>
	/// Scrolls.EvocationEfficiency, with mult set to bonus_attack.
	/// </summary>
	private SimpleEffect effectAttack;
	/// <summary>
	/// Scrolls.IncantationEfficiency, applied whatever the stance is.
	/// </summary>
	private SimpleEffect effectPassive;
    /// <summary>
    /// Share of a spell's FullBuild added per unit of tick in Meditation. It keeps its last value,
    /// or 0, until update_meditation runs.
    /// </summary>
    private float bonus_meditation;
    private BigNumber bonus_deffence;
    private BigNumber bonus_attack;
    private BigNumber bonus_passive;

    public IronStance stances;
    public Action OnApply;
    /// <summary>
    /// Invoked after every stance change; IronsoulQS hooks its stance quote to it.
    /// </summary>
    public Action OnStance;
    /// <summary>
    /// Before any stance is applied this is Meditation, the enum's first value. The first
    /// Remove(active) then only unsubscribes a GameTick handler that was never added.
    /// </summary>
    public Effect active { get; private set; }

	public Ironsoul()
	{
	}

	public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Ironsoul;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Apprentice);
        LevelReq = 80;
        Feature = "Can utilize three different modes, which augment his ability to charge spells, stack buffs or use profiting spells.";
        Description = "Ironsouls are an elite force from the Faraway lands. Each of them have walked a long and difficult path of studying arcane arts, until a certain event drastically changed their life. Those coming to study the ways of Ironsouls use all of their power to augment their body, abolishing their ability to cast spells the usual way. Instead, they become capable of astonishing feats of strength and agility, while honing their mind and will provides a new source of power to further augment themselves. When in battle, they abandon their calm, meditative state for an unrelenting rage, destroying anything in their path though sheer physical prowess.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.Souls", "1e200", "Earn mysteries ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.BatsExile", "10", "Catch bats ", true));
        Conditions2Unlock.Add(new ConditionUnlockSpellUse(Spells.RitualOfPower, "2000", "Use Ritual of Power ", true));
        Conditions2Unlock.Add(new ConditionUnlockSpellUse(Spells.SyntheticEntity, "20", "Use Synthetic Entity ", true));

        SpellList = new List<Spells>();
        // Conjuration
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.VoidLure);
        // Incantation
        SpellList.Add(Spells.Empower);
        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.ConjureManabeast);
        // Evocation
        SpellList.Add(Spells.FuriousStrike);
        SpellList.Add(Spells.TemperTheSteel);
        SpellList.Add(Spells.IronBlood);
        SpellList.Add(Spells.EnhancedStrength);
        SpellList.Add(Spells.ForceOfWill);

        effectDeffence = new SimpleEffect(GameManager.Instance.Scrolls.IncantationDuration);
        effectAttack = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);
        effectPassive = new SimpleEffect(GameManager.Instance.Scrolls.IncantationEfficiency);
    }

    /// <summary>
    /// Bonuses are computed before anything is applied. Session time changes refresh them, and
    /// incantation casts add stacks.
    /// </summary>
    public override void ApplyEffects()
    {
        UpdateActive();
        Statistic.TimeSession.OnChange += UpdateActive;
        GameManager.Instance.Scrolls.OnCast += Stacks;

        if (quotes == null)
        {
            quotes = new IronsoulQS();
        }
        quotes.Apply();

        GameManager.Instance.BuildCreator.SetBuilding(3, "Monument");

        if (stances == null)
        {
            // Created once as a child of the hero's transform from the "iron_stance" resource.
            // Later activations reuse it.
            stances = UnityEngine.Object.Instantiate<IronStance>(Resources.Load<IronStance>("iron_stance"), GameManager.Instance.CurrentHero.transform);
            stances.transform.localScale = Vector3.one;
            stances.Init();
        }
        else
            stances.gameObject.SetActive(true);

        // The stance control calls back into Apply whenever the player picks a stance.
        stances.Apply = Apply;
        stances.Meditation();

        effectPassive.Apply();
    }

    /// <summary>
    /// Swaps stances by removing the effect or tick handler of the old one, adding the new one,
    /// recording it in active and firing OnStance.
    /// </summary>
    public void Apply(Effect effect)
    {
        Remove(active);
        if (effect == Effect.Deffence)
        {
            effectDeffence.Apply();
        }
        else
        if (effect == Effect.Attack)
        {
            effectAttack.Apply();
        }
        else
        if (effect == Effect.Meditation)
        {
            GameManager.Instance.GameTick += update_meditation;
        }
        active = effect;
        if (OnStance != null)
            OnStance();
    }

    public void Remove(Effect effect)
    {
        if (effect == Effect.Deffence)
        {
            effectDeffence.Delete();
        }
        else
        if (effect == Effect.Attack)
        {
            effectAttack.Delete();
        }
        else
        if (effect == Effect.Meditation)
        {
            GameManager.Instance.GameTick -= update_meditation;
        }
    }


    private void UpdateActive()
    {
        update_effect_def();
        update_effect_atc();
        update_passive();
    }

    /// <summary>
    /// Only Incantation casts add a stack; these stacks drive every bonus in this class.
    /// </summary>
    public void Stacks(Spell s)
    {
        if (s.Type == SpellTypeGroup.Incantation) 
            GameManager.Instance.CurrentHero.ClassBonusStacks.Change(new BigNumber(1));
    }

    /// <summary>
    /// bonus_meditation = 0.001 + 0.01 × (1 + log10(1 + stacks × APSpeed × GetBonusMult()) / 2).
    /// With zero stacks it is 0.011, so each eligible scroll gets 1.1% of FullBuild per unit of
    /// tick.
    /// </summary>
    private void update_meditation(float tick)
    {
        bonus_meditation = 0.001f + 0.01f * (1f + (float)(1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * GetBonusMult()).Log10() / 2f);
        List<Scroll> scrolls = GameManager.Instance.Scrolls.Scrolls;
        float per_scroll;
        Spell s;
        for(int i = 0; i < scrolls.Count; i++)
        {
            s = scrolls[i].spell;
            // Skips empty scrolls and spells built from shards.
            if (s != null && !s.ShardsBuilding)
            {
                per_scroll = bonus_meditation * scrolls[i].spell.FullBuild * tick;
                // These three spells are charged through fill_scroll with diminish 1.
                // FuriousStrike's share is first divided by 1 + chargeCount and then uses diminish
                // 5. All other spells get plain progress.
                if (s.NameKey == Spells.SyntheticEntity || s.NameKey == Spells.TemperTheSteel || s.NameKey == Spells.ForceOfWill)
                {
                    fill_scroll(scrolls[i], s, per_scroll, 1f);
                }
                else
                if (s.NameKey == Spells.FuriousStrike)
                {
                    per_scroll = per_scroll / (1f + s.chargeCount);
                    fill_scroll(scrolls[i], s, per_scroll, 5f);
                }
                else
                    scrolls[i].AddProgressBuild(per_scroll);
            }
        }
    }
    // replaces AddProgressBuild in the same way as if diminished AddProgressBuild function is called repeatedly as many times as possible
    private void fill_scroll(Scroll scroll, Spell s, float amount, float diminish = 0)
    {
        // Each whole charge costs FullBuild × (1 + chargeCount × diminish), re-read after every
        // charge. Example with FullBuild 10, chargeCount 1, diminish 1 and amount 25: the cost is
        // 20, so 10 is added and 5 remains. If chargeCount stays 1, the loop ends and 5 / 2 = 2.5
        // is added.
        if (amount > 1)
        {
            float progress = s.FullBuild * (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);
            while (amount > progress)
            {
                scroll.AddProgressBuild(s.FullBuild);
                amount -= progress;
                progress = s.FullBuild * (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);
            }
        }
        amount = amount / (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);
        scroll.AddProgressBuild(amount);
    }

    /// <summary>
    /// bonus_deffence = 1 + log10(1 + stacks × APSpeed × GetBonusMult()). The duration mult is its
    /// inverse: a product of 99 gives 3, so durations shrink to a third.
    /// </summary>
    private void update_effect_def()
    {
        bonus_deffence = 1 + (1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * GetBonusMult()).Log10();
        effectDeffence.mult = 1 / bonus_deffence;
        effectDeffence.Update();
    }

    private void update_effect_atc()
    {
        // Grows linearly: a stacks × APSpeed × GetBonusMult() product of 4 makes evocations 5
        // times as efficient.
        bonus_attack = 1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * GetBonusMult();
        effectAttack.mult = bonus_attack;
        effectAttack.Update();
    }

    private void update_passive()
    {
        // Leaves out GetBonusMult and scales with Level. For example, 10 stacks, APSpeed 1 and
        // level 20 give 1 + 0.005 × 200 = 2.
        bonus_passive = 1 + 0.005f * GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * Level.Value;
        effectPassive.mult = bonus_passive;
        effectPassive.Update();
    }

    /// <summary>
    /// Removes the passive effect and whichever stance is active, restores building slot 3 and
    /// hides the stance control so ApplyEffects can show it again.
    /// </summary>
    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= UpdateActive;
        GameManager.Instance.Scrolls.OnCast -= Stacks;
        effectPassive.Delete();
        Remove(active);
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(3, "Spell Fountain");

        stances.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stances other than the active one are wrapped in a grey color tag.
    /// </summary>
    public override string Tips_text()
    {
        var sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Has 3 stances. Power of stances depends on amount of incantation spell casts (");
        sb.Append(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString("F2"));
		sb.AppendLine(").");
        sb.Append("Increase incantation spells efficiency by ");
        sb.Append(GetBonusMult(bonus_passive));
        sb.AppendLine(", doesn't depend on ability power.");
        sb.AppendLine();

        if (active != Effect.Meditation)
        {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("<b>Meditation</b>: Charge non-shards spells over time (");
        // bonus_meditation is a fraction, so it is multiplied by 100 to display a percentage.
        sb.Append(GetBonusAdditive(new BigNumber((double)(bonus_meditation * 100))));
        sb.AppendLine("% per sec).");
        if (active != Effect.Meditation)
        {
            sb.Append("</color>");
        }

        if (active != Effect.Deffence)
        {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("<b>Defence</b>: Reduce incantation spells duration by ");
        sb.Append(GetBonusMult(bonus_deffence));
        sb.AppendLine(".");
        if (active != Effect.Deffence)
        {
            sb.Append("</color>");
        }

        if (active != Effect.Attack)
        {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("<b>Berserk</b>: Increase evocation spells efficiency by ");
        sb.Append(GetBonusMult(bonus_attack));
        sb.AppendLine(".");
        if (active != Effect.Attack)
        {
            sb.Append("</color>");
        }

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }
}

public class IronsoulQS : QuotesSystem
{
    private Ironsoul ironsoul;

    public IronsoulQS()
    {
        HeroQuotes heroQuotes = new HeroQuotes();
        heroQuotes.Add("A new life awaits me.");
        heroQuotes.Add("Today I start a new, True Path.");
        Add(QuoteTrigger.Choose, heroQuotes);

        heroQuotes = new HeroQuotes();
        heroQuotes.Add("Perfection.");
        heroQuotes.Add("Everything in balance.");
        heroQuotes.Add("I'm more focused now.");
        Add(QuoteTrigger.LevelUp, heroQuotes);

        heroQuotes = new HeroQuotes();
        heroQuotes.Add("TIME TO UNLEASH MY FURY!");
        heroQuotes.Add("I SEE ONLY BLOOD.");
        heroQuotes.Add("MY BLADE SHALL SING.");
        Add(QuoteTrigger.CastSumm, heroQuotes);

        heroQuotes = new HeroQuotes();
        heroQuotes.Add("Nothing shall get past!");
        heroQuotes.Add("Absolute defense!");
        heroQuotes.Add("Parry every their strike.");
        Add(QuoteTrigger.CastEvo, heroQuotes);

        heroQuotes = new HeroQuotes();
        heroQuotes.Add("Serenity.");
        heroQuotes.Add("Focus.");
        heroQuotes.Add("Calm the mind.");
        Add(QuoteTrigger.CastInca, heroQuotes);
    }

	public override void Apply()
	{
        // Expects the current hero to be an Ironsoul, since OnStance is then subscribed on it.
        ironsoul = GameManager.Instance.CurrentHero.Hero as Ironsoul;
        
        ShowRandom(QuoteTrigger.Choose);
        
        ironsoul.OnStance += onSpecial;
	}

	public override void Disable()
	{
        ironsoul.OnStance -= onSpecial;
	}

    public override void onCast(Spell sp)
    {
        GetRandom(QuoteTrigger.Cast, 0.1f); 
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp, 1f); 
    }

    /// <summary>
    /// Maps the active stance to a quote set: Meditation uses CastInca, Defence uses CastEvo and
    /// Attack uses CastSumm, each passing 1 to GetRandom.
    /// </summary>
    public override void onSpecial()
    {
        if (ironsoul.active == Ironsoul.Effect.Meditation)
        {
            GetRandom(QuoteTrigger.CastInca, 1f);
        }
        else 
        if (ironsoul.active == Ironsoul.Effect.Deffence)
        {
            GetRandom(QuoteTrigger.CastEvo, 1f); 
        }
        else 
        if (ironsoul.active == Ironsoul.Effect.Attack)
        {
            GetRandom(QuoteTrigger.CastSumm, 1f); 
        }
    }

}
