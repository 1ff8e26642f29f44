/*
 * A tier-2 pet that requires a level-100 Devourer and minimum intelligence and empathy. While
 * reborn power_mult is nonzero, it multiplies soul power by a bonus that grows with the pet's
 * total experience, level and ability power, recalculated when total experience changes. Each
 * whole second, update takes shards from shard-building spells and removes levels from random
 * owned mana sources. Both feed an experience pool that is paid out gradually each frame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Hungerer : Pet
{
    SimpleEffect effect;

    float time_update;
    bool applied;

    BigNumber exp_pool;
    BigNumber prev_vmana;

    BigNumber bonus = 1;
    int consume;
    public int consumeMod;

    public Hungerer() { }

    public override void Init()
    {
        base.Init();

        Name = "Hungerer";
        NameKey = PetNames.Hungerer;
        LevelReq = 94;
        Feature = "Increase Mysteries power percentage based on Pet experience and multiplied by Pet level.";
        ExpDescription = "Periodically consumes shards from active spells, depending on average value of passive generation of shards from EACH spell. Periodically consumes mana sources. Gains experience based on number of Spell Shards or mana sources consumed.";
        Description = "The Hungerer is a deviation of the Devourer, result of bringing those from the Void into the physical plane. When enough adaptation took place, the creatures discovered that almost everything made from mana can be consumed as a food source, grown in size and appetite. These not only consume spellshards, but also manasources, but grow faster and stronger.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        // Looks up the Devourer entry by NameKey; Find returns null if none exists, and .Pet on
        // that would throw.
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Devourer).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "50", "Intelligence "));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.empathy.parameter.Level, "25", "Empathy "));

        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.Shards", "5e5", "Reach scroll shards collected "));
        Conditions2Unlock.Add(new ConditionChallenge(121));

        consumeMod = 1;

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = Reborn.SoulPower;
        effect.parameter = null;
        effect.add = 0;
        effect.mult = 1;

        exp_pool = new BigNumber(0);
        consume = 0;
    }

    public override void ApplyEffects()
    {
        time_update = 0;

        applied = true;
        UpdateEffect();
        // Apply, Update and Delete are all guarded by the same power_mult check, so the effect
        // only exists while that value is nonzero.
        if (GameManager.Instance.Reborn.power_mult != 0)
        {
            effect.Apply();
        }

        TotalExp.OnChange += UpdateEffect;
        SubscribeAP();
    }

    public override void UpdateEffect()
    {
        if(GameManager.Instance.Reborn.power_mult != 0)
        {
            // Example: total experience 1e4 gives 10^1.8 ≈ 63.1, level 16 gives 4, so with ability
            // power 1 the bonus is 1.25 + 25 * 63.1 * 4 ≈ 6311x.
            bonus = 1.25 + 25 * TotalExp.Value.Pow(0.45) * Level.Value.Pow(0.5) * GetAbilityPower();
            effect.mult = bonus;
            effect.Update();
        }
    }

    public override void update()
    {
        if (!applied)
            return;

        time_update += Time.deltaTime;

        if (time_update >= 1)
        {
            // Whole seconds are passed on and the fraction carries to the next frame.
            int sec = (int)time_update;
            time_update -= sec;
            update_exp(sec);
        }

        if (BigNumber.Sign(exp_pool) == 1)
        {
            // Pays out 10% of the pool per second plus 1 per second, stopping once the pool is no
            // longer positive.
            BigNumber exp = (exp_pool * 0.1 + 1) * Time.deltaTime;
            AddExpConst(exp);
            exp_pool -= exp;
        }
    }

    void update_exp(int sec = 1)
    {
        // The per-scroll take is 30% of the scrolls' base progress, fixed for all seconds in this
        // call.
        float value = (float)GameManager.Instance.Scrolls.BaseProgress.Value.ToDouble() * 0.3f;
        float taken = 0;
        for (int i = 0; i < sec; i++)
        {
            foreach (Scroll item in GameManager.Instance.Scrolls.Scrolls)
            {
                if (item.spell != null)
                {
                    if (item.spell.ShardsBuilding)
                        taken += item.TakeShards(value);
                }
            }
            if (taken != 0)
            {
                // The shards actually taken, not the requested amount, become experience.
                exp_pool += ExpBonus.ApplyModOnVar(taken);
                taken = 0;
            }
        }

        //Каждые 40 уровней +1 пожирает мана источник
        consume = Mathf.CeilToInt(Level.ValueInt / 40f) * consumeMod;
        for (int i = 0; i < consume; i++)
        {
            //Поиск построек с уровнем бьольше 0
            if (Statistic.TotalBuildings.ValueInt > 0)
            {
                List<BuildingVisual> owned = GameManager.Instance.Buildings.FindAll(x => x.building.Level.ValueInt > 0);
                owned[UnityEngine.Random.Range(0, owned.Count)].building.Level.Change(-1, 1);
                Statistic.TotalBuildings.Change(-1);

                // Each consumed source adds a flat 1000 experience to the pool before ExpBonus.
                exp_pool += ExpBonus.ApplyModOnVar(1000);
            }
        }
    }

    public override void DisableAll()
    {
        TotalExp.OnChange -= UpdateEffect;
        UnsubscribeAP();
        // Detaches the current pet's Restart from the hero's OnSelect event.
        GameManager.Instance.CurrentHero.OnSelect -= GameManager.Instance.CurrentPet.Restart;
        if (GameManager.Instance.Reborn.power_mult != 0)
        {
            effect.Delete();
        }
        applied = false;

        exp_pool = 0;
    }

    //Описание
    public override string Tips_text()
    {
        StringBuilder tip = new StringBuilder();
        tip.Append(base.Tips_text());

        tip.Append("Increases mysteries power by ");
        tip.Append(GetBonusMult(bonus));
        tip.AppendLine(". Depends on pet's level and experience.");
        tip.AppendLine("Each second consumes shards from chosen spells. Gains exp depending on shards' amount consumed.");
        tip.Append("Each second consumes ");
        tip.Append(GetBonusAdditive(consume));
        tip.Append(" mana sources.");
        tip.AppendLine("Doesn't get experience offline");

        tip.Append(AdditionalDescription());
        return tip.ToString();
    }
}
