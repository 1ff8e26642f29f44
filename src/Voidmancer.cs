/*
 * Runs the Voidmancer hero class. Init sets its requirements, unlock conditions and spells, and
 * prepares a Linear effect on Profit. ApplyEffects slows void mana decrease, computes and applies
 * the profit bonus, and subscribes update_effect to level, collected clickables, ability power and
 * bonus spawner changes so the bonus follows them; DisableAll reverses each step. The bonus grows
 * with collected clickables and, quadratically, with how many clickables are currently spawned, up
 * to four.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class Voidmancer : Hero
{
    SimpleEffect effect1;
    private BigNumber bonus_mult;
    public Voidmancer() : base() { }

    public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Voidmancer;
        Name = NameKey.ToString();

        // Adds to the list left by the base Init rather than replacing it.
        RequedClasses.Add(HeroesNames.Apprentice);

        LevelReq = 40;

        Feature = "Slows Void Mana degeneration speed and grows in power with Void Entities collected. Has access to more void-related upgrades and spells targeted at gaining more Void Mana and spawning more Void Entities. Grows in power when there are full Void Traps available.";
        Description = "Historically magical society had access to secrets beyond imagination of common men. Even so, the Void has always been a controversial and unpopular topic for mages across the realm. Studies were inconclusive, experiments were nigh-impossible." +
        " Some of the most young and bold apprentices have deepened into studies and vanished without a trace. Rumours said they managed to traverse to the realm of the Void. For years, they were considered lost, torn to bits by the chaotic energies, their workplace occupied by lesser studies." +
        " This day, at the brink of global catastrophe, a reality-warping flash shakes the tower. A robed figure, pitch-black form underneath it, stands in it's epicentre. Eyes burn with mysterious purple fire. An emotionless voice says only three words: We have returned.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Building.7.Level", "800", "Reach amount of Dimensional Rift "));
        Conditions2Unlock.Add(new ConditionUnlockMore("VoidMana.Collect", "50", "Collect Void Entities "));

        SpellList = new List<Spells>();

        SpellList.Add(Spells.SpellFocus);
        SpellList.Add(Spells.Voidbolt);
        SpellList.Add(Spells.GemResonance);
        SpellList.Add(Spells.SummonWingedNight);

        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.ConjureManabeast);

        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);

        SpellList.Add(Spells.VoidPrison);
        SpellList.Add(Spells.VoidSyphon);
        SpellList.Add(Spells.EbonTruncheon);

        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.RealityWarping);
        SpellList.Add(Spells.VoidElemental);


        // Starts at add 0 and mult 1; ApplyEffects calls update_effect before Apply, so the effect
        // goes on with a computed mult.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Profit;
        effect1.add = 0;
        effect1.mult = 1;

        ClosedBuildings = new List<string>();
    }

    public override void ApplyEffects()
    {

        close_buildings();
        // Change(0f, 0.5f) here and Change(0f, 2f) in DisableAll use reciprocal factors, so one
        // ApplyEffects followed by one DisableAll leaves Decrease as it was.
        GameManager.Instance.VoidManaManager.Decrease.Change(0f, 0.5f);
        recalculate_bonus();
        update_effect();
        effect1.Apply();
        // Each of these four subscriptions is matched by a removal in DisableAll.
        Level.OnChange += update_effect;
        Statistic.ClickableCollect.OnChange += update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
        GameManager.Instance.BonusSpawner.OnChangeActive += update_effect;

        if(quotes == null)
            quotes = new VoidmancerQS();

        quotes.Apply();

        // Building 7 is renamed while this class is active and named back in DisableAll.
        GameManager.Instance.BuildCreator.SetBuilding(7, "Voidgate");
    }

    public override void DisableAll()
    {
        GameManager.Instance.VoidManaManager.Decrease.Change(0f, 2f);
        Level.OnChange -= update_effect;
        Statistic.ClickableCollect.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
        GameManager.Instance.BonusSpawner.OnChangeActive -= update_effect;
        effect1.Delete();

        quotes.Disable();

        GameManager.Instance.BuildCreator.SetBuilding(7, "Dimensional Rift");
    }

    public void update_effect()
    {
        recalculate_bonus();
        effect1.mult = bonus_mult;
        effect1.Update();
    }

    private void recalculate_bonus()
    {
        // Counts the clickables currently spawned and caps the count at 4, so further spawns add
        // nothing.
        int void_bonuses = Mathf.Clamp(GameManager.Instance.BonusSpawner.Clickables.FindAll(x => x.isSpawned == true).Count, 0, 4);

        // The count is squared, so with none spawned bonus_mult is exactly 1. Example with
        // GetBonusMult() at 1 and nothing collected: 2 spawned give 1 + 0.75 × 1 × 4 = 4, and 4
        // spawned give 1 + 0.75 × 16 = 13.
        bonus_mult = 1 + 0.75d * (Statistic.ClickableCollect.Value * GameManager.Instance.CurrentHero.APSpeed.Value + 1).Pow(0.73f)
            * void_bonuses * void_bonuses
            * GetBonusMult();
    }

    public override string Tips_text()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(base.Tips_text());
        stringBuilder.Append("Increase profits by ");
        stringBuilder.Append(GetBonusMult(bonus_mult));
        stringBuilder.AppendLine(". Increases with collected Void Entities and amount of uncollected Void Entities available.");
        stringBuilder.Append("Drastically reduces Void Mana degeneration rate.");
        stringBuilder.Append(AdditionalDescription());
        return (stringBuilder).ToString();
    }

    public override string Description_text()
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.Append("<b>");
        stringBuilder.Append(Name);
        stringBuilder.AppendLine("</b>");
        stringBuilder.AppendLine();


        stringBuilder.AppendLine("Requires: ");

        if (RequedClasses.Count > 0)
        {
            stringBuilder.Append("Class ");
            // Each required class name is followed by a single space.
            foreach(HeroesNames n in RequedClasses)
            {
                stringBuilder.Append( GameManager.Instance.CurrentHero.HeroPanel.Find(n).Hero.Name);
                stringBuilder.Append(" ");
            }
        }
        stringBuilder.AppendLine();

        stringBuilder.Append("Level ");
        stringBuilder.AppendLine(LevelReq.ToString());

        // Unlock conditions appear only while the class is still locked.
        if (!Unlocked)
        {
            foreach (ConditionUnlock c in Conditions2Unlock)
            {
                stringBuilder.AppendLine(c.Preview());
            }
        }

        stringBuilder.AppendLine();

        stringBuilder.AppendLine("Profits are increased according to amount of Void Entities captured and Void Traps active. Void mana degeneration drastically reduced.");
        stringBuilder.AppendLine();
        stringBuilder.Append(Description);
        
        stringBuilder.AppendLine();

        return (stringBuilder).ToString();
    }
}
