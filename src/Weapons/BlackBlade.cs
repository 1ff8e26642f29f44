/*
 * Raises Profit by a multiplier built from shadow energy and the tier-1 building's level, and
 * gains charge whenever shadow energy is spent. GetSem attaches OnChange to the
 * ShadowEnergyManager's energy while that manager exists and is activated, and detaches it
 * otherwise. GetSem runs at Init and on every hero selection. Apply, Update and Remove compute,
 * refresh and delete the Profit effect, each guarded by isActive.
 */
using System;
using UnityEngine;

namespace Weapons
{
    public class BlackBlade : Weapon
    {
        BigNumber bonus;
        SimpleEffect effect;
        ShadowEnergyManager sem;
        BuildingVisual target;

        public BlackBlade() : base() { }

        public override void Init()
        {
            Create(1009, 60);
            AddTier(0, 100, 0, 0, 300);
            AddTier(1, 200, 0, 0, 500);
            AddTier(2, 300, 0, 0, 1000);
            AddTier(3, 500, 0, 0, 1500);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Offline", 0.2F);
            effect = new SimpleEffect(GameManager.Instance.Profit);
            GetSem();
            // Checking again on each hero selection lets the subscription follow the manager's
            // activation state.
            GameManager.Instance.CurrentHero.OnSelect += GetSem;
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 1);
        }

        void GetSem()
        {
            if (ShadowEnergyManager.instance != null && ShadowEnergyManager.instance.isActivated())
            {
                // The null check keeps repeated calls from subscribing OnChange twice.
                if (sem == null)
                {
                    sem = ShadowEnergyManager.instance;
                    sem.ShadowEnergy.OnChangeBigNumber += OnChange;
                }
            }
            else if (sem != null)
            {
                sem.ShadowEnergy.OnChangeBigNumber -= OnChange;
                sem = null;
            }
        }

        public override void Apply()
        {
            if (sem == null) GetSem();
            // A second Apply while active does nothing; after that, Update keeps mult current.
            if (isActive) return;
            bonus = getBonus();
            effect.mult = 1 + bonus;
            effect.Apply();
            base.Apply();
        }

        public override void Update()
        {
            base.Update();
            if (!isActive) return;
            bonus = getBonus();
            effect.mult = 1 + bonus;
            effect.Update();
        }

        public override void Remove()
        {
            if (!isActive) return;
            effect.Delete();
            base.Remove();
        }

        void OnChange(BigNumber delta)
        {
            // Only decreases charge the weapon. Delta is negative, so subtracting it adds
            // sqrt(eff) × |delta| × 0.0005; e.g. spending 500 energy at eff 1 adds 0.25.
            if (BigNumber.Sign(delta) == -1)
            {
                Progress -= Mathf.Sqrt(GetEfficiency()) * delta.ToFloat() * 5e-4F;
                if (Progress > 1) Progress = 1;
            }
        }

        BigNumber getBonus()
        {
            // Without the manager the shadow term is 0, so the bonus is 0. Otherwise the bonus is
            // energy^(0.5·eff) × level^eff / 1000; e.g. energy 10000, level 10 and eff 1 give 100
            // × 10 / 1000 = 1, and the Profit mult becomes 2.
            return (sem != null ? sem.ShadowEnergy.Value.Pow(0.5F * GetEfficiency()) : 0) *
                target.building.Level.Value.Pow(GetEfficiency()) * 1e-3F;
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1",
                Bonus(getBonus() * 100, "F2"));
        }
    }
}
