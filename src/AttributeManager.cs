/*
 * The attributes (GameManager.AttributeManager): the eight bars and their panel, the points earned
 * over time (need seconds a point, progress towards the next), free and total points, resets.
 * The constructor gives each bar its attribute and registers the Char.* keys; Init reads each
 * attribute's main effect and perks from the data, once the keys they target are registered, and
 * starts earning points with the game's time.
 */
using System.Collections.Generic;

public class AttributeManager
{
    public AttributePanel Panel;
    public VariableInt Free;
    public VariableInt Total;
    /// <summary>Points earned over time, without the ones given as rewards; each makes the next slower.</summary>
    public VariableInt Seached;
    /// <summary>How fast points are earned; effects raise it.</summary>
    public VariableComplex Rate;
    public int MaxValue = 100;
    public int Resets = 1;
    public BigNumber need;
    public double progress;

    public AttributeManager(AttributePanel panel)
    {
        Panel = panel;
        Free = new VariableInt(0);
        Total = new VariableInt(0);
        Seached = new VariableInt(0);
        Rate = new VariableComplex(1);
        AttributeBar[] bars = Bars();
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].parameter = new CharacterAttribute();
            bars[i].parameter.Key = (Attributes)i;
            bars[i].parameter.Level = new VariableInt(0);
            bars[i].parameter.TrueLevel = new VariableInt(0);
        }
        GameContext.ContextAddResource(ResourceType.Char + "." + ResourceChar.Total, Total);
        GameContext.ContextAddResource(ResourceType.Char + "." + ResourceChar.Free, Free);
        GameContext.ContextAddResource(ResourceType.Char + "." + ResourceChar.Seached, Seached);
        GameContext.ContextAddResource(ResourceType.Char + "." + ResourceChar.Rate, Rate);
    }

    public void Init()
    {
        AttributeBar[] bars = Bars();
        for (int i = 0; i < bars.Length; i++)
        {
            CharacterAttribute attribute = bars[i].parameter;
            List<AttributeFormat> rows = GlobalData.Attributes[i];
            attribute.Description = rows[0].Description;
            // The main effect grows with the level: a mult of 0.01 gives 1% a point.
            attribute.main_effect = effect(rows[0], new CharacterEffect());
            attribute.main_effect.parameter = attribute.Level;
            attribute.main_effect.based = 1 + attribute.main_effect.mult.ToDouble();
            attribute.main_effect.Apply();
            attribute.Level.OnChange += attribute.main_effect.Update;
            attribute.perks = new List<CharacterAttribute.Perk>();
            for (int j = 1; j < rows.Count; j++)
                attribute.perks.Add(new CharacterAttribute.Perk(int.Parse(rows[j].Level), effect(rows[j], new SimpleEffect()), rows[j].Description));
            bars[i].Init();
        }
        Panel.Init();
        RecalculateNeed();
        GameManager.Instance.GameTick += t => earn(t);
    }

    private static T effect<T>(AttributeFormat row, T e) where T : SimpleEffect
    {
        e.effect = GameContext.GetEffect(row.e);
        e.target = GameContext.GetResource(row.Target);
        e.add = (BigNumber)row.a;
        e.mult = (BigNumber)row.m;
        if (row.w != string.Empty)
            e.parameter = GameContext.GetResource(row.w);
        return e;
    }

    /// <summary>The attribute bars, in the order of Attributes.</summary>
    public AttributeBar[] Bars()
    {
        return new AttributeBar[] { Panel.intelligence, Panel.insight, Panel.spellcraft, Panel.wisdom,
            Panel.dominance, Panel.patience, Panel.mastery, Panel.empathy };
    }

    /// <summary>Points can be earned until there are enough to fill every bar.</summary>
    private bool canEarn()
    {
        return Total.ValueInt < MaxValue * 8;
    }

    /// <summary>Counts seconds towards the next points; progress stays at 1 once none can be earned.</summary>
    private void earn(double seconds)
    {
        while (seconds > 0 && canEarn())
        {
            RecalculateNeed();
            double n = need.ToDouble();
            double left = n * (1 - progress);
            if (seconds < left)
            {
                progress += seconds / n;
                return;
            }
            seconds -= left;
            progress = 0;
            Seached.Change(1);
            Earn(1);
        }
        if (!canEarn())
            progress = 1;
    }

    public void Earn(int count)
    {
        Free.Change(count);
        Total.Change(count);
        Panel.EnableButtons();
    }

    public void Offline(int seconds, double progress)
    {
        this.progress = progress;
        earn(seconds);
    }

    /// <summary>
    /// Seconds for the next point: 60 for the first, growing with the points earned over time,
    /// shorter with more mysteries, a higher character level and a higher Rate.
    /// </summary>
    public void RecalculateNeed()
    {
        BigNumber speed = (1 + (1 + Reborn.Souls.Value).Log10()) * (1 + GameManager.Instance.CurrentHero.Level.ValueInt / 100.0) * Rate.Value;
        need = 60 * (1 + Seached.Value).Pow(1.5) / speed;
    }

    /// <summary>A reset gives every invested point back and uses one of the resets.</summary>
    public void ResetAttributes()
    {
        Resets--;
        ResetAttributesExile();
        Panel.UpdateResets();
    }

    /// <summary>The exile's reset (the confirmation's option): points back, no reset used.</summary>
    public void ResetAttributesExile()
    {
        foreach (AttributeBar bar in Bars())
            bar.parameter.Reset();
        Panel.EnableButtons();
    }

    /// <summary>With no free points there is nothing to fill the bars with.</summary>
    public void CheckButon()
    {
        if (Free.ValueInt <= 0)
            Panel.FillButton.SetActive(false);
    }
}
