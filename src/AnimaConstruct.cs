/*
 * Defines a tier-2 pet that multiplies profit and incantation efficiency and earns experience over
 * time. Init builds its unlock rules and two multiplicative effects, both left at a neutral
 * multiplier of 1. ApplyEffects computes the real multipliers, attaches both effects, and
 * subscribes to hero experience and pet level changes so the multipliers stay current. While
 * applied, update grants experience once per whole second based on bought upgrades, and
 * OfflineWork grants a similar amount for time away. DisableAll removes the effects and handlers
 * and stops the experience flow.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AnimaConstruct : Pet
{
    SimpleEffect effect;
    SimpleEffect effectIE;

    /// <summary>
    /// Gates update, so experience only accrues between ApplyEffects and DisableAll.
    /// </summary>
    bool applied;
    float timer;
    public override void Init()
    {
        base.Init();

        Name = "Anima Construct";
        NameKey = PetNames.AnimaConstruct;

        LevelReq = 88;

        Feature = "Increase profits with character experience and amount of exiles, increase incantation spells efficiency.";
        ExpDescription = "Experience gained per second depends on number of upgrades bought.";
        Description = "The Anima is an enigmatic force that infuses all creatures of the world with life. " +
            "With a twisted combination of necromancy, artificery and long infusion rituals, it can be used to create extremely powerful golems, powered by reservoirs of Life energies. " +
            "These constructs allow users to draw additional power into their incantations.";

        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        // Unlocking requires the Golem pet at level 100, and Init expects a Golem entry in the pet
        // panel because the lookup result is dereferenced directly.
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Golem).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "40", "Intelligence ", true));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.wisdom.parameter.Level, "10", "Wisdom ", true));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.patience.parameter.Level, "10", "Patience ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalUpgrades", "450", "Reach bought upgrades ", true, default(BigNumber)));
        Conditions2Unlock.Add(new ConditionUnlockVariable(Statistic.TotalResourcesCollected, "5000", "Total collected resources for craft ", true));


        effect = new SimpleEffect();

        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;

        effect.add = 0;
        effect.mult = 1;

        effectIE = new SimpleEffect(GameManager.Instance.Scrolls.IncantationEfficiency);
        effectIE.add = 0;
        effectIE.mult = 1;
    }

    BigNumber bonus = 1;
    BigNumber bonusIE = 1;
    ulong time_update = 1;

    public override void update()
    {
        if (!applied)
            return;
        // Pays out in whole seconds: k counts the seconds banked, and because time_update is 1,
        // subtracting k keeps only the fraction. With 400 bought upgrades, sqrt(400) / 2 = 10
        // experience per second before ExpBonus; a 2.3 s stall gives k = 2 and carries 0.3
        // forward.
        if (timer >= time_update)
        {
            int k = (int)(timer / time_update);
            timer -= k;

            AddExpConst(ExpBonus.ApplyModOnVar(System.Math.Pow(Statistic.BoughtUpgrades.ValueInt, 0.5) / 2) * k);
        }
        // The timer is advanced after the check, so this frame's time is paid out on a later
        // frame.
        timer += Time.deltaTime;

    }
    public override void ApplyEffects()
    {
        // The multipliers are computed before Apply, so the effects attach with current values
        // rather than the neutral 1 set in Init.
        update_effect();
        update_effect_inca_eff();
        effect.Apply();
        effectIE.Apply();
        applied = true;
        // Profit follows hero experience and incantation efficiency follows pet level; DisableAll
        // must remove exactly these handlers.
        GameManager.Instance.CurrentHero.HeroExp.OnChange += update_effect;
        Level.OnChange += update_effect_inca_eff;
        SubscribeAP();
        timer = 0;
    }
    public override void UpdateEffect()
    {
        update_effect();
    }
    void update_effect()
    {
        // Example: hero experience 1e6 gives 1e6^0.34 ≈ 109.6. At level 10, ability power 1 and 1
        // ascend (factor 1 + 1 = 2), the bonus is 1 + 0.065 × 109.6 × 10 × 2 ≈ 143.5.
        bonus = 1 + 0.065f * GameManager.Instance.CurrentHero.HeroExp.Value.Pow(0.34) * Level.ValueInt * GetAbilityPower() * (1 + Statistic.Ascends.Value.Pow(0.1f));

        effect.mult = bonus;
        effect.Update();
    }
    void update_effect_inca_eff()
    {
        // Linear in level with no ability power term: level 40 gives 1 + 0.025 × 40 = 2.
        bonusIE = 1 + 0.025f * Level.ValueInt;
        effectIE.mult = bonusIE;
        effectIE.Update();
    }
    public override void DisableAll()
    {
        effect.Delete();
        effectIE.Delete();
        GameManager.Instance.CurrentHero.HeroExp.OnChange -= update_effect;
        Level.OnChange -= update_effect_inca_eff;
        UnsubscribeAP();
        applied = false;
    }

    public override void OfflineWork(int sec)
    {
        // Uses exponent 0.45 instead of the 0.5 used in update, so offline time earns less. For
        // example, 400 upgrades give 400^0.45 / 2 ≈ 7.4 per second offline versus 10 online.
        AddExpConst(ExpBonus.ApplyModOnVar(System.Math.Pow(Statistic.BoughtUpgrades.ValueInt, 0.45f) / 2) * sec);
    }

    public override string Tips_text()
    {
        StringBuilder text = new StringBuilder();
        text.Append(base.Tips_text());
        text.Append("Increase profits by ");
        text.Append(GetBonusMult(bonus));
        text.AppendLine(".");
        text.Append("Increases incantation spells efficiency by ");
        text.Append(GetBonusMult(bonusIE));
        text.AppendLine(", doesn't benefit from pet ability power.");
        text.AppendLine("Increase with character experience, amount of exiles and are multiplied by pet's level.");
        text.AppendLine("Experience gained per second depends on number of upgrades bought.");
        text.Append(AdditionalDescription());
        return text.ToString();
    }
}
