/*
 * Defines a tier-2 pet that raises evocation efficiency, incantation duration and profit, with the
 * profit bonus scaling by unlocked achievements. Init sets the unlock rules and three
 * multiplicative effects. ApplyEffects computes their multipliers, attaches them, and listens for
 * achievement unlocks to refresh the profit bonus. While applied, update grants experience once
 * per whole second based on how many scrolls are active, and DisableAll detaches everything and
 * stops that flow.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Archivist : Pet
{

    /// <summary>
    /// Targets EvocationEfficiency, as set in Init.
    /// </summary>
    SimpleEffect evo_eff;
    SimpleEffect inca_dur;
    SimpleEffect achieves;

    BigNumber bonus_eff;
    BigNumber bonus_dur;
    BigNumber bonus_achieves;
    bool applied;
    float timer;

    public override void Init()
    {
        base.Init();

        Name = "Archivist";
        NameKey = PetNames.Archivist;

        LevelReq = 96;

        Feature = "Increase Incantation spells duration and efficiency of Evocation spells and profits with amount of unlocked achievements.";
        ExpDescription = "Earns experience each sec depending on amount of active spells.";
        Description = "While Interrogator is a cruel being, designed to accompany Exorcists on the battlefield and in hunt for the target, the Archivist is hardly a malevolent construct. It's purpose is to provide insight into any and every topic the Exorcist might require, by accessing the great libraries of the Seventh Star's church, located far away. It boost the duration of Incantations, efficiency of Evocations, and grows stronger the more achievements his master gathers.";

        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        // Unlocking requires the HolySpirit pet at level 100, and the lookup result is
        // dereferenced directly.
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.HolySpirit).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.spellcraft.parameter.Level, "75", "Spellcraft ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore(ResourceType.Spell.ToString() + "." + ResourceSpell.SpellCast, "1e5", "Use spells ", true, default(BigNumber)));
        Conditions2Unlock.Add(new ConditionUnlockMore("Achiev.Count", "425", "Unlocked achievements ", true, default(BigNumber)));

        evo_eff = new SimpleEffect();
        evo_eff.target = GameManager.Instance.Scrolls.EvocationEfficiency;

        inca_dur = new SimpleEffect();
        inca_dur.target = GameManager.Instance.Scrolls.IncantationDuration;
        achieves = new SimpleEffect();
        achieves.target = GameManager.Instance.Profit;
    }
    ulong time_update = 1;

    public override void update()
    {
        if (!applied)
            return;
        // Same whole-second accounting as the other timers: k seconds are paid at once and the
        // fraction is kept.
        if (timer >= time_update)
        {
            int k = (int)(timer / time_update);
            timer -= k;

            ulong active = 0;
            foreach (var item in GameManager.Instance.Scrolls.Scrolls)
            {
                if (item.active) active++;
            }

            // Experience is cubic in the number of active scrolls: 3 active give 3³ × 10 = 270 per
            // second before ExpBonus, and none gives nothing.
            if (active > 0)
            {
                AddExpConst(ExpBonus.ApplyModOnVar(active * active * active * 10) * k);
            }
        }
        timer += Time.deltaTime;
    }
    public override void ApplyEffects()
    {
        // The multipliers are set before Apply, so the effects attach with current values.
        UpdateEffect();
        inca_dur.Apply();
        evo_eff.Apply();
        achieves.Apply();
        // Only achievement changes are subscribed here; efficiency and duration change only when
        // UpdateEffect or ApplyEffects runs.
        GameManager.Instance.AchievManager.AchievUnlocked.OnChange += update_achiev;

         SubscribeAP();
        applied = true;
        update_evo_eff();
        update_inca_dur();
        timer = 0;
    }

    public override void UpdateEffect()
    {
        update_evo_eff();
        update_inca_dur();
        update_achiev();
    }

    private void update_evo_eff()
    {
        // Example: level 10 at power 1 gives 1 + 25 × 10^1.125 ≈ 1 + 25 × 13.3 ≈ 334.
        bonus_eff = 1 + 25 * Level.Value.Pow(1.125) * GetAbilityPower();
        evo_eff.mult = bonus_eff;
        evo_eff.Update();
    }

    private void update_inca_dur()
    {
        // Ability power is softened by the ^0.9 exponent; level 40 at power 1 gives 1 + 0.025 × 40
        // = 2.
        bonus_dur = 1 + 0.025f * Level.ValueInt * GetAbilityPower().Pow(0.9f);
        inca_dur.mult = bonus_dur;
        inca_dur.Update();
    }
    private void update_achiev()
    {
        // Example: 425 achievements give 425^0.65 ≈ 51.1. At level 50 and power 1 the second
        // factor is 1 + 1 × 50 / 50 = 2, so the bonus is 1 + 0.25 × 51.1 × 2 ≈ 26.6.
        bonus_achieves = 1 + 0.25 * GameManager.Instance.AchievManager.AchievUnlocked.Value.Pow(0.65f) * (1 + GetAbilityPower().Pow(0.15f) * Level.ValueInt / 50);
        achieves.mult = bonus_achieves;
        achieves.Update();
    }

    public override void DisableAll()
    {
        // Removes the same handler that ApplyEffects added; clearing applied afterwards stops
        // experience gain in update.
        GameManager.Instance.AchievManager.AchievUnlocked.OnChange -= update_achiev;

        UnsubscribeAP();
        evo_eff.Delete();
        inca_dur.Delete();
        achieves.Delete();

        applied = false;
    }

    public override string Tips_text()
    {
        StringBuilder text = new StringBuilder();
        text.Append(base.Tips_text());
        text.Append("Evocation efficiency increased by ");
        text.Append(GetBonusMult(bonus_eff));
        text.AppendLine(".");
        text.Append("Incantation duration increased by ");
        text.Append(GetBonusMult(bonus_dur));
        text.AppendLine(".");
        text.Append("Profits increased by ");
        text.Append(GetBonusMult(bonus_achieves));
        text.AppendLine(".");
        text.Append(AdditionalDescription());
        return text.ToString();
    }



}
