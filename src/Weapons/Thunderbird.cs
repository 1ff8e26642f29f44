/*
 * Each Lightning Bolt adds the efficiency to the charge and sets evocation efficiency to 1 + whole
 * charges × the tier-3 building's level^eff. The effect is applied once the charge reaches 1.
 * After the post-cast of any other evocation, the weapon restarts and deletes the effect if the
 * charge had reached 1. OnChoose and OnClear add and remove both listeners, and OnClear also
 * restarts.
 */
using System;
using UnityEngine;
using Scrolls;
using System.Text;

namespace Weapons
{
    public class Thunderbird : Weapon
    {
        BigNumber bonus;
        SimpleEffect effect;
        BuildingVisual target;

        public Thunderbird() : base() { }

        public override void Init()
        {
            Create(1004, 0);
            AddTier(0, 0, 0, 400, 0);
            AddTier(1, 0, 0, 600, 0);
            AddTier(2, 0, 0, 1200, 0);
            AddTier(3, 0, 0, 2000, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Evo", 0.25F);
            effect = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 3);
        }

        void OnCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (spell.NameKey == Spells.LightningBolt)
            {
                Progress += GetEfficiency();
                if (Progress >= 1)
                    effect.Apply();
                bonus = 1 + getBonus();
                effect.mult = bonus;
                effect.Update();
            }
        }

        BigNumber getBonus()
        {
            // Only whole charges count; e.g. at eff 0.4, two bolts reach 0.8 and give a bonus of
            // 0, while the third reaches 1.2 and gives 1 × level^0.4.
            return (int)Progress * target.building.Level.Value.Pow(GetEfficiency());
        }

        void OnPostCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            // Lightning Bolt never ends the streak; the first other evocation does, once the
            // charge reaches 1.
            if (spell.NameKey != Spells.LightningBolt)
            {
                if (Progress >= 1)
                    Restart();
            }
        }

        public override void Restart()
        {
            base.Restart();
            // Deleting the effect takes the boost off evocation efficiency.
            effect.Delete();
        }

        public override void OnChoose()
        {
            GameManager.Instance.Scrolls.OnCast += OnCast;
            GameManager.Instance.Scrolls.OnPostCast += OnPostCast;
        }

        public override void OnClear()
        {
            GameManager.Instance.Scrolls.OnCast -= OnCast;
            GameManager.Instance.Scrolls.OnPostCast -= OnPostCast;
            Restart();
        }

        public override string GetDescription()
        {
            StringBuilder s = new StringBuilder();
            s.Append(AbilityDescription.Replace("#1", Bonus(getBonus() * 100, "F2")));
            s.AppendLine();
            s.AppendLine();
            s.Append("Charges: ");
            // Two decimals are shown, though only the whole part of the charge affects the bonus.
            s.Append(Progress.ToString("F2"));
            return s.ToString();
        }
    }
}
