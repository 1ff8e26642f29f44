/*
 * Gives the pet an offline production multiplier that grows with pet level and ability power.
 * update does nothing until ApplyEffects sets applied and zeroes both timers. After that, it
 * grants experience for each whole second accumulated, five times as much when idle mode is off.
 * Every time_update_charge seconds it adds a fiftieth of the full build to each spell that does
 * not build from shards. Both timers are advanced after the checks, so time from one frame is
 * acted on in the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ShadowStalker : Pet
{
    SimpleEffect effect;
    bool applied;
    float timer_exp;
    float timer_charge;
    float time_update_exp = 1;
    float time_update_charge = 10;
    BigNumber bonus = 1;
    public ShadowStalker() { }
    public override void Init()
    {
        base.Init();
        Name = "Shadow Stalker";
        NameKey = PetNames.ShadowStalker;
        LevelReq = 60;
        Feature = "Offline production increases. Charge non-shards spells.";
        ExpDescription = "Experience gained per second depends, more if idle mode off. Doesn't gain experience offline.";
        Description = "A semi-mindless, but cunning and agile hunter from the deepest reaches of the desert. These usually serve as thralls of the Umbramancers, acting as scouts, gatherers and assassins while their master slumbers in the dark, helping him to gather his strength. They're good at charging spells not dependent on spellshards, and increasing profits while being offline.";
        Conditions2Unlock.Add(new ConditionUnlockMore("Char.Total", "250", "Reach amount of attributes "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.PlayedTime", "4800" ,"Time played this Exile more than 1h 20min", false));
        // Unlock conditions on attribute total, played time this Exile and idle time this session.
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "3600", "Time spent with active idle mode less than 1h", false, default(BigNumber), true));

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.OfflineProduction;
        effect.add = 0;
        effect.mult = 1;
    }

    public override void update()
    {
        if (!applied)
        {
            return;
        }

        if (timer_exp >= time_update_exp)
        {
            // Counts whole seconds accumulated, e.g. 2.3 gives 2 and leaves 0.3; that pays 2 * 2 =
            // 4 base experience, or 20 with idle mode off, before modifiers.
            int count = (int)(timer_exp / time_update_exp);
            timer_exp -= count;
            AddExpConst(ExpBonus.ApplyModOnVar(2 * count) * (GameManager.Instance.Idle.IdleActive ? 1 : 5));
        }

        if (timer_charge >= time_update_charge)
        {
            // Subtracting the interval keeps the overshoot; at most one charge happens per frame.
            timer_charge -= time_update_charge;
            ChargeSpells();
        }

        timer_exp += Time.deltaTime;
        timer_charge += Time.deltaTime;
    }

    public override void ApplyEffects()
    {
        UpdateEffect();
        effect.Apply();
        applied = true;
        SubscribeAP();
        timer_charge = timer_exp = 0;
    }



    public override void UpdateEffect()
    {
        // E.g. level 10 (10^1.29 ≈ 19.5) with ability power 1 gives 1 + 5 * 19.5 ≈ 98.5.
        bonus = 1 + 5 * Level.Value.Pow(1.29f) * GetAbilityPower();
        effect.mult = bonus;
        effect.Update();
    }

    public override void DisableAll()
    {
        effect.Delete();
        UnsubscribeAP();
        applied = false;
    }

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Offline production increase by ");
        sb.Append(GetBonusMult(bonus));
        sb.AppendLine(". Increases by level.");
        sb.Append("Every ");
        sb.Append(time_update_charge.ToString("F0"));
        sb.AppendLine(" sec charge all non-shards spells by 2%");
        sb.AppendLine("Experience gained per second, x5 experience if idle mode off. Doesn't gain experience offline.");

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }

    private void ChargeSpells()
    {
        // Only scrolls holding a spell that does not build from shards are charged.
        List<Scroll> scrolls = GameManager.Instance.Scrolls.Scrolls.FindAll(x => x.spell != null && !x.spell.ShardsBuilding);
        if (scrolls.Count > 0)
        {
            for (int i = 0; i < scrolls.Count; i++)
            {
                // Adds FullBuild / 50, the 2% stated in Tips_text, to each spell's build progress.
                scrolls[i].spell.AddProgressBuild(scrolls[i].spell.FullBuild / 50, false);
            }
        }
    }
}
