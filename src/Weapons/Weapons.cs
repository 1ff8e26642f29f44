/*
 * Three concrete weapons built on Weapon's lifecycle. BranchGreatCycle gains charges from
 * auto-clicks while its spell is active, and Apply converts them into profit for an auto-click
 * effect. Cataclysm, while active, collects bonus from fire-spell events and turns it into
 * temporary levels of the tier-6 building. HeartOfTheGrave drains spell charges on manual clicks
 * during idle; Apply then spends the gathered Progress as the Duration of an auto-click effect
 * whose profit scales with the tier-2 building's level. Where OnChoose and OnClear are overridden,
 * they attach and detach click handlers and must be called in pairs.
 */
using UnityEngine;
using ItemsCreator;
using System.Text;

#region A
namespace Weapons
{
    public class BranchGreatCycle : Weapon
    {
        BigNumber bonus;
        SpellChoose target;
        EffectAutoClick effect;

        public override void Init()
        {
            // ID 1001 with a Duration of 10; tiers 0–3 cost green resource, rising from 300 to
            // 2000, and tier 4 costs nothing.
            Create(1001, 10);
            AddTier(0, 0, 300, 0, 0);
            AddTier(1, 0, 600, 0, 0);
            AddTier(2, 0, 1000, 0, 0);
            AddTier(3, 0, 2000, 0, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Summon", 0.075f);

            target = GameManager.Instance.SpellBook.SpellChooses.Find(x => x.SpellName == Spells.RulesOfNature);
            effect = new EffectAutoClick(1f, 1f, 1f, 1f, false, false, 1f);
        }

        public override void Apply()
        {
            // The bonus is computed from the charges before Progress is reset, so all collected
            // charges are spent on this activation.
            bonus = getBonus();
            effect.bonusProfit = bonus;
            Progress = 0;

            // Only the first activation starts the effect; a repeated Apply just updates its
            // bonus.
            if (!isActive) effect.Apply();
            base.Apply();
        }
        private BigNumber getBonus()
        {
            float E = GetEfficiency();
            // Example: Progress 2, efficiency 0.25 and SummoningEfficiency 16 give 1 + 2 × 16^0.25
            // × 100 × 0.25 = 1 + 2 × 2 × 25 = 101.
            return 1 + Progress * GameManager.Instance.Scrolls.SummoningEfficiency.Value.Pow(E) * 100 * E;
        }

        public override void Remove()
        {
            if (isActive) effect.Delete();
            base.Remove();
        }

        private void OnClick()
        {
            if (!target.Spell.active) return;
            // At tier 0 each auto-click adds 0.025, so one full charge takes 40 clicks.
            Progress += GetEfficiency() * 0.1f;
        }

        public override void Update()
        {
            base.Update();
            if (isActive) effect.Update();
        }

        public override void OnChoose()
        {
            GameManager.Instance.Orb.OnAutoClick += OnClick;
        }

        public override void OnClear()
        {
            GameManager.Instance.Orb.OnAutoClick -= OnClick;
        }

        public override string GetDescription()
        {
            StringBuilder SB = new StringBuilder();
            // Shows, as a percentage, the bonus that Apply would produce from the current charges.
            SB.Append(AbilityDescription.Replace("#1", Bonus(getBonus() * 100)));
            SB.AppendLine();
            SB.AppendLine();
            SB.Append("Charges: ");
            SB.Append(Progress.ToString("F2"));
            return SB.ToString();
        }
    }

}
#endregion

#region C
namespace Weapons
{
    public class Cataclysm : Weapon
    {
        float bonus;
        BuildingVisual target;

        public override void Init()
        {
            // ID 1002 with a Duration of 120; tiers 0–3 cost red resource, and tier 4 costs
            // nothing.
            Create(1002, 120);
            AddTier(0, 400, 0, 0, 0);
            AddTier(1, 800, 0, 0, 0);
            AddTier(2, 1200, 0, 0, 0);
            AddTier(3, 2500, 0, 0, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("PetAP", 0.25f);

            target = GameManager.Instance.Buildings.Find(x => x.Tier == 6);
        }

        public override void Charge()
        {
            base.Charge();
            // Charges in real time: dividing by timeScale undoes game speed, and adding 1/150 per
            // second fills Progress from 0 to 1 in 150 seconds.
            if (Time.timeScale != 0 && Progress < 1f)
            {
                Progress += Time.deltaTime/Time.timeScale / 150;
                if (Progress > 1) Progress = 1;
            }
        }

        public override void Apply()
        {
            // Guarded before subscribing so a repeated Apply cannot attach the handlers twice.
            if (isActive) return;

            SpellBook book = GameManager.Instance.SpellBook;
            // Subscribes to cast endings, to FireBall's second and Hellstorm's first effect ticks,
            // and to both summons' clicks; Remove must detach exactly this set.
            GameManager.Instance.Scrolls.OnCastEnd += OnCast;
            (book.GetSpell(Spells.FireBall).effects[1] as EffectAutoClick).onClick += OnTick;
            (book.GetSpell(Spells.Hellstorm).effects[0] as EffectAddProductionPeriodic).OnTick += OnTick;
            (book.GetSpell(Spells.SummonInfernalThrasher).effects[0] as EffectAutoClick).onClick += OnClick;
            (book.GetSpell(Spells.SummonHornedIncinerator).effects[0] as EffectAutoClick).onClick += OnClick;

            base.Apply();
        }

        public override void Remove()
        {
            if (!isActive) return;

            SpellBook book = GameManager.Instance.SpellBook;
            GameManager.Instance.Scrolls.OnCastEnd -= OnCast;
            (book.GetSpell(Spells.FireBall).effects[1] as EffectAutoClick).onClick -= OnTick;
            (book.GetSpell(Spells.Hellstorm).effects[0] as EffectAddProductionPeriodic).OnTick -= OnTick;
            (book.GetSpell(Spells.SummonInfernalThrasher).effects[0] as EffectAutoClick).onClick -= OnClick;
            (book.GetSpell(Spells.SummonHornedIncinerator).effects[0] as EffectAutoClick).onClick -= OnClick;

            // Clears the granted levels and the collected bonus so the next activation starts from
            // zero.
            target.building.TemporalyLevel.SetValue(0);
            bonus = 0;

            base.Remove();

        }

        

        private void OnClick()
        {
            // Summon clicks add 0.3, fire ticks add 0.6, and a completed GobletOfFire cast adds 6.
            bonus += 0.3f;
        }

        private void OnTick()
        {
            bonus += 0.6f;
        }

        private void OnCast(Spell spell)
        {
            if (spell.NameKey == Spells.GobletOfFire) bonus += 6f;
        }

        public override void Update()
        {
            base.Update();
            // Truncates toward zero: a bonus of 10 at tier 2 (efficiency 0.625) gives 6.25, so 6
            // levels. When inactive, bonus stays 0, because only handlers attached in Apply raise
            // it and Remove resets it, so this writes 0.
            int levels = (int)(bonus * GetEfficiency());
            target.building.TemporalyLevel.SetValue(levels);
        }

        public override string GetDescription()
        {
            // Shows the same truncated level count that Update applies.
            return AbilityDescription.Replace("#1", BonusFlat((int)(bonus * GetEfficiency()),  "F0"));
        }
    }
}
#endregion

#region H
namespace Weapons
{
    public class HeartOfTheGrave : Weapon
    {
        SpellChoose target;
        EffectAutoClick effect;
        BigNumber clickProfit = 1;
        BuildingVisual building;

        public override void Init()
        {
            // ID 1003 with a Duration of 60, which Charge and Apply later overwrite with Progress.
            Create(1003, 60);
            AddTier(0, 0, 400, 0, 0);
            AddTier(1, 0, 850, 0, 0);
            AddTier(2, 0, 1400, 0, 0);
            AddTier(3, 0, 2700, 0, 0);
            AddTier(4, 0, 0, 0, 0);
            AddEnchanting("Idle", 0.2f);

            target = GameManager.Instance.SpellBook.SpellChooses.Find(x => x.SpellName == Spells.PlagueZombie);
            effect = new EffectAutoClick(5f, 1f, 1f, 1f, false, false, 1f);
            building = GameManager.Instance.Buildings.Find(x => x.Tier == 2);
        }

        public override void Charge()
        {
            // While inactive, Duration tracks the collected Progress so it already matches what
            // Apply will set.
            if (!isActive) Duration = Progress;
        }

        public override void Apply()
        {
            // Progress is spent as the Duration of this activation before being reset.
            Duration = Progress;
            effect.Frequency = getFrequency();
            Progress = 0;

            if (!isActive) effect.Apply();
            base.Apply();
        }
        
        private float getFrequency()
        {
            // Tier 0 gives 5 × √0.25 = 2.5, and tier 4 gives 5.
            return 5f * Mathf.Sqrt(GetEfficiency());
        }

        private float getPart()
        {
            // Drains 10% of the charges at tier 0, rising to 50% at tier 4.
            return 0.1f * (Tier + 1);
        }

        private BigNumber getBobnus()
        {
            // The building level is raised to 0.65 × efficiency; for example, level 100 at tier 4
            // gives 100^0.65 ≈ 19.95.
            return building.building.Level.Value.Pow(0.65f * GetEfficiency());
        }

        public override void Remove()
        {
            if (isActive) effect.Delete();
            base.Remove();
        }

        private void OnClick()
        {
            if (!GameManager.Instance.Idle.IdleActive)
                return;

            // Truncates the drained share: 45 charges at tier 0 give (int)4.5 = 4, leaving 41
            // charges and adding √0.25 × 4 / 10 = 0.2 to Progress.
            int charge = (int)(target.Spell.chargeCount * getPart());
            target.Spell.chargeCount -= (ulong)charge;
            Progress += Mathf.Sqrt(GetEfficiency()) * charge / 10;
        }

        public override void Update()
        {
            base.Update();
            if (isActive)
            {
                clickProfit = getBobnus();
                // Capped at half of float.MaxValue so ToFloat stays finite when it feeds
                // profit_mod.
                if (clickProfit > (float.MaxValue / 2)) clickProfit = (float.MaxValue / 2);
                effect.profit_mod = clickProfit.ToFloat();
                effect.Update();
            }
        }

        public override void OnChoose()
        {
            GameManager.Instance.Orb.OnManualClick += OnClick;
        }

        public override void OnClear()
        {
            GameManager.Instance.Orb.OnManualClick -= OnClick;
        }

        public override string GetDescription()
        {
            // Fills three placeholders: the frequency, the drained share as a percentage, and the
            // building-level multiplier as a percentage.
            return AbilityDescription.Replace("#1", BonusFlat(getFrequency(), "F0")).Replace("#2", Bonus(getPart() * 100)).Replace("#3", Bonus(getBobnus() * 100));
        }

    }
}
#endregion
