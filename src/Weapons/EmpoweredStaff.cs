/*
 * While chosen, puts Ritual of Potency in the current hero's spell list and earns fractional
 * charges on every scroll cast. Applying turns the whole charges into extra uses of that spell
 * this run. The hero's OnPreSelect removes the spell and OnSelect adds it back, so it follows hero
 * switches. OnClear unsubscribes all three handlers and then removes the spell.
 */
using System;
using UnityEngine;
using Scrolls;
using System.Text;

namespace Weapons
{
    public class EmpoweredStaff : Weapon
    {
        BigNumber bonus;
        Spell RoP;

        public EmpoweredStaff() : base() { }

        public override void Init()
        {
            Create(1022, 1);
            AddTier(0, 200, 100, 400, 100);
            AddTier(1, 400, 200, 600, 200);
            AddTier(2, 600, 400, 800, 400);
            AddTier(3, 1000, 800, 1200, 800);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Inca", 0.05F);
            RoP = GameManager.Instance.SpellBook.GetSpell(Spells.RitualOfPotency);
        }

        void OnCast(Spell spell)
        {
            // Each cast adds ((4·eff)² − 0.09)/10 with no cap; e.g. eff 0.25 gives (1 − 0.09)/10 =
            // 0.091, and eff 0.5 gives 0.391.
            Progress += ((Mathf.Pow(GetEfficiency() * 4, 2) - 0.09F) / 10);
        }

        void OnPreSelect()
        {
            GameManager.Instance.CurrentHero.Hero.SpellList.Remove(Spells.RitualOfPotency);
            // The spell book is rebuilt after each list change so its set matches the hero's list.
            GameManager.Instance.SpellBook.ChangeSpellSet();
        }

        void OnSelect()
        {
            GameManager.Instance.CurrentHero.Hero.SpellList.Add(Spells.RitualOfPotency);
            GameManager.Instance.SpellBook.ChangeSpellSet();
        }

        public override void OnChoose()
        {
            OnSelect();
            GameManager.Instance.CurrentHero.OnPreSelect += OnPreSelect;
            GameManager.Instance.CurrentHero.OnSelect += OnSelect;
            GameManager.Instance.Scrolls.OnCast += OnCast;
        }

        public override void OnClear()
        {
            GameManager.Instance.CurrentHero.OnPreSelect -= OnPreSelect;
            GameManager.Instance.CurrentHero.OnSelect -= OnSelect;
            GameManager.Instance.Scrolls.OnCast -= OnCast;
            // Runs OnPreSelect once more to take the spell out and refresh the spell book.
            OnPreSelect();
        }

        public override void Apply()
        {
            // Only the whole part counts: 2.7 charges give 2 uses, and the 0.7 is lost when
            // Progress resets.
            RoP.UseThisRun.Change((int)Progress);
            Progress = 0;
            base.Apply();
        }

        public override string GetDescription()
        {
            StringBuilder s = new StringBuilder();
            s.Append(AbilityDescription);
            s.AppendLine();
            s.AppendLine();
            s.Append("Charges: ");
            // Two decimals are shown because charges build up in fractions.
            s.Append(Progress.ToString("F2"));
            return s.ToString();
        }
    }
}
