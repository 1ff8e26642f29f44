/*
 * Defines a tier-2 pet that multiplies profit by base scroll progress and runs a
 * charge-then-active ability that yields spell shards once per second. ApplyEffects shows the
 * ability fill bar, subscribes to scroll casts and base progress, and attaches the profit effect.
 * Casts of shard-building spells add to an experience pool, which update drains gradually. Update
 * also recomputes the per-second shard yield every frame and advances the ability cycle, filling
 * the bar while charging and emptying it while active. DisableAll resets timers and durations,
 * hides the bar, and removes the profit effect and handlers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Arcanaworg : Pet
{
    /// <summary>
    /// When false, update still drains experience and refreshes the shard amount, but the
    /// charge/active cycle stops advancing.
    /// </summary>
    public bool ShardsIsOn = true;

    /// <summary>
    /// Its time field carries the shard amount per payout, which recalculate_bonus copies from
    /// profit.
    /// </summary>
    EffectAddShardInstant effectShards;
    SimpleEffect effect;

    BigNumber bonus = 1;

    /// <summary>
    /// Shards yielded per active second; the same value is shown in the floating text and tooltips.
    /// </summary>
    float profit = 0;

    /// <summary>
    /// Base charge and active durations in seconds; DisableAll restores the working copies below to
    /// these values.
    /// </summary>
    float INIT_CHARGING = 10;
    float INIT_ACTIVE = 10;

    float timeToCharge = 10;
    float timeOfActive = 10;

    Vector3 text_position;
    Color color;

    /// <summary>
    /// Experience earned from casts, waiting to be released over time by update.
    /// </summary>
    BigNumber exp_pool;
    bool abilityActive;
    float timerCharge;
    float timerActive;
    float timerTick;
    Image filler;

    void ThrowText()
    {
        GameManager.Instance.AnimatedText.TextUp(new BigNumber(profit).ToReadableString("F2"), text_position, color);
    }
    public override void Init()
    {
        base.Init();

        Name = "Arcanaworg";
        NameKey = PetNames.Arcanaworg;

        LevelReq = 90;

        Feature = "Increase profits with pet level and passive shards accumulation rate. Yields spell shards each second, after charging the ability, depends on level.";
        ExpDescription = "Gains experience with each spell cast.";
        Description = "Since the Void has become accessible for exploration and study, many wizards have been " +
            "traveling between the dimensions for extended periods alongside their loyal pets. The Spellhounds " +
            "proved to be susceptible to Void's perversive influence and many of them have become victims to various mutations. " +
            "The Arcanaworg is one of the stable examples, which has adapted to the harsh environment and grown stronger, " +
            "smarter and more powerful in process.";

        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Spellhound).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "20", "Intelligence ", true));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.spellcraft.parameter.Level, "50", "Spellcraft ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.Shards", "1e6", "Reach scroll shards collected ", true, default(BigNumber)));


        effectShards = new EffectAddShardInstant(1, null);
        effectShards.time = profit;

        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.add = 0;
        effect.mult = 1;

        // Subtracting (-1.2, 1) places the floating text 1.2 units right of and 1 unit below the
        // pet, with z flattened to 0.
        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1);
        text_position.z = 0;
        color = new Color(0f, 0.7058824f, 1f);

        exp_pool = 0;
        filler = GameManager.Instance.CurrentPet.AbilityFiller;
    }
    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        recalculate_bonus();
        SubscribeAP();
        GameManager.Instance.Scrolls.BaseProgress.OnChange += UpdateEffect;
        GameManager.Instance.Scrolls.OnCast += update_exp;
        // Integer division shortens the charge by 1 s per full 20 levels, so level 130 gives 10 −
        // 6 = 4 s, and from level 200 the charge time is 0. Unlike the recompute after each active
        // phase, ChargeAbilityBoost is not applied here.
        timeToCharge = INIT_CHARGING - Level.ValueInt / 20;
        if (timeToCharge < 0) timeToCharge = 0;
        timerTick = 0;
        timerActive = timerCharge = 0;
        UpdateEffect();
        effect.Apply();
    }
    public override void update()
    {
        // Releases a tenth of the pool per second plus 1 per second, scaled by frame time. A pool
        // of 1000 and a 0.02 s frame release (100 + 1) × 0.02 = 2.02. Draining continues only
        // while the pool is positive.
        if (BigNumber.Sign(exp_pool) == 1)
        {
            BigNumber exp_let = (exp_pool * 0.1 + 1) * Time.deltaTime;
            AddExpConst(exp_let);
            exp_pool -= exp_let;
        }
        // Runs every frame, even when the ability is off, so the shard amount tracks changes in
        // level and ability power.
        update_effect();
        if (!ShardsIsOn)
            return;
        if (abilityActive)
        {
            // While active, shards are paid once per full second; decrementing the tick timer
            // instead of zeroing it keeps the leftover fraction.
            if (timerTick >= 1)
            {

                recalculate_bonus();
                effectShards.Apply();
                ThrowText();
                timerTick--;
            }
            timerTick += Time.deltaTime;
            // End of the active phase: the pet returns to charging with a white bar. Here the
            // charge time is divided by ChargeAbilityBoost; for example, level 100 with boost 2
            // gives (10 − 5) / 2 = 2.5 s.
            if (timerActive >= timeOfActive)
            {
                abilityActive = false;
                filler.color = Color.white;
                timerActive = 0;
                timerTick = 0;
                timeToCharge = (INIT_CHARGING - Level.ValueInt / 20) / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;
                if (timeToCharge < 0) timeToCharge = 0;
            }
            else
            {
                // The bar empties from 1 to 0 over the active phase.
                filler.fillAmount = 1 - timerActive / timeOfActive;
                timerActive += Time.deltaTime;
            }
        }
        else
        {
            // If timeToCharge is 0, this fires at once with timerCharge at 0, so the fill division
            // below never runs with a zero divisor.
            if (timerCharge >= timeToCharge)
            {
                abilityActive = true;
                filler.color = Color.cyan;
                timerCharge = 0;
            }
            else
            {
                // The bar fills from 0 to 1 while charging.
                filler.fillAmount = timerCharge / timeToCharge;
                timerCharge += Time.deltaTime;
            }

        }
    }

    void update_exp(Spell spell = null)
    {
        // Only shard-building spells give experience, scaled by the spell's FullBuild through
        // ExpBonus.
        if (spell.ShardsBuilding)
        {
            exp_pool += ExpBonus.ApplyModOnVar(spell.FullBuild);
        }

    }

    void recalculate_bonus()
    {
        // Shards per second grow as 3.8 × level^1.25 × ability power; level 100 at power 1 gives
        // 3.8 × 3162 ≈ 12,017.
        BigNumber shards = 3.80f * Mathf.Pow(Level.ValueInt, 1.25f);
        shards *= AbilityPower.Value;
        // Above 1e6 the excess is damped to its fourth root, so a raw value of 1e6 + 1e8 becomes
        // 1e6 + 100.
        if (shards > 1e6)
        {
            profit = 1e6f;
            shards -= 1e6;
            profit += shards.Pow(0.25).ToFloat();
        } 
        else {
            profit = shards.ToFloat();
        }

        effectShards.time = profit;
    }

    void update_effect()
    {
        recalculate_bonus();
        effectShards.Update();
    }

    public override void UpdateEffect()
    {
        // The profit multiplier scales with base scroll progress and pet level: progress 2, level
        // 10 (10^1.2 ≈ 15.85) and power 1 give 1 + 5 × 0.01 × 15.85 ≈ 1.79.
        bonus = 1 + 5 * (GameManager.Instance.Scrolls.BaseProgress.Value / 200) * Level.Value.Pow(1.2f) * GetAbilityPower();
        effect.mult = bonus;
        effect.Update();
    }

    public override void DisableAll()
    {
        exp_pool = 0;
        GameManager.Instance.Scrolls.OnCast -= update_exp;
        GameManager.Instance.Scrolls.BaseProgress.OnChange -= UpdateEffect;
        UnsubscribeAP();
        abilityActive = false;
        filler.color = Color.white;
        filler.fillAmount = 0;
        timerActive = timerCharge =0;

        // Restores base durations, then resets and hides the bar so no stale progress stays on
        // screen.
        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);

        effect.Delete();
    }

    public override string Tips_text()
    {
        StringBuilder text = new StringBuilder();
        text.Append(base.Tips_text());
        text.Append("Increase profits by ");
        text.Append(GetBonusMult(bonus));
        text.AppendLine(". Increases with pet's level and passive shards accumulation rate.");
        text.Append("Charging time of the ability ");
        text.Append(GetBonusAdditive(timeToCharge));
        text.Append(" seconds. On activation yields ");
        text.Append(GetBonusAdditive(profit));
        text.Append(" spell shards each sec for ");
        text.Append(GetBonusAdditive(timeOfActive));
        text.Append(" seconds. ");
        text.Append("Charging time decreased for each 20 levels."); 
        text.AppendLine("Gains experience with each spell cast. Experience gained scales with spell's shard cost.");
        text.Append(AdditionalDescription());
        return text.ToString();
    }
    public override string Progress_Text()
    {
        StringBuilder text = new StringBuilder();
        // Shows the time left in whichever phase is running; the charge countdown uses the current
        // timeToCharge, which may already include ChargeAbilityBoost.
        if (!abilityActive)
        {
            text.Append("Time to activation ");
            text.Append((timeToCharge - timerCharge).ToString("F2"));
            text.AppendLine(" sec");
            text.Append("Will yields ");
            text.Append(new BigNumber(profit).ToReadableString("F0"));
            text.Append(" spell shards each sec for ");
            text.Append(timeOfActive.ToString("F2"));
            text.Append(" sec.");
        }
        else
        {
            text.Append("Time left ");
            text.Append((timeOfActive - timerActive).ToString("F2"));
            text.AppendLine(" sec");
            text.Append("Yields ");
            text.Append(new BigNumber(profit).ToReadableString("F0"));
            text.Append(" spell shards each sec.");
        }
        return text.ToString();
    }
}
