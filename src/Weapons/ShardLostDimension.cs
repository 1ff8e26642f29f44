/*
 * Multiplies the void core's BonusProfit while applied. Each Voidbolt cast fills the charge and
 * stores a new bonus from the void mana exponent and the tier-7 building's level. Apply uses that
 * stored bonus, so the multiplier is whatever the latest Voidbolt set before applying. OnChoose
 * and OnClear add and remove the cast listener.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class ShardLostDimension : Weapon
    {
        BigNumber bonus;
        SimpleEffect effect;
        BuildingVisual target;

        public ShardLostDimension() : base() { }

        public override void Init()
        {
            Create(1006, 10);
            AddTier(0, 0, 100, 400, 0);
            AddTier(1, 0, 200, 600, 0);
            AddTier(2, 0, 400, 1000, 0);
            AddTier(3, 0, 600, 1800, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("VoidPower", 0.2F);
            effect = new SimpleEffect(GameManager.Instance.VoidManaManager.VoidCore.BonusProfit);
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 7);
            // Starting at 1 means applying before any Voidbolt leaves BonusProfit at ×1.
            bonus = 1;
        }

        public override void Apply()
        {
            if (isActive) return;
            effect.mult = bonus;
            effect.Apply();
            base.Apply();
        }

        public override void Remove()
        {
            if (!isActive) return;
            effect.Delete();
            base.Remove();
        }

        void OnCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (spell.NameKey == Spells.Voidbolt)
            {
                if (Progress < 1) Progress = 1;
                bonus = 1 + getBonus();
            }
        }

        BigNumber getBonus()
        {
            // Uses the exponent of void mana, not its value; e.g. exponent 20 at eff 0.5 and level
            // 4 gives (10 + 1) × 4^0.5 × 0.0025 = 0.055.
            return (GameManager.Instance.VoidManaManager.Value.Value.Exponent * GetEfficiency() + 1) * 
                target.building.Level.Value.Pow(GetEfficiency()) * 
                0.0025F;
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
                Bonus(isActive ? (bonus-1) * 100 : getBonus() * 100, "F2"));
        }
    }
}
