/*
 * Gives Profit a multiplier driven by the BatsInExile statistic, and charges over real game time
 * or by one whole charge per experiment. Applying adds one full timeToNext to the MBSpawner timer
 * and empties the charge. OnChoose applies the effect and subscribes ChargeDT to the real-time
 * tick and UpdateEffect to the statistic's change event. OnClear undoes all three, so the two
 * calls must stay paired.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class BatsSceptr : Weapon
    {
        BigNumber bonus;
        SimpleEffect effect;

        public BatsSceptr() : base() { }

        public override void Init()
        {
            Create(1021, 1);
            AddTier(0, 200, 200, 200, 200);
            AddTier(1, 350, 350, 350, 350);
            AddTier(2, 600, 600, 600, 600);
            AddTier(3, 900, 900, 900, 900);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("ABP", 0.3F);
            effect = new SimpleEffect(GameManager.Instance.Profit);
        }

        void UpdateEffect()
        {
            // The effect is removed, given a fresh mult, then applied again, so the multiplier
            // follows the current statistic each time it changes.
            effect.Delete();
            effect.mult = 1 + getBonus();
            effect.Apply();
        }

        public void ChargeDT(float dt)
        {
            if (Progress < 1)
            {
                // Charge grows by (Tier + 1)/3600 per second of dt: a full charge takes 3600
                // seconds at Tier 0 and 900 seconds at Tier 3.
                Progress += dt * (Tier + 1) / 3600;
                if (Progress > 1) Progress = 1;
            }
        }

        BigNumber getBonus()
        {
            // Bonus is the bat count raised to 1 + efficiency; e.g. 4 bats at efficiency 0.5 give
            // 4^1.5 = 8, so the Profit mult is 9.
            return Statistic.BatsInExile.Value.Pow(1 + GetEfficiency());
        }

        public override void OnChoose()
        {
            UpdateEffect();
            GameManager.Instance.GameTickReal += ChargeDT;
            Statistic.BatsInExile.OnChange += UpdateEffect;
        }

        public override void OnClear()
        {
            GameManager.Instance.GameTickReal -= ChargeDT;
            Statistic.BatsInExile.OnChange -= UpdateEffect;
            effect.Delete();
        }

        public void OnExperiment()
        {
            // Each experiment adds a whole charge here, and unlike ChargeDT there is no clamp at
            // 1.
            Progress++;
        }

        public override void Apply()
        {
            GameManager.Instance.MBSpawner.timer += GameManager.Instance.MBSpawner.timeToNext;
            Progress = 0;
            base.Apply();
        }

        public override string GetDescription()
        {
            // #1 shows the bonus as a percent with two decimals; #2 shows the integer bat count.
            return AbilityDescription.Replace("#1", Bonus(getBonus() * 100, "F2")).
                Replace("#2", "collected " + Statistic.BatsInExile.ValueInt);
        }
    }
}
