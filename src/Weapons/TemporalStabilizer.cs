/*
 * While chosen, raises the bonus of both Wormhole warp effects by a factor from the game time
 * scale and the tier-8 building's level. It also lets Wormhole run without stopping spells and
 * sets Singularity Beam's duration to 1. OnClear sets the bonuses back to 1, StopSpells back to
 * true and the beam's duration to 0. Charge refreshes both bonuses so they follow changes in time
 * scale or level.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class TemporalStabilizer : Weapon
    {
        BigNumber bonus;
        WarpEffect effect, craftedEffect;
        Spell beam;
        BuildingVisual target;

        public TemporalStabilizer() : base() { }

        public override void Init()
        {
            Create(1008, 0);
            AddTier(0, 100, 0, 400, 0);
            AddTier(1, 200, 0, 600, 0);
            AddTier(2, 300, 0, 1000, 0);
            AddTier(3, 400, 0, 1400, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Inca", 0.05F);
            effect = GameManager.Instance.SpellBook.GetSpell(Spells.Wormhole).effects[0] as WarpEffect;
            craftedEffect = GameManager.Instance.SpellBook.GetSpell(Spells.CraftedWormhole).effects[0] as WarpEffect;
            beam = GameManager.Instance.SpellBook.GetSpell(Spells.SingularityBeam);
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 8);
        }

        BigNumber getBonus()
        {
            // bonus = timeScale^(eff+1) × level^eff / 100; e.g. time scale 2, eff 1 and level 50
            // give 4 × 50 / 100 = 2, so the warp bonus is 3.
            return new BigNumber(Time.timeScale).Pow(GetEfficiency() + 1) * 
                target.building.Level.Value.Pow(GetEfficiency()) * 0.01F;
        }

        public override void OnChoose()
        {
            Apply();
            beam.Duration.SetValue(1);
            effect.bonus = 1 + getBonus();
            effect.StopSpells = false;
            craftedEffect.bonus = 1 + getBonus();
            // The charge is full as soon as the weapon is chosen.
            Progress = 1;
        }

        public override void OnClear()
        {
            Remove();
            beam.Duration.SetValue(0);
            effect.bonus = 1;
            effect.StopSpells = true;
            craftedEffect.bonus = 1;
        }

        public override void Charge()
        {
            effect.bonus = 1 + getBonus();
            craftedEffect.bonus = 1 + getBonus();
            // After the refresh, the base Update step runs.
            base.Update();
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1",
                Bonus(getBonus() * 100, "F2"));
        }
    }
}
