/*
 * Multiplies evocation, incantation and summoning efficiency by powers of a base taken from the
 * tier-5 building's level. Each exponent is counted from the entries in the Alchemist orb's
 * poition list. GetAC runs on every hero selection and keeps UpdateBonus subscribed to the orb's
 * recipe change only while the hero is Alchemist or Desolator. OnChoose applies the three effects
 * and fills the charge, and OnClear deletes them. Only UpdateBonus sets the three mults, so they
 * change only when the recipe does.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class PhilosophersStone : Weapon
    {
        BigNumber bonus;
        SimpleEffect effectE, effectI, effectS;
        BuildingVisual target;
        AlchemistOrb aOrb;

        public PhilosophersStone() : base() { }

        public override void Init()
        {
            Create(1010, 0);
            AddTier(0, 100, 200, 100, 0);
            AddTier(1, 200, 400, 200, 0);
            AddTier(2, 300, 800, 300, 0);
            AddTier(3, 400, 1200, 400, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("HeroAP", 0.2F);
            effectE = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);
            effectI = new SimpleEffect(GameManager.Instance.Scrolls.IncantationEfficiency);
            effectS = new SimpleEffect(GameManager.Instance.Scrolls.SummoningEfficiency);
            GameManager.Instance.CurrentHero.OnSelect += GetAC;
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 5);
        }

        BigNumber getBonus()
        {
            // Base is level^(0.065·eff); e.g. level 10000 at eff 1 gives 10000^0.065 ≈ 1.82.
            return target.building.Level.Value.Pow(GetEfficiency() * 0.065F);
        }

        void GetAC()
        {
            if (GameManager.Instance.CurrentHero.Hero.NameKey == HeroesNames.Alchemist ||
                GameManager.Instance.CurrentHero.Hero.NameKey == HeroesNames.Desolator)
            {
                if (aOrb == null)
                {
                    // The AlchemistOrb component is fetched from the orb's Custom object once and
                    // then cached.
                    aOrb = GameManager.Instance.Orb.Custom.transform.GetComponent<AlchemistOrb>();
                    aOrb.onChangeReciple += UpdateBonus;
                }
            }
            else if (aOrb != null)
            {
                aOrb.onChangeReciple -= UpdateBonus;
                aOrb = null;
            }
        }

        public void ApplyBonus()
        {
            effectE.Apply();
            effectS.Apply();
            effectI.Apply();
            // Besides the three effects, ApplyBonus and RemoveBonus also run the base Apply and
            // Remove.
            base.Apply();
        }

        public void RemoveBonus()
        {
            effectE.Delete();
            effectS.Delete();
            effectI.Delete();
            base.Remove();
        }

        void UpdateBonus()
        {
            // With no orb, the three efficiencies are left as they are.
            if (aOrb == null) return;
            int evo = 0, inc = 0, sum = 0;
            for (int i = 0; i < aOrb.poition.Count; i++)
            {
                // Each entry adds to two of the three counts: 0 counts for incantation and
                // summoning, 1 for incantation and evocation, and any other value for evocation
                // and summoning.
                if (aOrb.poition[i] == 0)
                {
                    inc++;
                    sum++;
                }
                else if (aOrb.poition[i] == 1)
                {
                    inc++;
                    evo++;
                }
                else
                {
                    evo++;
                    sum++;
                }
            }
            // Each efficiency becomes base^count; e.g. entries [0, 1, 2] give a count of 2 to
            // every school, so each mult is base².
            effectE.mult = getBonus().Pow(evo);
            effectE.Update();
            effectI.mult = getBonus().Pow(inc);
            effectI.Update();
            effectS.mult = getBonus().Pow(sum);
            effectS.Update();
        }

        public override void OnChoose()
        {
            ApplyBonus();
            // The charge is full as soon as the weapon is chosen.
            Progress = 1;
        }

        public override void OnClear()
        {
            RemoveBonus();
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1",
                Bonus((getBonus()- 1) * 100, "F2"));
        }
    }
}
