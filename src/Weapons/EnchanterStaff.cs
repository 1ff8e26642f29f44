/*
 * Raises the enchanting bonus by a percent that grows with tier, and counts crafting experiments
 * as charges. Applying turns the charges into enchanting dust. OnChoose applies the effect and
 * subscribes OnExperiment to the gambling window's experiment event; OnClear unsubscribes it and
 * deletes the effect.
 */
using System;
using UnityEngine;
using Scrolls;
using System.Text;

namespace Weapons
{
    public class EnchanterStaff : Weapon
    {
        BigNumber bonus;
        SimpleEffect effect;

        public EnchanterStaff() : base() { }

        public override void Init()
        {
            Create(1020, 1);
            AddTier(0, 200, 200, 200, 200);
            AddTier(1, 350, 350, 350, 350);
            AddTier(2, 600, 600, 600, 600);
            AddTier(3, 900, 900, 900, 900);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("EDust", 0.01F);
            effect = new SimpleEffect(GameManager.Instance.Resources.EnchantingBonus);
        }

        void UpdateEffect()
        {
            effect.Delete();
            // getBonus is a percent here, so the mult is 1 + bonus/100.
            effect.mult = 1 + getBonus() / 100;
            effect.Apply();
        }

        BigNumber getBonus()
        {
            // Base 5 raised to 1 + Tier/4: Tier 0 gives 5, Tier 2 gives 5^1.5 ≈ 11.18 and Tier 4
            // gives 25.
            return new BigNumber(5).Pow(1 + Tier * 0.25F);
        }

        public override void OnChoose()
        {
            UpdateEffect();
            GameManager.Instance.Craft.window.gambling.OnExperiment += OnExperiment;
        }

        public override void OnClear()
        {
            GameManager.Instance.Craft.window.gambling.OnExperiment -= OnExperiment;
            effect.Delete();
        }

        public void OnExperiment()
        {
            Progress++;
        }

        public override void Apply()
        {
            // The effect is refreshed first so it uses the current Tier.
            UpdateEffect();
            // Dust paid is bonus × charges, truncated to an int; e.g. 3 experiments at Tier 0 give
            // 15.
            GameManager.Instance.Craft.GiveEnchantingDust((getBonus() * Progress).ToInt());
            Progress = 0;
            base.Apply();
        }

        public override string GetDescription()
        {
            StringBuilder s = new StringBuilder();
            s.Append(AbilityDescription.Replace("#1",
                Bonus(getBonus() / 100 * 100, "F2")).Replace("#2", BonusFlat(getBonus(), "F0")));
            s.AppendLine();
            s.AppendLine();
            s.Append("Charges: ");
            s.Append(Progress.ToString("F0"));
            return s.ToString();
        }
    }
}
