/*
 * Charges only while the current hero is Ironsoul or Oni and the Ironsoul stance is Attack. Once
 * applied, each Furious Strike or Abyssal Strike cast gives extra uses to every incantation scroll
 * that resets uses, scaled by the tier-3 building's level. Apply subscribes OnCast to scroll casts
 * and Remove unsubscribes it. The stance object is taken from the hero panel's Ironsoul entry in
 * OnChoose, and again lazily in Charge if it is still null.
 */
using System;
using UnityEngine;
using Scrolls;

namespace Weapons
{
    public class Berzerker : Weapon
    {
        BuildingVisual target;
        IronStance stances;

        public Berzerker() : base() { }

        public override void Init()
        {
            Create(1011, 120);
            AddTier(0, 0, 200, 0, 400);
            AddTier(1, 0, 200, 0, 600);
            AddTier(2, 0, 400, 0, 800);
            AddTier(3, 0, 600, 0, 1000);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("HeroAP", 0.25F);
            // The first building with Tier 3 drives the bonus, and getBonus expects one to exist.
            target = GameManager.Instance.Buildings.Find(x => x.Tier == 3);
        }

        public override void Charge()
        {
            // Both heroes read the stance from the Ironsoul entry of HeroMap.
            if (GameManager.Instance.CurrentHero.Hero.NameKey == HeroesNames.Ironsoul ||
                GameManager.Instance.CurrentHero.Hero.NameKey == HeroesNames.Oni)
            {
                if (stances == null)
                    stances = (GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Ironsoul] as Ironsoul).stances;
                if (stances.activeStance == Ironsoul.Effect.Attack)
                    Progress += (Tier + 1) * 0.008F * Time.deltaTime;
            }
        }

        BigNumber getBonus()
        {
            // Bonus is 1 + level^(0.4 × efficiency); e.g. level 100 at efficiency 1.25 gives 1 +
            // 100^0.5 = 11.
            return 1 + target.building.Level.Value.Pow(GetEfficiency() * 0.4F);
        }

        public void OnCast(Spell spell)
        {
            if (spell.NameKey == Spells.FuriousStrike || spell.NameKey == Spells.AbyssalStrike)
            {
                var scrolls = GameManager.Instance.Scrolls.Scrolls;
                // The bonus is truncated to an int once per cast, and every matching scroll gets
                // that same amount.
                int count = 0, extraUses = getBonus().ToInt();
                for (int i = 0; i < scrolls.Count; i++)
                {
                    var scroll = scrolls[i];
                    // Only slots that hold an incantation spell with ResetUses qualify; empty
                    // slots are skipped.
                    if (scroll.spell != null && scroll.spell.Type == SpellTypeGroup.Incantation && scroll.spell.ResetUses)
                    {
                        scrolls[i].spell.UseThisRun.Change(extraUses);
                        count++;
                    }
                }
                // Class bonus stacks and the CastSpell statistic grow by the total handed out;
                // e.g. 3 matching scrolls at 11 extra uses each add 33.
                int totalExtraUses = count * extraUses;
                GameManager.Instance.CurrentHero.ClassBonusStacks.Change(totalExtraUses);
                Statistic.CastSpell.Change(totalExtraUses);
            }
        }

        public override void Apply()
        {
            GameManager.Instance.Scrolls.OnCast += OnCast;
            base.Apply();
        }

        public override void Remove()
        {
            GameManager.Instance.Scrolls.OnCast -= OnCast;
            base.Remove();
        }

        public override void OnChoose()
        {
            stances = (GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Ironsoul] as Ironsoul).stances;
        }

        public override string GetDescription()
        {
            return AbilityDescription.Replace("#1", BonusFlat(getBonus()));
        }
    }
}
