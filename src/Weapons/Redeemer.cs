/*
 * While applied, puts the orb's mega object in its Super form with a superPower of 1 +
 * 0.6·efficiency. Charges by 0.05·(Tier + 1) per evocation cast, capped at 1. Apply and Remove
 * return early if the active state already matches, and both leave the mega alone when none
 * exists. OnChoose and OnClear add and remove the cast listener.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class Redeemer : Weapon
    {
        BigNumber bonus;
        BuildingVisual target;

        public Redeemer() : base() { }

        public override void Init()
        {
            Create(1007, 10);
            AddTier(0, 0, 0, 0, 400);
            AddTier(1, 0, 0, 0, 800);
            AddTier(2, 0, 0, 0, 1200);
            AddTier(3, 0, 0, 0, 2000);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("HeroAP", 0.2F);
        }

        public override void Apply()
        {
            if (isActive) return;
            var mega = GameManager.Instance.Orb.mega;
            if (mega != null)
            {
                bonus = getBonus();
                mega.Super = true;
                // E.g. efficiency 0.5 gives a superPower of 1.3.
                mega.superPower = getPower();
            }
            base.Apply();
        }

        public override void Remove()
        {
            if (!isActive) return;
            var mega = GameManager.Instance.Orb.mega;
            if (mega != null)
            {
                mega.Super = false;
                // superPower goes back to 1 when the Super form is switched off.
                mega.superPower = 1;
            }
            base.Remove();
        }

        void OnCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (Progress < 1)
            {
                // A full charge takes 20 evocations at Tier 0 and 5 at Tier 3.
                Progress += 0.05F * (Tier + 1);
                if (Progress > 1) Progress = 1;
            }
        }

        float getPower()
        {
            return 1 + GetEfficiency() * 0.6F;
        }

        BigNumber getBonus()
        {
            var mega = GameManager.Instance.Orb.mega;
            if (mega == null) return 0;
            float power = getPower();
            // The bonus is megaCharges^power, or 0 with no mega; e.g. 4 charges at power 1.5 give
            // 8, shown as 800%.
            return mega == null ? 0 : mega.megaCharges.Value.Pow(power);
        }

        public override void OnChoose()
        {
            GameManager.Instance.Scrolls.OnCast += OnCast;
        }

        public override void OnClear()
        {
            GameManager.Instance.Scrolls.OnCast -= OnCast;
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1",
                Bonus(getBonus() * 100, "F2"));
        }
    }
}
