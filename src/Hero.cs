/*
 * Base of the hero classes (Apprentice, Druid, ... Temporalist): a Spec with its class name, the
 * classes it requires, its spell list and quotes, the level and experience it reads, and the
 * bonus, tip and description texts the class files override. Level and experience are the hero
 * slot's: they belong to the run, not to a class, so a class's LevelReq is met before switching.
 * Level L takes 100 × (L − 1)² experience.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class Hero : Spec
{
    public HeroesNames NameKey;
    public string Feature;
    public List<HeroesNames> RequedClasses;
    public List<Spells> SpellList;
    public QuotesSystem quotes;
    public VariableInt Level;
    public VariableBignumber experience;

    protected List<string> ClosedBuildings;

    public override void Init()
    {
        base.Init();
        RequedClasses = new List<HeroesNames>();
        Level = GameManager.Instance.CurrentHero.Level;
        experience = GameManager.Instance.CurrentHero.HeroExp;
    }

    /// <summary>The class bonus scale: ability power times level.</summary>
    protected virtual BigNumber GetBonusMult()
    {
        return GameManager.Instance.CurrentHero.AbilityPower.Value * Level.Value;
    }

    /// <summary>
    /// Experience from this run's progress: mana sources, clicks, casts, mana and void entities,
    /// boost scaling the counts. With all of them at 0 it is starting_exp.
    /// </summary>
    protected virtual void RecalculateExp(double starting_exp, double boost)
    {
        experience.SetValue(starting_exp - 101
            + ((Statistic.TotalBuildings.Value * GameManager.Instance.CurrentHero.ExpManaSources.Value + 1).Pow(0.855) + 100)
            * (Math.Log10((Statistic.Clicks.ValueInt + Statistic.AutoClicks.ValueInt) * boost + 1) + 1)
            * (Math.Log(Statistic.CastSpell.ValueInt * boost + 1) / 4 + 1)
            * ((Statistic.ManaSession.Value + 1).Log10() + 1)
            * (Math.Log(Statistic.ClickableCollect.ValueInt * boost + 1) / 2 + 1));
    }

    /// <summary>Recounts experience, starting from the starting level's, and the level it gives.</summary>
    public void UpdateExp()
    {
        HeroSlot slot = GameManager.Instance.CurrentHero;
        double start = slot.StartingLevel.Value.ToDouble() - 1;
        RecalculateExp(100 * start * start, slot.ExpBoost.Value.ToDouble());
        int level = 1 + (int)(experience.Value / 100).Sqrt().ToDouble();
        if (level != Level.ValueInt) Level.SetValue(level);
    }

    public virtual string Tips_text()
    {
        return BaseTip();
    }

    protected string BaseTip()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.AppendLine("</b>");
        sb.Append("Level ");
        sb.AppendLine(Level.ValueInt.ToString());
        sb.AppendLine();
        return sb.ToString();
    }

    protected string AdditionalDescription()
    {
        HeroSlot slot = GameManager.Instance.CurrentHero;
        StringBuilder sb = new StringBuilder();
        sb.AppendLine();
        sb.Append("Ability power: ");
        sb.AppendLine(slot.AbilityPower.Value.ToReadableString("F2"));
        sb.Append("Played as this class: ");
        sb.Append(Statistic.time_to_string(slot.PlayedTime.ValueInt + slot.SkipedPlayedTime.ValueInt));
        return sb.ToString();
    }

    public virtual string Description_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.AppendLine("</b>");
        sb.AppendLine();
        sb.AppendLine(Descrition_req_text());
        sb.AppendLine();
        sb.AppendLine(Feature);
        sb.AppendLine();
        sb.Append(Description);
        return sb.ToString();
    }

    public virtual string Descrition_req_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Requires: ");
        if (RequedClasses.Count > 0)
        {
            sb.Append("Class ");
            foreach (HeroesNames item in RequedClasses)
            {
                sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(item).Hero.Name);
                sb.Append(" ");
            }
        }
        sb.AppendLine();
        sb.Append("Level ");
        sb.Append(LevelReq);
        if (!Unlocked)
        {
            foreach (ConditionUnlock item in Conditions2Unlock)
            {
                sb.AppendLine();
                sb.Append(item.Preview(true));
            }
        }
        return sb.ToString();
    }

    /// <summary>Runs every frame while this class is the current one.</summary>
    public virtual void update()
    {
    }

    /// <summary>Redoes after loading a save what the class's bought upgrades and loaded resource changed.</summary>
    public virtual void PostLoad()
    {
    }

    /// <summary>Hides the mana sources this class cannot use.</summary>
    protected void close_buildings()
    {
        foreach (BuildingVisual building in GameManager.Instance.Buildings)
        {
            if (ClosedBuildings.Contains(building.building.Name))
            {
                building.gameObject.SetActive(false);
            }
        }
    }
}
