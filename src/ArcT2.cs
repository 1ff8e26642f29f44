/*
 * Defines a tier-2 hero class that raises profit through two linear profit effects, one growing
 * with spells cast and one with spell shards gathered this session. Init sets the class identity,
 * unlock conditions and spell list, and builds the two effects in a neutral state. ApplyEffects
 * makes them live and subscribes their recalculation to level, cast-count and ability-power
 * changes; it also fixes the pet, renames buildings and listens for upgrade purchases. DisableAll
 * reverses the subscriptions, effects, pet lock and building names. About once per real second,
 * update recounts equipped items into the hero's class bonus stacks, and upgrade "396" adds one
 * extra spell to the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcT2 : Hero
{
    /// <summary>
    /// Profit multiplier that grows with spells cast; update_effect rewrites its mult from
    /// bonus_mult.
    /// </summary>
    SimpleEffect effect1;
    /// <summary>
    /// Last multiplier computed for effect1, kept so Tips_text can show it; only update_effect sets
    /// it.
    /// </summary>
    BigNumber bonus_mult;
    SimpleEffect effect2;
    BigNumber bonus_mult2;
    /// <summary>
    /// Equipment doll read by recalculate_bonus; it is taken from the craft window in Init, so that
    /// window must already exist when Init runs.
    /// </summary>
    ItemsDoll doll;
    /// <summary>
    /// Real seconds since the last item recount, kept by update.
    /// </summary>
    float timer = 0;

    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Archon;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Arcanist);
        RequedClasses.Add(HeroesNames.Abolisher);
        LevelReq = 115;
        Feature = "Increase profits with the amount of spells cast and spell shards collected. Focuses on gaining more shards and increasing profits though his spells and upgrades.";
        Description = "The Archon is an extraordinarily powerful being, first created by Jas'Aham and his former mentor, Tazzaren. By performing a modification of the Abolisher's soul-binding ritual and extending the Doppelganger's reach to another human soul, the soul of Abolisher can be absorbed by another human, granted subject's powerful enough to fight the Doppelganger's ever-growing hunger and, in case of magic-wielders, capable of withstanding the Abolisher's counter-magic presence. Arcanists prove to be the perfect candidates for the transition. The resulting being is a host of three different entities. As Doppelganger gets to feed on two vastly different sources of power, he grows ever more powerful, and both human souls have to do their best to maintain sanity and control over their shared new form. Controlled, this new Soulstealer creature grants immense power and allows the two polarities to work in unison, allowing them to achieve impossible feats.";
        Tier = 2;
        // The 7200 thresholds are seconds, two hours for each parent class.
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Arcanist", "7200", "Time played as Arcanist more than 2h ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Abolisher", "7200", "Time played as Abolisher more than 2h ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.SpellCast", "50000", "Reach cast spell ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.Shards", "100000000", "Reach spell shards collected ", true));
        SpellList = new List<Spells>
        {
            Spells.MagicMissile,
            Spells.GemResonance,
            Spells.RitualOfPower,
            Spells.ConjureLesserElemental,
            Spells.ConjureGreaterElemental,
            Spells.ConjurePrimalElemental,
            Spells.ConjureManabeast,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.VoidRadiance,
            Spells.VoidLure,
            Spells.SpellStaffOfChamaon,
            Spells.KarnaphensSpellshroud,
            Spells.RadiantPools,
            Spells.LightningBolt,
            Spells.JAMissileStorm,
            Spells.CounterSpell,
            Spells.Debilitate,
            Spells.NullZone,
            Spells.FireWithFire,
            Spells.SyphonPower,
        };
        // Both effects start at add 0 and mult 1, so they change nothing until ApplyEffects runs
        // update_effect.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Profit;
        effect1.add = 0;
        effect1.mult = 1;

        effect2 = new SimpleEffect();
        effect2.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect2.target = GameManager.Instance.Profit;
        effect2.add = 0;
        effect2.mult = 1;

        doll = GameManager.Instance.Craft.window.doll;
    }

    public override void ApplyEffects()
    {
        Spell infusion = GameManager.Instance.SpellBook.GetSpell(Spells.ArcaneInfusion);
        infusion.Delete();
        infusion.ResetUsesAll(true);
        
        // Multipliers are computed before Apply, so both effects enter with current values rather
        // than the neutral 1.
        update_effect();
        effect1.Apply();
        effect2.Apply();
        // Only level, cast-count and ability-power changes trigger a recompute; changes to session
        // shards or APSpeed are picked up the next time one of these three fires.
        Level.OnChange += update_effect;
        Statistic.CastSpell.OnChange += update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
        // The quote system is built once and reused whenever the class is applied again.
        if (quotes == null) 
            quotes = new ArconQS();
        quotes.Apply();
        // With no active challenge, or when the pet may still be changed, the pet is forced to
        // Assistant and locked; in a challenge with a fixed pet it is left alone.
        if (GameManager.Instance.ChallengeManager.ActiveChallenge == null || GameManager.Instance.CurrentPet.AvailableToChange )
        {
            GameManager.Instance.CurrentPet.SetPet(PetNames.Assistant);
            GameManager.Instance.CurrentPet.Block();
        }
        // Building slots 7, 6 and 3 get this class's names; DisableAll puts back the default
        // names.
        GameManager.Instance.BuildCreator.SetBuilding(7, "Arcane Anomaly");
        GameManager.Instance.BuildCreator.SetBuilding(6, "Anti-magic Dome");
        GameManager.Instance.BuildCreator.SetBuilding(3, "Arcanaspring");
        // CheckAI unsubscribes itself after the first purchase of upgrade 396.
        GameManager.Instance.UpgradeManager.on_buy_upgrade += CheckAI;
    }

    public override void PostLoad()
    {
        // A save that already holds upgrade 396 is handled by scanning the active upgrades and
        // calling CheckAI directly, stopping at the first match.
        List<Upgrade> upgrades = GameManager.Instance.UpgradeManager.ActiveUpgradeList;
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i].ID == "396")
            {
                CheckAI(upgrades[i]);
                break;
            }
        }
    }

    public override void DisableAll()
    {
        // Removes the same three handlers that ApplyEffects added; quotes must already exist,
        // which ApplyEffects ensures.
        Level.OnChange -= update_effect;
        Statistic.CastSpell.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
        effect1.Delete();
        effect2.Delete();
        quotes.Disable();
        GameManager.Instance.CurrentPet.Unblock();
        // Restores the default names of slots 6, 3 and 7.
        GameManager.Instance.BuildCreator.SetBuilding(6, "Circle Of Power");
        GameManager.Instance.BuildCreator.SetBuilding(3, "Spell Fountain");
        GameManager.Instance.BuildCreator.SetBuilding(7, "Dimensional Rift");
        GameManager.Instance.UpgradeManager.on_buy_upgrade -= CheckAI;
    }
    public override void update()
    {
        // Paused frames (time scale 0) are skipped, which also keeps the division below from
        // dividing by zero.
        if (Time.timeScale != 0)
        {
            // The timer is reset to 0 rather than reduced by 1, so any time beyond one second is
            // dropped.
            if (timer > 1)
            {
                recalculate_bonus();
                timer = 0;
            }
            else
            {
                // deltaTime is scaled, so dividing by timeScale gives real seconds: at time scale
                // 2, a 0.02 s real frame reports 0.04 and adds back 0.02.
                timer += Time.deltaTime / Time.timeScale;
            }
        }
    }

    private void CheckAI(Upgrade upgrade)
    {
        // Upgrade 396 adds NotAI. The handler removes itself first, so the spell is added on one
        // purchase only; the spell book's ChangeSpellSet is then called on the enlarged list.
        if (upgrade.ID == "396")
        {
            GameManager.Instance.UpgradeManager.on_buy_upgrade -= CheckAI;
            SpellList.Add(Spells.NotAI);
            GameManager.Instance.SpellBook.ChangeSpellSet();
        }
    }
    public void update_effect()
    {
        // With 10000 spells cast and APSpeed 1, the base is 10000·1/10000 + 1 = 2 and 2^0.85 ≈
        // 1.80; with a GetBonusMult of 1, the multiplier is 1 + 0.00075·1.80 ≈ 1.00135. The +1
        // keeps the base at least 1 when nothing has been cast.
        bonus_mult = 1 + 0.00075f * ((Statistic.CastSpell.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 10000 + 1).Pow(0.85) * GetBonusMult().Pow(0.5));
        effect1.mult = bonus_mult;
        effect1.Update();
        // Shards are scaled by 100000000 instead: that many session shards at APSpeed 1 give a
        // base of 2 and, with a GetBonusMult of 1, a multiplier of 1 + 0.000005·1.80 ≈ 1.000009.
        bonus_mult2 = 1 + 0.000005f * ((Statistic.ShardsSession.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 100000000 + 1).Pow(0.85) * GetBonusMult().Pow(0.5));
        effect2.mult = bonus_mult2;
        effect2.Update();
    }

    private void recalculate_bonus()
    {
        Item item;
        // Each active equipped item counts (Tier + 1)·4 plus its enchant level, so a tier 2 item
        // with enchant 3 adds 12 + 3 = 15. Empty or inactive slots add nothing, and an empty doll
        // sets the stacks to 0.
        int value = 0;
        for (int i = 0; i < doll.Slots.Count; i++)
        {
            item = doll.Slots[i].Item;
            if (item != null && item.active)
            {
                value += (item.Tier + 1) * 4;
                value += item.Enchant.Level;
            }
        }
        // The total overwrites the hero's class bonus stacks on each recount instead of adding to
        // them.
        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(value);
    }

    public override string Tips_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(base.Tips_text());
        builder.Append("Increase profits by ");
        // Shows the last multipliers stored by update_effect rather than computing new ones.
        builder.Append(GetBonusMult(bonus_mult));
        builder.AppendLine(". Increases with spells cast.");
        builder.Append("Increase profits by ");
        builder.Append(GetBonusMult(bonus_mult2));
        builder.AppendLine(". Increases with collected spell shards.");
        builder.Append(AdditionalDescription());
        return builder.ToString();
    }

    public override string Description_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("<b>");
        builder.Append(Name);
        builder.AppendLine("</b>");
        builder.AppendLine();

        builder.AppendLine("Requires: ");
        if (RequedClasses.Count > 0)
        {
            builder.Append("Class ");
            if (RequedClasses.Count > 1)
            {
                builder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[0]).Hero.Name);
                for (int i = 1; i < RequedClasses.Count; i++)
                {
                    builder.Append(" / ");
                    builder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[i]).Hero.Name);
                }
            }
        }
        builder.AppendLine();
        
        builder.Append("Level ");
        builder.AppendLine(LevelReq.ToString());
        // Unlock conditions are listed only while the class is still locked.
        if(!Unlocked)
            foreach (ConditionUnlock c in Conditions2Unlock)
                builder.AppendLine(c.Preview(true));
        builder.AppendLine();
        builder.AppendLine("Increase profits with spell casts and collected spell shards");
        builder.AppendLine();
        builder.Append(Description);
        return builder.ToString();
    }
}
