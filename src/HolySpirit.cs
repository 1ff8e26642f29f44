/*
 * Raises evocation efficiency and incantation duration through two multiplier effects. Both
 * multipliers depend on pet level and ability power, and both are recomputed in UpdateEffect.
 * While applied, update counts active scrolls once per whole elapsed second and grants experience
 * that grows with the square of that count. DisableAll unsubscribes ability power and deletes both
 * effects.
 */
using System.Text;
using UnityEngine;

public class HolySpirit : Pet
{
    SimpleEffect evo_eff, inca_dur;
    BigNumber bonus_eff, bonus_dur;
    bool applied;

    float timer;
    ulong time_update = 1;

    public HolySpirit() { }

    public override void Init()
    {
        base.Init();

        Name = "Interrogator";
        NameKey = PetNames.HolySpirit;
        LevelReq = 50;
        Feature = "Increase Incantation spells duration and efficiency of Evocation spells.";
        ExpDescription = "Earns experience each sec depending on amount of active spells.";
        Description = "Though a spirit of Light, the Interrogator can hardly be called benevolent or kind. Commonly a companion for Exorcists roaming the land, these spirits can probe and invade minds of most beings, very useful both for questioning and battling an opponent. Knowing one's weaknesses allows the Interrogator's master to use his spells with more efficiency. Increases Incantations duration and Evocation's efficiency, and gains experience over time while there are active spells.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Char.Total", "180", "Reach amount of attributes "));
        Conditions2Unlock.Add(new ConditionUnlockMore(ResourceType.Spell + "." + ResourceSpell.SpellCast, "5e4", "Use spells "));

        evo_eff = new SimpleEffect();
        evo_eff.target = GameManager.Instance.Scrolls.EvocationEfficiency;

        inca_dur = new SimpleEffect();
        inca_dur.target = GameManager.Instance.Scrolls.IncantationDuration;
    }

    public override void update()
    {
        if (!applied)
            return;

        if (timer >= time_update)
        {
            // Whole seconds are consumed and the fraction carries over. All seconds in one call
            // share a single scroll count taken now.
            int count = (int)(timer / time_update);
            timer -= count;

            ulong active = 0;
            foreach (var item in GameManager.Instance.Scrolls.Scrolls)
            {
                if (item.active)
                    active++;
            }
            if (active > 0)
                AddExpConst(ExpBonus.ApplyModOnVar(active * active * 5)
                            * count);
        }
        timer += Time.deltaTime;
    }

    public override void ApplyEffects()
    {
        // The effects are applied first and given their multipliers after; each update method
        // calls Update so the applied values pick up the new mult.
        inca_dur.Apply();
        evo_eff.Apply();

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
    }

    void update_evo_eff()
    {
        // Example: level 10 gives 10^1.06 ≈ 11.5, times 0.73 ≈ 8.4, so with ability power 1
        // evocation efficiency is about 9.4x.
        bonus_eff = 1 + 0.73f * Level.Value.Pow(1.06f) * GetAbilityPower();
        evo_eff.mult = bonus_eff;
        evo_eff.Update();
    }

    void update_inca_dur()
    {
        // Example: level 10 with ability power 1 gives 1 + 0.2 = 1.2x incantation duration.
        bonus_dur = 1 + (0.02f * Level.ValueInt) * GetAbilityPower().Pow(0.9f);
        inca_dur.mult = bonus_dur;
        inca_dur.Update();
    }

    public override void DisableAll()
    {
        UnsubscribeAP();
        evo_eff.Delete();
        inca_dur.Delete();
        applied = false;
    }

    public override string Tips_text()
    {
        StringBuilder tip = new StringBuilder();
        tip.Append(base.Tips_text());

        tip.Append("Evocation efficiency increased by ");
        tip.Append(GetBonusMult(bonus_eff));
        tip.AppendLine(".");

        tip.Append("Incantation duration increased by ");
        tip.Append(GetBonusMult(bonus_dur));
        tip.AppendLine(".");

        tip.Append(AdditionalDescription());
        return tip.ToString();
    }
}
