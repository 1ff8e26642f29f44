/*
 * After a Counter Spell, sets the k of Debilitate's first production effect to a factor from the
 * tier-6 building's level, and resets it after the next Debilitate. OnCast arms only while the
 * charge is below 1, so a second Counter Spell before Debilitate does not recompute the factor.
 * OnPostCast for Debilitate clears the charge, the bonus and k. OnChoose and OnClear attach and
 * detach both listeners, and OnClear also resets.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class Spellstealer : Weapon
    {
        BigNumber bonus;
        EffectAddProduction effect;
        BuildingVisual building;

        public Spellstealer() : base() { }

        public override void Init()
        {
            Create(1012, 0);
            AddTier(0, 100, 100, 100, 100);
            AddTier(1, 200, 200, 200, 200);
            AddTier(2, 400, 400, 400, 400);
            AddTier(3, 600, 600, 600, 600);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("ABP", 0.3F);
            effect = GameManager.Instance.SpellBook.GetSpell(Spells.Debilitate).effects[0] as EffectAddProduction;
            building = GameManager.Instance.Buildings.Find(x => x.Tier == 6);
        }

        BigNumber getBonus()
        {
            // The factor is level^eff; e.g. level 25 at eff 0.5 gives 5.
            return building.building.Level.Value.Pow(GetEfficiency());
        }

        void OnCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (Progress < 1 && spell.NameKey == Spells.CounterSpell)
            {
                bonus = getBonus();
                // k is a float, so the BigNumber factor is converted here.
                effect.k = getBonus().ToFloat();
                Progress = 1;
            }
        }

        void OnPostCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (spell.NameKey == Spells.Debilitate)
            {
                if (Progress >= 1)
                    ResetEffect();
            }
        }

        void ResetEffect()
        {
            Progress = 0;
            bonus = 1;
            // 1 is the neutral factor for Debilitate's effect.
            effect.k = 1;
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
            ResetEffect();
        }

        public override string GetDescription()
        {
            // While active, the stored factor is shown; otherwise a preview from the current
            // level.
            return AbilityDescription.Replace("#1",
                Bonus(isActive ? bonus * 100 : getBonus() * 100, "F2"));
        }
    }
}
