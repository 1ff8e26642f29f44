/*
 * Runs a levelling pet whose abilities unlock at set levels and scale with ability power and
 * level. Each frame, update does four things: it grants experience once per second based on the
 * hero's experience, drains the experience pool gradually, upgrades a building whenever the charge
 * timer fills, and then calls the onUpdate handlers. ApplyEffects hooks UpdateAutoclicks into
 * onUpdate and DisableAll unhooks it. The get* formulas feed the ability entries registered in
 * Init, and Tips_text lists every ability with its unlock level and current value.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Assistant : Doppelganger {

    protected SimpleEffect void_eff;
    protected EffectAutoClick autoClick_eff;
    /// <summary>
    /// Seconds gathered toward the next one-second passive experience grant; the leftover fraction
    /// carries over.
    /// </summary>
    private float exp_timer;

    public Assistant() {
    }

    public override void Init() {
        base.Init();
        Name = "Soulstealer";
        NameKey = PetNames.Assistant;
        LevelReq = 1;
        Feature = string.Empty;
        ExpDescription = "Experience gained per second depends on character experience.";
        Description = string.Empty;

        grow_base = SpecConsts.pet_grow_base_low;

        Tier = 1;

        total_mana_mult = 10000;

        // Ability unlock levels run from 25 to 225 in steps of 25; AutoClicks (75) and Void (225)
        // are new entries, the rest reuse entries the base already holds.
        auto_click_pool.Frequency = 1;
        effects[Abilities.AutoPool].level = 25;
        effects[Abilities.ShardClick].level = 50;
        autoClick_eff = new EffectAutoClick(1, 1, 1, 1);
        effects.Add(Abilities.AutoClicks, new DoppelAbilityClick(75, getAutoClicks, autoClick_eff));
        effects[Abilities.ShardSec].level = 100;
        effects[Abilities.Profit].level = 125;
        effects[Abilities.Evo].level = 150;
        effects[Abilities.Inca].level = 175;
        effects[Abilities.Myst].level = 200;
        void_eff = new SimpleEffect(GameManager.Instance.VoidManaManager.Power);
        effects.Add(Abilities.Void, new DoppelAbilitySimple(225, getVoid, void_eff));

    }

    public override void ApplyEffects() {
        base.ApplyEffects();
        // += adds another handler on every call, so each ApplyEffects must be paired with one
        // DisableAll to avoid running UpdateAutoclicks twice per frame.
        onUpdate += this.UpdateAutoclicks;
    }

    public override void DisableAll() {
        base.DisableAll();
        onUpdate -= UpdateAutoclicks;
    }

    public override void UpdateEffect() {
        // AutoPool and AutoClicks are not refreshed here; AutoClicks is kept current every frame
        // by UpdateAutoclicks instead.
        effects[Abilities.ShardClick].Update();
        effects[Abilities.ShardSec].Update();
        effects[Abilities.Profit].Update();
        effects[Abilities.Evo].Update();
        effects[Abilities.Inca].Update();
        effects[Abilities.Myst].Update();
        effects[Abilities.Void].Update();
    }

    public override void update() {
        // When no time passed in a frame, for example with timeScale 0, no timer advances and no
        // onUpdate handler runs.
        if (Time.deltaTime == 0f) {
            return;
        }
        // The check runs before the increment, so at most one grant happens per frame, and the
        // grant lands the frame after the timer reaches 1.
        if (exp_timer >= 1f) {
            AddExp(getExpPerSec());
            exp_timer -= 1f;
        }
        exp_timer += Time.deltaTime;
        if (BigNumber.Sign(exp_pool) == 1) {
            BigNumber exp = Exp2LevelUp * (double)Time.deltaTime * 2.0;
            // Pools of 10 or less drain at a flat 5 per second, capped at what remains, so the
            // pool ends at exactly zero.
            if (exp_pool <= 10.0) {
                exp = (double)(5f * Time.deltaTime);
                if (exp > exp_pool) exp = exp_pool;
                exp_pool -= exp;
            } else {
                // A large pool drains at twice Exp2LevelUp per second, but a step that would reach
                // 10 stops there. For example, a pool of 12 with a step of 20 grants only 2 and
                // leaves 10 for the flat-rate branch.
                if (exp_pool <= exp) {
                    exp = exp_pool - 10.0;
                    exp_pool = 10.0;
                } else {
                    exp_pool -= exp;
                }
            }
            AddExpConst(exp);
        }
        // The cost cap is refreshed from all-time mana before each upgrade, and the whole
        // accumulated value is passed in. Only the integer part is subtracted afterwards, so a
        // value of 1.3 keeps 0.3.
        if (time_up_building >= 1f) {
            max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
            up_building(time_up_building);
            time_up_building -= (int)time_up_building;
        }
        // The charge boost scales the fill rate, and the same value drives the ability filler bar.
        time_up_building += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_up_building;
        if (onUpdate != null) {
            onUpdate();
        }
    }


    private void UpdateAutoclicks() {
        if (effects[Abilities.AutoClicks].active) {
            autoClick_eff.Frequency = getAutoClicks().ToFloat();
            autoClick_eff.Update();
        }
    }

    private BigNumber getExpPerSec() {
        // Hero levels below 100 count as 1. For example, level 250 gives x = 150, which becomes
        // 2.5 after /100 and +1, and 15.625 once cubed, so the exponent on hero experience is 0.05
        // + 1.5625. Level 100 gives x = 0, a cube of 1 and an exponent of 0.15.
        float x = GameManager.Instance.CurrentHero.Level.ValueInt - 100;
        if (x < 0) {
            x = 1f;
        }
        x /= 100f;
        x++;
        x = x * x * x;
        return 0.0049999998882412910 * GameManager.Instance.CurrentHero.HeroExp.Value.Pow(0.05f + (0.1f * x));
    }

    protected override BigNumber getShardsPerSec() {
        return 1.0 + 0.5 * GetAbilityPower().Pow(0.20000000298023224) * Level.Value;
    }

    protected virtual BigNumber getPool() {
        return 1.0 + 0.0049999998882412910 * GetAbilityPower().Pow(0.10000000149011612) * Level.Value;
    }

    protected override BigNumber getShardsPerClick() {
        return 1.0 + 0.25 * GetAbilityPower().Pow(0.20000000298023224) * Level.Value;
    }

    protected override BigNumber getProfit() {
        return 1.0 + 0.0099999997764825820 * GetAbilityPower().Pow(0.20000000298023224) * Level.Value.Pow(0.5) * GameManager.Instance.CurrentHero.Level.Value;
    }

    protected override BigNumber getEvo() {
        return 1.0 + 0.10000000149011612 * GetAbilityPower().Pow(0.15000000596046448) * Level.Value.Pow(0.5) * Statistic.CastSpell.Value.Pow(0.15000000596046448);
    }

    protected override BigNumber getInca() {
        return 1.0 + 0.0099999997764825820 * GetAbilityPower().Pow(0.05000000074505806) * Level.Value;
    }

    protected override BigNumber getMyst() {
        return 1.0 + 1.0 * GetAbilityPower().Pow(0.10000000149011612) * Level.Value * (1.0 + Statistic.EnchantingDustExile.Value);
    }

    protected virtual BigNumber getVoid() {
        return 1.0 + 0.25 * GetAbilityPower().Pow(0.10000000149011612) * Level.Value;
    }

    public virtual BigNumber getAutoClicks() {
        int extraLevels = Level.ValueInt - 75;
        if (extraLevels < 0) {
            extraLevels = 0;
        }
        // Integer division gives one extra click per full 25 levels past 75. For example, level
        // 130 gives 55 / 25 = 2, so 3 clicks.
        return 1 + (extraLevels / 25);
    }

    /// <summary>
    /// Offline time grants experience for every second, boosted by ExpBonus, and runs one building
    /// upgrade call for the whole span. The exp_pool and the charge boost are not used here.
    /// </summary>
    public override void OfflineWork(int sec) {
        AddExpConst(GameManager.Instance.CurrentPet.ExpBonus.ApplyModOnVar(sec * getExpPerSec()));
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        up_building(sec);
    }

    public override string Tips_text() {
        StringBuilder sb = new StringBuilder();
        sb.Append(BaseText());
        sb.Append("[1] ");
        // The interval shown is 1 divided by the charge boost; a boost of 2 shows 0.5 sec.
        sb.Append("Every " + GetBonusAdditive((BigNumber)((double)(1f / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat))));
        sb.Append(" sec increase level of random mana source by 1. ");
        if (total_mana_mult > 0) {
            sb.Append("Buying cost mustn't exceed " + GetBonusAdditive(max_building_cost) + " mana. ");
        }
        sb.AppendLine();
        DoppelAbility pool_eff = effects[Abilities.AutoPool];
        if (!pool_eff.active) {
            // Lines for inactive abilities are wrapped in a color tag, which is closed after the
            // text.
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + pool_eff.level + "] ");
        sb.Append("AutoClick 1 times per sec, claiming your manual click shard pool.");
        if (!pool_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility click_eff = effects[Abilities.ShardClick];
        if (!click_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + click_eff.level + "] ");
        sb.Append("Increase spell shards per click by " + GetBonusMult(click_eff.get()) + ".");
        if (!click_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();
        DoppelAbility autoclick_eff = effects[Abilities.AutoClicks];
        if (!autoclick_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + autoclick_eff.level + "] ");
        sb.Append("Autoclick " + GetBonusAdditive(autoclick_eff.get()) + " times per second.");
        if (!autoclick_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility shardsec_eff = effects[Abilities.ShardSec];
        if (!shardsec_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + shardsec_eff.level + "] ");
        sb.Append("Increase spell shards per sec by " + GetBonusMult(shardsec_eff.get()) + ".");
        if (!shardsec_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility profit_eff = effects[Abilities.Profit];
        if (!profit_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + profit_eff.level + "] ");
        sb.Append("Increase profits by " + GetBonusMult(profit_eff.get()) + ", based on character level.");
        if (!profit_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility evo_eff = effects[Abilities.Evo];
        if (!evo_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + evo_eff.level + "] ");
        sb.Append("Increase evocation efficiency by " + GetBonusMult(evo_eff.get()) + ", based on amount of casts in this Exile.");
        if (!evo_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility inca_eff = effects[Abilities.Inca];
        if (!inca_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + inca_eff.level + "] ");
        sb.Append("Increase incantation efficiency by " + GetBonusMult(inca_eff.get()) + ".");
        if (!inca_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        DoppelAbility myst_eff = effects[Abilities.Myst];
        if (!myst_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + myst_eff.level + "] ");
        sb.Append("Increase mysteries power by " + GetBonusMult(myst_eff.get()) + ", based on enchanting dust collected in this Exile (" + Statistic.EnchantingDustExile.Value.ToReadableString("F0") + ").");
        if (!myst_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        // This local is the DoppelAbility entry and hides the SimpleEffect field of the same name
        // inside this method.
        DoppelAbility void_eff = effects[Abilities.Void];
        if (!void_eff.active) {
            sb.Append("<color=#808080ff>");
        }
        sb.Append("[" + void_eff.level + "] ");
        sb.Append("Increase void profits by " + GetBonusMult(void_eff.get()) + ".");
        if (!void_eff.active) {
            sb.Append("</color>");
        }
        sb.AppendLine();

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }
}
