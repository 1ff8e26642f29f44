/*
 * Boosts the multiplier on Reborn.SoulPower and gains experience by eating shards from
 * shard-building spells. Each whole second, update_exp takes shards from every qualifying scroll
 * into exp_pool, and update then moves that pool into experience a little each frame. The effect
 * is applied, updated and deleted only while the Reborn power multiplier is nonzero, and
 * UpdateEffect re-runs whenever total experience changes.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Devourer : Pet {

    private SimpleEffect effect;
    private float time_update;
    private bool applied;
    private BigNumber exp_pool;
    private BigNumber bonus = 1.0;

    public Devourer() {
    }


    public override void Init() {
        base.Init();

        Name = "Devourer";
        NameKey = PetNames.Devourer;
        LevelReq = 40;
        Feature = "Increase Mysteries power percentage based on Pet experience and multiplied by Pet level.";
        ExpDescription = "Periodically consumes shards from active spells, depending on average value of passive generation of shards from EACH spell. Gains experience based on number of Spell Shards consumed.";
        Description = "A creature made manifest by humanity's fears. While normally feeding on dreams and nightmares, brought to reality it consumes spell shards instead. Increases Mysteries power percentage. Doesn't gain experience offline";

        Conditions2Unlock.Add(new ConditionUnlockSpellUse(Spells.VoidLure, "50", "Use Void Lure cast ", true));

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = Reborn.SoulPower;
        effect.parameter = null;
        effect.add = 0;
        effect.mult = 1;
        
        exp_pool = new BigNumber(0);
        
    }

    public override void ApplyEffects() {
        time_update = 0f;
        applied = true;
        UpdateEffect();
        // With a zero power multiplier the effect is never applied, though the bonus stays
        // subscribed to experience changes.
        if (GameManager.Instance.Reborn.power_mult != 0f) {
            effect.Apply();
        }
        TotalExp.OnChange += this.UpdateEffect;
        SubscribeAP();
    }

    public override void update() {
        if (!applied) {
            return;
        }

        time_update += Time.deltaTime ;

        // Whole seconds are consumed in one call, so a long frame still takes shards once for
        // every elapsed second.
        if (time_update >= 1f) {
            int sec = (int)time_update;
            time_update -= sec;
            update_exp(sec);
        }

        if (BigNumber.Sign(exp_pool) == 1) {
            // The drain rate is 10% of the pool plus 1 per second. For example, a pool of 100 with
            // a 0.02 s frame moves 0.22.
            BigNumber portion = (exp_pool * 0.1 + 1.0) * Time.deltaTime;
            AddExpConst(portion);
            exp_pool -= portion;
        }

    }

    private void update_exp(int sec = 1) {
        // Each scroll with a shard-building spell gives up a step of 45% of the base progress per
        // second. A fourteenth of what it yields is counted, boosted by ExpBonus and added to the
        // pool.
        float step = (float)GameManager.Instance.Scrolls.BaseProgress.Value.ToDouble() * 0.45f;
        float shards_consumed = 0f;
        for (int i = 0; i < sec; i++) {
            foreach (Scroll scroll in GameManager.Instance.Scrolls.Scrolls) {
                if (scroll.spell != null && scroll.spell.ShardsBuilding) {
                    shards_consumed += scroll.TakeShards(step)/14f;
                }
            }
            if(shards_consumed != 0f) {
                exp_pool += ExpBonus.ApplyModOnVar(shards_consumed);
                shards_consumed = 0f;
            }            
        }
    }

    public override void UpdateEffect() {
       
        if (GameManager.Instance.Reborn.power_mult != 0f) {
            // For example, a total experience of 1000 gives 1000^0.315, about 8.8. At level 2 with
            // power 1, the bonus is 1.25 + 0.05 × 8.8 × 2, which is about 2.13.
            bonus = 1.25 + 0.05f * TotalExp.Value.Pow(0.315) * Level.ValueInt * GetAbilityPower();
            effect.mult = bonus;
            effect.Update();
        }
    }

    public override void DisableAll() {
        TotalExp.OnChange -= this.UpdateEffect;
        UnsubscribeAP();
        if (GameManager.Instance.Reborn.power_mult != 0f) {
            effect.Delete();
        }
        applied = false;
        // Experience still waiting in the pool is dropped when the pet is disabled.
        exp_pool = 0;
    }

    public override string Tips_text() {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Increases mysteries power by "+ GetBonusMult(bonus)+". Depends on pet's level and experience.");
        sb.AppendLine(); 
        sb.Append("Each second consumes shards from chosen spells. Gains exp depending on shards' amount consumed.");
        sb.AppendLine();
        sb.Append("Doesn't get experience offline");
        sb.AppendLine();
        sb.Append(AdditionalDescription());
        return sb.ToString();
    }
}
