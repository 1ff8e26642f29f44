/*
 * Runs a repeating charge-then-active cycle for a pet. Once charged, it raises eight character
 * attributes by a level-based bonus and gives one randomly chosen attribute an extra boost. When
 * the active time runs out, it removes those boosts and starts charging again. ApplyEffects must
 * run after Init: it sets the charge time, resets both timers and applies a permanent
 * level-reduction effect tied to the highest pet level seen. After that, update drives the cycle
 * each frame. Each activation adds experience to a pool, and update pays the pool out gradually.
 * DisableAll reverses any active boost and the level reduction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Geode : Pet
{
    /// <summary>
    /// Holds one effect per entry of attributes, built on that attribute's Level in the same order,
    /// so index i in both lists refers to the same attribute.
    /// </summary>
    List<SimpleEffect> effects;
    SimpleEffect levelReduction;

    int bonus;
    bool abilityActive;

    Vector3 text_position;
    Color color;
    /// <summary>
    /// Holds experience earned by activations; update pays it out over time instead of all at once,
    /// and DisableAll clears it.
    /// </summary>
    BigNumber exp_pool;

    float timerCharge, timerActive;
    /// <summary>
    /// INIT_CHARGING and INIT_ACTIVE are the base times. timeToCharge and timeOfActive are
    /// recomputed from them on each charge and activation, and Init replaces the initial 10s.
    /// </summary>
    float INIT_CHARGING = 30, INIT_ACTIVE = 5, timeToCharge = 10, timeOfActive = 10;
    /// <summary>
    /// The randomly picked attribute gets bonus * weight on top of the shared bonus that every
    /// attribute in the list receives.
    /// </summary>
    int weight = 2;
    Image filler;

    List<CharacterAttribute> attributes;
    int id_buffed;
    /// <summary>
    /// Holds the highest pet level seen while applied. It is levelReduction's parameter, so the
    /// reduction scales with it and does not fall if the pet's level later drops.
    /// </summary>
    VariableInt maxLevel;

    public Geode() { }

    public override void Init()
    {
        base.Init();

        Name = "Geode";
        NameKey = PetNames.Geode;
        LevelReq = 55;
        Feature = "After charging the ability, temporarily increases attributes. Increase level reduction.";
        ExpDescription = "Gains experience with each activation of the ability, depending on amount of attribute points available or allocated.";
        Description = "The Geode is a semi-intelligent piece of rock formation, usually found within ruins of ancient magical structures. Traveling forth in time allowed them to be discovered in large quantities, and now they're being utilized to amplify a sorcerer's abilities.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Char.Total", "200", "Reach amount of attributes "));
        Conditions2Unlock.Add(new ConditionUnlockVariable(Statistic.UnlockedItems, "2", "Create items "));

        attributes = new List<CharacterAttribute>();
        attributes.Add(GameManager.Instance.AttributeManager.Panel.intelligence.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.insight.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.spellcraft.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.wisdom.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.dominance.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.patience.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.mastery.parameter);
        attributes.Add(GameManager.Instance.AttributeManager.Panel.empathy.parameter);

        effects = new List<SimpleEffect>();
        for (int i = 0; i < attributes.Count; i++)
        {
            // Each effect targets that attribute's level; its add is set to the current bonus on
            // every activation.
            SimpleEffect eff = new SimpleEffect(attributes[i].Level);
            effects.Add(eff);
        }

        maxLevel = new VariableInt(1);

        levelReduction = new SimpleEffect();
        levelReduction.target = GameManager.Instance.LevelReduction;
        levelReduction.add = 0.4f;
        levelReduction.mult = 0;
        levelReduction.parameter = maxLevel;

        //Абилка
        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;

        text_position = GameManager.Instance.CurrentPet.transform.position -
                        new Vector3(-1.2f, 1.0f, 0);
        text_position.z = 0;
        color = new Color(1.0f, 0.5f, 0.5f);

        exp_pool = new BigNumber(0);

        filler = GameManager.Instance.CurrentPet.AbilityFiller;
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;

        // Example: with AbilityPower 1, 30 / (1 + 1) gives a 15 s first charge. The clamp below
        // keeps the charge at 1 s or more however large the power gets.
        timeToCharge = INIT_CHARGING / (1 + AbilityPower.Value.Pow(0.15f)).ToFloat();
        timerActive = timerCharge = 0;
        if (timeToCharge < 1)
            timeToCharge = 1;

        // maxLevel is set before Apply so the first application already uses the current pet
        // level.
        maxLevel.SetValue(GameManager.Instance.CurrentPet.Level.ValueInt);
        levelReduction.Apply();
    }

    public override void update()
    {
        // Each frame pays out 10% of the pool per second plus 1 per second. For example, a pool of
        // 2450 yields about 246 experience over one second. Paying stops once the pool is no
        // longer positive.
        if (BigNumber.Sign(exp_pool) == 1)
        {
            BigNumber exp = (exp_pool * 0.1 + 1) * Time.deltaTime;
            AddExpConst(exp);
            exp_pool -= exp;
        }

        // Only new highs are tracked, so levelReduction is refreshed just when the record level is
        // beaten.
        if (GameManager.Instance.CurrentPet.Level.ValueInt > maxLevel.ValueInt)
        {
            maxLevel.SetValue(GameManager.Instance.CurrentPet.Level.ValueInt);
            levelReduction.Update();
        }

        //Абилка
        if (abilityActive)
        {
            // The timer is advanced after this check, so a phase ends on the first frame after its
            // time is reached. The next phase then starts with that frame's deltaTime already
            // counted.
            if (timerActive >= timeOfActive)
            {
                abilityActive = false;

                remove_effect();
                timerActive = 0;
            }
            else
                filler.fillAmount = 1 - timerActive / timeOfActive;

            timerActive += Time.deltaTime;
        }
        else
        {
            if (timerCharge >= timeToCharge)
            {
                abilityActive = true;

                apply_effects();
                timerCharge = 0;
            }
            else
                filler.fillAmount = timerCharge / timeToCharge;

            timerCharge += Time.deltaTime;
        }
    }

    void apply_effects()
    {
        // Example: pet level 100 gives 100^0.9 ≈ 63.1, / 1.85 ≈ 34, so bonus 35. Above 100 the
        // growth slows to a square root, so a raw 200 becomes 100 + 10 = 110.
        bonus = 1 + (int)(Mathf.Pow(Level.ValueInt, 0.9f) / 1.85f);
        if (bonus > 100)
            bonus = 100 + (int)Mathf.Pow(bonus - 100, 0.5f);

        // Example, assuming ability power 1: at level 100, 100^0.35 ≈ 5.01, so 5 * (1 + 1 + 5.01)
        // ≈ 35 s. The check below caps the duration at 120 s.
        timeOfActive = INIT_ACTIVE * (1 + GetAbilityPower().Pow(0.1f) + (Level.Value).Pow(0.35f)).ToFloat();

        // Range with int bounds excludes the upper bound, so id_buffed is a valid index. It and
        // bonus must stay unchanged until remove_effect undoes exactly this change.
        id_buffed = UnityEngine.Random.Range(0, attributes.Count);
        attributes[id_buffed].Level.Change(bonus * weight);
        if (timeOfActive > 120)
            timeOfActive = 120;

        for (int i = 0; i < effects.Count; i++)
        {
            effects[i].add = bonus;
            effects[i].Apply();
        }

        // Experience grows with total attributes and the square of the duration. For example, 200
        // total attributes and 35 s give 200 * 1225 / 100 = 2450 before ExpBonus.
        exp_pool += ExpBonus.ApplyModOnVar(GameManager.Instance.AttributeManager.Total.ValueInt * timeOfActive * timeOfActive / 100);
        filler.color = color;
    }

    void remove_effect()
    {
        // Subtracts the same bonus * weight that apply_effects added. bonus and id_buffed are only
        // written on activation.
        attributes[id_buffed].Level.Change(-bonus * weight);
        for (int i = 0; i < effects.Count; i++)
            effects[i].Delete();

        // Charges after the first also get shorter with pet level: level 100 with AbilityPower 1
        // gives 30 / (1 + 1 + 10) = 2.5 s.
        timeToCharge = INIT_CHARGING / (1 + AbilityPower.Value.Pow(0.15f) + Level.Value.Pow(0.5f)).ToFloat();
        if (timeToCharge < 1)
            timeToCharge = 1;

        filler.color = Color.white;
    }

    public override void DisableAll()
    {
        exp_pool = 0;
        // The random-attribute boost and the per-attribute effects are reversed only if an
        // activation is in progress; otherwise remove_effect already ran when the last activation
        // ended.
        if (abilityActive)
            remove_effect();
        levelReduction.Delete();

        //Абилка
        abilityActive = false;
        filler.color = Color.white;
        filler.fillAmount = 0;
        timerActive = timerCharge = 0;
        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;

        if (GameManager.Instance.ChallengeManager.GeodeRecheck())
            GameManager.Instance.Scrolls.RecheckSpells();

        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    public override string Tips_text()
    {
        System.Text.StringBuilder tip = new System.Text.StringBuilder();
        tip.Append(base.Tips_text());

        tip.Append("Charging time of the ability ");
        tip.Append(GetBonusAdditive(timeToCharge));
        tip.Append(" seconds. On activation temporarily increases all attributes by ");
        tip.Append(GetBonusAdditive(bonus));
        tip.Append(" and a randomly selected attribute by ");
        tip.Append(GetBonusAdditive(bonus * weight));
        tip.Append(" for ");
        tip.Append(GetBonusAdditive(timeOfActive));
        tip.Append(" seconds.");
        tip.AppendLine(" Time depends on level and pet ability power.");

        tip.Append("Increase level reduction by ");
        // Shows 0.4 * maxLevel, truncated to an int; maxLevel 50 shows 20.
        tip.AppendLine(GetBonusAdditive((levelReduction.add * maxLevel.ValueInt).ToInt()));

        tip.AppendLine("Gains experience with each activation of the ability, depending on amount of attribute points available or allocated.");

        tip.Append(AdditionalDescription());
        return tip.ToString();
    }

    public override string Progress_Text()
    {
        System.Text.StringBuilder progress = new System.Text.StringBuilder();

        if (!abilityActive)
        {
            progress.Append("Time to activation ");
            progress.Append((timeToCharge - timerCharge).ToString("F2"));
            progress.AppendLine(" sec");

            progress.Append("Will increase all attributes by ");
            // While charging, this is the bonus from the previous activation (0 before the first),
            // because bonus is recalculated only when the ability fires.
            progress.Append(bonus);
            progress.Append(" for ");
            progress.Append(timeOfActive.ToString("F2"));
            progress.Append(" sec");
        }
        else
        {
            progress.Append("Time left ");
            progress.Append((timeOfActive - timerActive).ToString("F2"));
            progress.AppendLine(" sec");

            progress.Append("Increases all attributes by ");
            progress.Append(bonus);
            progress.Append(" and ");
            progress.Append(attributes[id_buffed].Key.ToString());
            progress.Append(" additionally by ");
            progress.Append(bonus*weight);
        }

        return progress.ToString();
    }
}
