/*
 * Runs the Alchemist hero class. Init sets its unlock rules and spell list, builds three elixir
 * effects and looks up two buildings. ApplyEffects computes the three bonuses, subscribes to the
 * stats that feed them and starts the quotes. Apply and Remove switch which single elixir is
 * active, tracked in active, and Apply raises OnApply afterwards. DisableAll undoes the
 * subscriptions and the active elixir, and Tips_text and Description_text build the rich-text
 * panels from the current bonuses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Alchemist : Hero
{
    
    /// <summary>
    /// There is one effect per elixir. They are built in Init on the scroll evocation efficiency,
    /// the scroll summoning efficiency and the current pet's ability power. Apply keeps at most one
    /// of them applied at a time.
    /// </summary>
    public SimpleEffect effectEvo;
    public SimpleEffect effectSummon;
    public SimpleEffect effectPet;
    /// <summary>
    /// These hold the last multipliers computed by the update_effect_* methods. They stay current
    /// even while their effect is not applied, so Tips_text can show the value of every elixir.
    /// </summary>
    public BigNumber bonus_evo;
    public BigNumber bonus_summon;
    public BigNumber bonus_pet;

    /// <summary>
    /// These are the buildings of tier 5 and tier 1, looked up once in Init. The tier 5 level feeds
    /// the evocation bonus, and the tier 1 level feeds the hero's class bonus stacks.
    /// </summary>
    private Building desks;
    private Building mana_gems;

    /// <summary>
    /// Raised at the end of every Apply call, after active has been updated. AlchemistQS hooks it
    /// to play a special quote.
    /// </summary>
    public System.Action OnApply;

    public enum Effect
    {
        None,
        Evocation,
        Summoning,
        Pet,
        Shadow
    }
    /// <summary>
    /// Holds the elixir currently applied, or None. Apply can also record Shadow here, but Shadow
    /// has no effect object behind it.
    /// </summary>
    public Alchemist.Effect active { get; protected set; }

    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Alchemist;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Apprentice);
        LevelReq = 75;
        Feature = "Utilizes various bonuses through the alchemy Cauldron recipes, which are completed by casting correct sequence of specific spells.";
        Description = "The Alchemist is a true man of science originating in distant lands, who works with dedication" +
            " and fervor rivaling those of the Realm's Prodigies. Many of them do not possess much magical prowess, " +
            "but more than compensate for this by utilizing a wide arsenal of potions, draughts and mixtures and performing "+
            "feats of transmutation on basically anything they encounter.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.SpellCast", "1e4", "Reach cast spell "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Items.Gathered", "3000", "Craft resources collected "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.5.Level", "3500", "Reach amount of Alchemy Desks "));
        Conditions2Unlock.Add(new ConditionUnlockVariable(Statistic.MaxVoidManaSession, "2e10", "Reach max Void Mana "));

        SpellList = new List<Spells>();
        SpellList.Add(Spells.GemResonance);
        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);
        SpellList.Add(Spells.VoidLure);
        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.Transmute);
        SpellList.Add(Spells.DraughtOfMidas);
        SpellList.Add(Spells.VoidDecompression);
        SpellList.Add(Spells.Crystallization);
        SpellList.Add(Spells.CondensedEnergy);
        SpellList.Add(Spells.Denaturation);
        SpellList.Add(Spells.ArtificialMuse);
        SpellList.Add(Spells.Automatise);
        SpellList.Add(Spells.AnimaSynteta);

        effectEvo = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);

        effectSummon = new SimpleEffect(GameManager.Instance.Scrolls.SummoningEfficiency);

        // The pet effect targets the pet that is current when Init runs.
        effectPet = new SimpleEffect(GameManager.Instance.CurrentPet.AbilityPower);

        // Both lookups expect a building of that tier to exist when Init runs, since .building is
        // read from the result directly.
        desks = GameManager.Instance.Buildings.Find((BuildingVisual x) => { return x.building.Tier == 5; } ).building;

        mana_gems = GameManager.Instance.Buildings.Find((BuildingVisual x) => { return x.building.Tier == 1; }).building;
    }

    public override void ApplyEffects()
    {
        // Computes all three bonuses up front so their values are current before any event fires.
        // No elixir is applied here; that waits for Apply.
        update_effect_evo();
        update_effect_summon();
        update_effect_pet();

        // Every subscription here has a matching removal in DisableAll. Adding one without the
        // other leaves a handler that keeps firing after the class is dropped.
        Level.OnChange                                      += update_effect_evo;
        Level.OnChange                                      += update_effect_summon;
        Level.OnChange                                      += update_effect_pet;
        desks.Level.OnChange                                += update_effect_evo;
        Statistic.MaxVoidManaSession.OnChange               += update_effect_summon;
        Statistic.PetMaxLevel.OnChange                      += update_effect_pet;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  += update_effect_evo;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  += update_effect_summon;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  += update_effect_pet;
        mana_gems.Level.OnChange                            += update_mana_gems;
        
        // The quotes system is created once and reused on later activations.
        if (quotes == null)
        {
			quotes = new AlchemistQS();
		}
		quotes.Apply();
        // Relabels building slot 5 while this class is active; DisableAll puts the old label back.
        GameManager.Instance.BuildCreator.SetBuilding(5, "Laboratory");
    }

    /// <summary>
    /// Deletes the previous elixir before applying the new one, so two bonuses never stack. Passing
    /// None or Shadow only clears the old effect and records the value. Example: with Pet active,
    /// Apply(Evocation) deletes effectPet, applies effectEvo and sets active to Evocation.
    /// </summary>
    public virtual void Apply(Alchemist.Effect effect)
    {
        if (active != Alchemist.Effect.None)
            Remove(active);
        if (effect == Alchemist.Effect.Evocation)
        {
            effectEvo.Apply();
        }
        else if (effect == Alchemist.Effect.Summoning)
        {
            effectSummon.Apply();
        }
        else if (effect == Alchemist.Effect.Pet)
        {
            effectPet.Apply();
        }
        active = effect;
        if (OnApply != null)
        {
            OnApply();
        }
    }

    /// <summary>
    /// Deletes an effect only when it is the one that is active. active is reset to None in every
    /// case, even when effect did not match.
    /// </summary>
    public virtual void Remove(Alchemist.Effect effect)
    {
        if (effect == Alchemist.Effect.Evocation && active == Alchemist.Effect.Evocation)
        {
            effectEvo.Delete();
        }
        else if (effect == Alchemist.Effect.Summoning && active == Alchemist.Effect.Summoning)
        {
            effectSummon.Delete();
        }
        else if (effect == Alchemist.Effect.Pet && active == Alchemist.Effect.Pet)
        {
            effectPet.Delete();
        }
        active = Alchemist.Effect.None;
    }

    private void update_effect_evo()
    {
        // Example: with desk level 300 and APSpeed 1, (300/300·1+1)^0.85 = 2^0.85 ≈ 1.80, and
        // 0.00125·1.80 ≈ 0.00225, so the bonus is 1 + 0.00225·GetBonusMult().
        bonus_evo = 1d + 0.00125f * (desks.Level.Value / 300d * GameManager.Instance.CurrentHero.APSpeed.Value + 1.0).Pow(0.85) * GetBonusMult();
        effectEvo.mult = bonus_evo;
        effectEvo.Update();
    }

    private void update_effect_summon()
    {
        // Example: with max Void Mana 2000 and APSpeed 1, 2^0.21 ≈ 1.157 and 0.0021·1.157 ≈
        // 0.00243. The bonus is 1 + 0.00243·GetBonusMult()^0.25.
        bonus_summon = 1d + 0.0021f * (Statistic.MaxVoidManaSession.Value / 2000d * GameManager.Instance.CurrentHero.APSpeed.Value + 1.0).Pow(0.21f) * GetBonusMult().Pow(0.25);
        effectSummon.mult = bonus_summon;
        effectSummon.Update();
    }

    private void update_effect_pet()
    {
        // Example: with pet max level 100 and APSpeed 1, the bracket is 2 (no power applied) and
        // 0.25·2 = 0.5. The bonus is 1 + 0.5·GetBonusMult()^0.65.
        bonus_pet = 1d + 0.25d * (Statistic.PetMaxLevel.Value / 100d * GameManager.Instance.CurrentHero.APSpeed.Value + 1.0) * GetBonusMult().Pow(0.65);
        effectPet.mult = bonus_pet;
        effectPet.Update();
    }
    
    /// <summary>
    /// Only raises the class bonus stacks, never lowers them. Example: stacks of 40 and a gem level
    /// of 55 give 55, and a later level of 30 leaves them at 55.
    /// </summary>
    private void update_mana_gems()
    {
        if (mana_gems.Level.ValueInt > GameManager.Instance.CurrentHero.ClassBonusStacks.Value)
            GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(mana_gems.Level.ValueInt);
    }

    public override void DisableAll()
    {
        // Mirrors ApplyEffects. It calls quotes.Disable, so it relies on ApplyEffects having run
        // first.
        Level.OnChange                                      -= update_effect_evo;
        Level.OnChange                                      -= update_effect_summon;
        Level.OnChange                                      -= update_effect_pet;
        desks.Level.OnChange                                -= update_effect_evo;
        Statistic.MaxVoidManaSession.OnChange               -= update_effect_summon;
        Statistic.PetMaxLevel.OnChange                      -= update_effect_pet;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  -= update_effect_evo;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  -= update_effect_summon;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange  -= update_effect_pet;
        mana_gems.Level.OnChange                            -= update_mana_gems;
        // Deletes whichever elixir is active and resets active to None.
        Remove(active);
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(5, "Alchemy Desk");
    }

    public override string Tips_text()
    {
        StringBuilder tips = new StringBuilder();
        tips.Append(base.Tips_text());
        tips.AppendLine("Use the cauldron with a corresponding recipe to earn one of the following: ");
        // Elixirs that are not active are wrapped in grey rich-text colour tags, and the active
        // one keeps the default colour.
        if (active != Alchemist.Effect.Evocation)
            tips.Append("<color=#808080ff>");

        tips.Append("<b>Evocation Elixir</b>: Increase evocation efficiency by ");
        tips.Append(GetBonusMult(bonus_evo));
        tips.AppendLine(". Increases with amount of Laboratories.");

        if (active != Alchemist.Effect.Evocation)
            tips.Append("</color>");

        if (active != Alchemist.Effect.Summoning)
            tips.Append("<color=#808080ff>");

        tips.Append("<b>Summoning Elixir</b>: Increase summoning efficiency by ");
        tips.Append(GetBonusMult(bonus_summon));
        tips.AppendLine(". Increases with maximum Void Mana reached in this Exile.");

        if (active != Alchemist.Effect.Summoning)
            tips.Append("</color>");

        if (active != Alchemist.Effect.Pet)
            tips.Append("<color=#808080ff>");

        tips.Append("<b>Pet Elixir</b>: Increase pet ability power by ");
        tips.Append(GetBonusMult(bonus_pet));
        tips.AppendLine(". Increases with maximum level of pet in this Exile.");

        if (active != Alchemist.Effect.Pet)
            tips.Append("</color>");

        tips.Append(AdditionalDescription());
        return tips.ToString();
    }

    public override string Description_text()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("<b>");
		sb.Append(this.Name);
		sb.AppendLine("</b>");
		sb.AppendLine();
		sb.AppendLine("Requires: ");
		// Required classes are listed by their display names through the hero panel. Unlock
		// conditions are listed only while the class is still locked.
		if (this.RequedClasses.Count > 0)
		{
		    sb.Append("Class ");
			foreach (HeroesNames heroName in RequedClasses)
			{
				sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(heroName).Hero.Name);
				sb.Append(" ");
			}
		}
		sb.AppendLine();
		sb.Append("Level ");
		sb.AppendLine(this.LevelReq.ToString());
		if (!this.Unlocked)
		{
			foreach (ConditionUnlock condition in Conditions2Unlock)
			{
				sb.AppendLine(condition.Preview(true));
			}
		}
		sb.AppendLine();
        sb.AppendLine("Can activate one of the three bonuses by using the cauldron. 1. Increase Incantation efficiency depending on amount of spells cast in this run. 2. Increase Summon efficiency depending on amount of Laboratories. 3. Increase Pet Ability power depending on Pet's maximum level in this run.");
        sb.AppendLine();
		sb.Append(this.Description);
		return sb.ToString();
	}
}
