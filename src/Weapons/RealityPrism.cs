/*
 * Boosts Kelphior's Black Beam by writing Progress into the k factor of that spell's first
 * production effect. While Alter the Laws is active, each True Sorcery cast doubles Progress, up
 * to a cap set by the tier-8 building's level. The next Black Beam carries that k, and its
 * post-cast resets Progress to 0 and k to 1. OnCast listens to the pre-cast event and OnPostCast
 * to the post-cast event.
 */
using System;
using UnityEngine;

namespace Weapons
{
    public class RealityPrism : Weapon
    {
        EffectAddProduction effect;
        Spell target;
        BuildingVisual building;

        public RealityPrism() : base() { }

        public override void Init()
        {
            Create(1005, 0);
            AddTier(0, 200, 0, 300, 0);
            AddTier(1, 300, 0, 400, 0);
            AddTier(2, 600, 0, 800, 0);
            AddTier(3, 1000, 0, 1000, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Inca", 0.05F);
            effect = GameManager.Instance.SpellBook.GetSpell(Spells.KelphiorsBlackBeam).effects[0] as EffectAddProduction;
            target = GameManager.Instance.SpellBook.GetSpell(Spells.AlterTheLaws);
            building = GameManager.Instance.Buildings.Find(x => x.Tier == 8);
        }

        void OnCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (spell.NameKey == Spells.KelphiorsBlackBeam)
            {
                // For a charge of at least 1, k is set to Progress if the two differ.
                if (Progress >= 1 && Progress != effect.k)
                    effect.k = Progress;
            }
            // True Sorcery adds charge only while Alter the Laws is active.
            if (!target.active) return;
            if (spell.NameKey == Spells.TrueSorcery)
            {
                // From empty, the first cast gives 2 (0 becomes 1, then doubles); later casts give
                // 4, 8 and so on.
                if (Progress == 0) Progress = 1;
                Progress *= 2;
                // The cap is 1 + level^eff; e.g. level 9 at eff 1 caps Progress at 10, so a
                // doubling from 8 to 16 is cut to 10.
                var maxPower = 1 + building.building.Level.Value.Pow(GetEfficiency());
                if (new BigNumber(Progress) > maxPower)
                    Progress = maxPower.ToFloat();
                effect.k = Progress;
            }
        }

        void OnPostCast(Spell spell)
        {
            if (spell.Type != SpellTypeGroup.Evocation) return;
            if (spell.NameKey == Spells.KelphiorsBlackBeam)
            {
                if (Progress >= 1)
                {
                    // A single Black Beam spends both the charge and the multiplier.
                    Progress = 0;
                    effect.k = 1;
                }
            }
        }

        public override void OnChoose()
        {
            GameManager.Instance.Scrolls.OnPreCast += OnCast;
            GameManager.Instance.Scrolls.OnPostCast += OnPostCast;
            Progress = 0;
        }

        public override void OnClear()
        {
            GameManager.Instance.Scrolls.OnPreCast -= OnCast;
            GameManager.Instance.Scrolls.OnPostCast -= OnPostCast;
            // Puts the beam's k back to its neutral 1.
            effect.k = 1;
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1", Bonus(Progress * 100, "F2"));
        }
    }
}
