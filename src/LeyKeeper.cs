/*
 * Runs a timed ability cycle and two constant effects for this pet. After ApplyEffects, update is
 * called every frame. It drains exp_pool into experience and keeps the level-reduction effect tied
 * to the highest pet level seen. It re-scales profit from the level of the building with the
 * smallest profit share. It then alternates between charging and active phases, moving the ability
 * filler between them. An activation (apply_effects) raises every listed attribute by bonus and
 * one random attribute further by bonus * weight. remove_effect undoes exactly that change, so the
 * two must stay paired. DisableAll reverses any live activation before resetting timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeyKeeper : Pet
{
    /// <summary>
    /// One entry per element of attributes, in the same order, each targeting that attribute's
    /// Level; their add is overwritten with bonus on every activation.
    /// </summary>
    private List<SimpleEffect> effects;
    private SimpleEffect profit;
    private SimpleEffect levelReduction;
    /// <summary>
    /// Attribute bonus of the current or last activation; it stays 0 until the first activation,
    /// which Progress_Text shows while charging.
    /// </summary>
    private int bonus;

    private bool abilityActive;
    /// <summary>
    /// Source level used for the last profit recompute; ApplyEffects sets it to -1 so the first
    /// update always recomputes.
    /// </summary>
    private int prev_building;
    private BigNumber profit_bonus;

    private Vector3 text_position;
    private Color color;
    /// <summary>
    /// Experience granted on activation but paid out gradually by update instead of at once.
    /// </summary>
    private BigNumber exp_pool;

    private float timerCharge;
    private float timerActive;
    /// <summary>
    /// Base charge and active durations in seconds, and the values DisableAll restores.
    /// </summary>
    private float INIT_CHARGING = 30;
    private float INIT_ACTIVE = 5;
    private float timeToCharge = 10;
    private float timeOfActive = 10;
    private Image filler;
    /// <summary>
    /// Extra multiple of bonus given to the randomly picked attribute on top of the shared bonus.
    /// </summary>
    private int weight = 2;
    List<CharacterAttribute> attributes;
    /// <summary>
    /// Index into attributes chosen on activation; remove_effect relies on it being unchanged until
    /// the ability ends.
    /// </summary>
    int id_buffed;

    /// <summary>
    /// Highest pet level seen since ApplyEffects; it is the parameter of levelReduction.
    /// </summary>
    VariableInt maxLevel;

    public LeyKeeper()
    {
    }
    public override void Init()
    {
        base.Init();
        Name = "Ley Keeper";
        NameKey = PetNames.LeyKeeper;
        LevelReq = 96;
        Feature = "After charging the ability, temporarily increases attributes. Increase level reduction. Increase profits with amount of sources with smallest production.";
        ExpDescription = "Gains experience with each activation of the ability, depending on amount of attribute points available or allocated.";
        Description = "The Ley Keepers are the ancient guardian spirits of the Nexi, existing between planes and watching over the world's balance of Ley energies. A skilled wizard can utilize their abilities to attain power unavailable to him otherwise.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Geode).Pet;
        reqPetLevel = 100;
        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "75", "Intelligence "));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.spellcraft.parameter.Level, "25", "Spellcraft "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Char.Total", "200", "Reach amount of attributes "));
        Conditions2Unlock.Add(new ConditionUnlockVariable(Statistic.UnlockedItems, "20", "Create items "));

        attributes = new List<CharacterAttribute>()
                        {
                            GameManager.Instance.AttributeManager.Panel.intelligence.parameter,
                            GameManager.Instance.AttributeManager.Panel.insight.parameter,
                            GameManager.Instance.AttributeManager.Panel.spellcraft.parameter,
                            GameManager.Instance.AttributeManager.Panel.wisdom.parameter,
                            GameManager.Instance.AttributeManager.Panel.dominance.parameter,
                            GameManager.Instance.AttributeManager.Panel.patience.parameter,
                            GameManager.Instance.AttributeManager.Panel.mastery.parameter,
                            GameManager.Instance.AttributeManager.Panel.empathy.parameter
                        };
        effects = new List<SimpleEffect>();
        for (int i = 0; i < attributes.Count; i++)
        {
            SimpleEffect e = new SimpleEffect(attributes[i].Level);
            effects.Add(e);
        }
        maxLevel = new VariableInt(1);
        // add 0.45 with parameter maxLevel is shown in Tips_text as 0.45 * maxLevel, e.g. pet
        // level 100 gives 45.
        levelReduction = new SimpleEffect();
        levelReduction.target = GameManager.Instance.LevelReduction;
        levelReduction.add = 0.45f;
        levelReduction.mult = 0;
        levelReduction.parameter = maxLevel;

        profit = new SimpleEffect(GameManager.Instance.Profit);
        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;
        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1, 0);
        text_position.z = 0;
        color = new Color(1, 0.5f, 0.5f);
        exp_pool = 0;
        filler = GameManager.Instance.CurrentPet.AbilityFiller;
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        // Charge time shrinks with ability power, e.g. power 1 gives 30 / (1 + 1) = 15 s; it is
        // clamped to at least 1 s below.
        timeToCharge = INIT_CHARGING / (1 + AbilityPower.Value.Pow(0.15f)).ToFloat();
        timerActive = timerCharge = 0;
        if (timeToCharge < 1)
        {
            timeToCharge = 1;
        }
        // Seeds maxLevel before Apply so the reduction starts at the current level.
        maxLevel.SetValue(GameManager.Instance.CurrentPet.Level.ValueInt);
        levelReduction.Apply();
        
        prev_building = -1;
        profit.Apply();
    }

    public override void update()
    {
        // Pays 10% of the pool plus 1 per second, scaled by frame time, e.g. pool 1000 at 0.02 s
        // pays (100 + 1) * 0.02 = 2.02.
        if (BigNumber.Sign(exp_pool) == 1)
        {
            BigNumber exp = (exp_pool * 0.1 + 1) * Time.deltaTime;
            AddExpConst(exp);
            exp_pool -= exp;
        }
        // maxLevel only ever rises here, so a level drop never shrinks the reduction.
        if (GameManager.Instance.CurrentPet.Level.ValueInt > maxLevel.ValueInt)
        {
            maxLevel.SetValue(GameManager.Instance.CurrentPet.Level.ValueInt);
            levelReduction.Update();
        }
        // Min throws if Buildings is empty; with ties, Find returns the first building with the
        // minimum share.
        double min = GameManager.Instance.Buildings.Min(x => x.PartOfProfit);
        int sourceLevel = GameManager.Instance.Buildings.Find(x => x.PartOfProfit == min).building.Level.ValueInt;
        // Recomputed only when that building's level changes, so a change in ability power alone
        // does not refresh the multiplier.
        if (prev_building != sourceLevel)
        {
            // E.g. source level 16 and ability power 1 give 1 + sqrt(16) * 1 = 5.
            profit_bonus = 1 + 1 * new BigNumber(sourceLevel).Pow(0.5) * GetAbilityPower().Pow(0.25);
            profit.mult = profit_bonus;
            profit.Update();
            prev_building = sourceLevel;
        }

        if (abilityActive)
        {

            // When the active time runs out, the bonus is removed; otherwise the filler drains
            // from full to empty.
            if (timerActive >= timeOfActive)
            {
                abilityActive = false;
                remove_effect();
                timerActive = 0;
            }
            else
            {
                filler.fillAmount = 1 - timerActive / timeOfActive;
            }
            timerActive += Time.deltaTime;
        }
        else
        {
            // When charging completes, the ability fires; otherwise the filler rises from 0 to 1.
            if (timerCharge >= timeToCharge)
            {
                abilityActive = true;
                apply_effects();
                timerCharge = 0;
            }
            else
            {
                filler.fillAmount = timerCharge / timeToCharge;
            }
            timerCharge += Time.deltaTime;
        }

    }

    private void apply_effects()
    {
        // E.g. pet level 100: 100^0.9 ≈ 63.1, / 1.65 ≈ 38.2, truncated to 38, so bonus is 39.
        bonus = 1 + (int)(Mathf.Pow(Level.ValueInt, 0.9f) / 1.65f);
        if (bonus > 150)
        {
            // Past 150 only the square root of the excess is added, e.g. 200 becomes 150 + 7 =
            // 157.
            bonus = 150 + (int)(Mathf.Pow(bonus - 150, 0.5f));
        }
        // E.g. power 1 and level 100: 5 * (1 + 1 + 100^0.35 ≈ 5.01) ≈ 35 s, capped at 120 s below.
        timeOfActive = INIT_ACTIVE * (1 + GetAbilityPower().Pow(0.1f) + Level.Value.Pow(0.35f)).ToFloat();
        id_buffed = UnityEngine.Random.Range(0, attributes.Count);
        attributes[id_buffed].Level.Change(bonus * weight);
        if (timeOfActive > 120)
        {
            timeOfActive = 120;
        }
        for (int i = 0; i < effects.Count; i++)
        {
            effects[i].add = bonus;
            effects[i].Apply();
        }
        // Uses the capped duration squared, e.g. 200 attribute points for 35 s queue 200 * 1225 /
        // 100 = 2450 before the experience modifier.
        exp_pool += ExpBonus.ApplyModOnVar((GameManager.Instance.AttributeManager.Total.ValueInt * timeOfActive * timeOfActive / 100f));
        filler.color = color;
    }

    private void remove_effect()
    {
        // Subtracts the same amount added in apply_effects from the same attribute, keeping its
        // level balanced.
        attributes[id_buffed].Level.Change(-bonus * weight);
        for (int i = 0; i < effects.Count; i++)
        {
            effects[i].Delete();
        }
        // From the second cycle on, level also shortens charging, e.g. power 1 and level 100 give
        // 30 / (1 + 1 + 10) = 2.5 s.
        timeToCharge = INIT_CHARGING / (1 + AbilityPower.Value.Pow(0.15f) + Level.Value.Pow(0.5)).ToFloat();
        if (timeToCharge < 1)
        {
            timeToCharge = 1;
        }
        filler.color = Color.white;
    }

    public override void DisableAll()
    {
        exp_pool = 0;
        // A live activation must be reversed before the flag is cleared, or the raised attribute
        // levels would remain.
        if (abilityActive == true)
        {
            remove_effect();
        }
        levelReduction.Delete();
        profit.Delete();
        abilityActive = false;
        filler.color = Color.white;
        filler.fillAmount = 0;
        timerActive = timerCharge = 0;
        timeToCharge = INIT_CHARGING;
        timeOfActive = INIT_ACTIVE;
        if (GameManager.Instance.ChallengeManager.GeodeRecheck())
        {
            GameManager.Instance.Scrolls.RecheckSpells();
        }
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Charging time of the ability ");
        sb.Append(GetBonusAdditive(timeToCharge));
        sb.Append(" seconds. On activation temporarily increases all attributes by ");
        sb.Append(GetBonusAdditive(bonus));
        sb.Append(" and a randomly selected attribute by ");
        sb.Append(GetBonusAdditive(bonus * 2));
        sb.Append(" for ");
        sb.Append(GetBonusAdditive(timeOfActive));
        sb.Append(" seconds.");
        sb.AppendLine(" Time depends on level and pet ability power.");
        sb.Append("Increase level reduction by ");
        sb.AppendLine(GetBonusAdditive((levelReduction.add * maxLevel.ValueInt).ToInt()));
        sb.Append("Increase profits by ");
        sb.Append(GetBonusMult(profit_bonus));
        sb.AppendLine(". Increases with amout of sources with smallest production.");
        sb.AppendLine("Gains experience with each activation of the ability, depending on amount of attribute points available or allocated.");


        sb.Append(AdditionalDescription());

        return sb.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder sb = new StringBuilder();
        if (!abilityActive)
        {
            sb.Append("Time to activation ");
            sb.Append((timeToCharge - timerCharge).ToString("F2"));
            sb.AppendLine(" sec");
            sb.Append("Will increase all attributes by ");
            sb.Append(bonus);
            sb.Append(" for ");
            sb.Append(timeOfActive.ToString("F2"));
            sb.Append(" sec");
        }
        else
        {
            sb.Append("Time left ");
            sb.Append((timeOfActive - timerActive).ToString("F2"));
            sb.AppendLine(" sec");
            sb.Append("Increases all attributes by ");
            sb.Append(bonus);
            sb.Append(" and ");
            sb.Append(attributes[id_buffed].Key.ToString());
            sb.Append(" additionally by ");
            sb.Append(bonus * weight);
        }

        return sb.ToString();
    }
}
