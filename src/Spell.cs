/*
 * One spell of the spell book, built from its SpellFormat record: its group, charge build-up,
 * stored charges, uses, duration and the effects a cast applies. Progress turns into a charge at
 * each FullBuild, up to the scrolls' MaxCharge; a full spell keeps its bar full. A shards-building
 * spell is fed by shards, the others by time. AvailableToUse: the current hero's level meets the
 * requirement, less the game's LevelReduction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class Spell
{
    public Spells NameKey;
    public string Name;
    public SpellTypeGroup Type;
    public bool active;
    public bool ShardsBuilding;
    public bool ResetUses;
    public int Requirements;
    public float FullBuild;
    public float progress;
    public ulong chargeCount;
    public VariableComplex Use;
    public Variable UseThisRun;
    public Variable Duration;
    public List<IEffect> effects;
    /// <summary>The autocast mode the player marked this spell with in the choose panel.</summary>
    public AutocastModes.Mode autocast;

    public Spell(SpellFormat f)
    {
        NameKey = (Spells)Enum.Parse(typeof(Spells), f.Key);
        Name = f.Name;
        Type = (SpellTypeGroup)Enum.Parse(typeof(SpellTypeGroup), f.SpellType);
        FullBuild = float.Parse(f.Build, CultureInfo.InvariantCulture);
        Duration = new VariableComplex(f.Duration);
        Requirements = int.Parse(f.Requirements);
        ResetUses = bool.Parse(f.ResetUses);
        ShardsBuilding = bool.Parse(f.SB);
        Use = new VariableComplex(0);
        UseThisRun = new VariableBignumber(0);
        effects = new List<IEffect>();
    }

    public bool AvailableToUse
    {
        get { return GameManager.Instance.CurrentHero.Level.ValueInt >= Requirements - GameManager.Instance.LevelReduction.ValueInt; }
    }

    /// <summary>Adds v to the progress; shards also count into the session's shards.</summary>
    public void AddProgressBuild(float v, bool shards = true)
    {
        progress += v;
        if (shards) Statistic.ShardsSession.Change(v);
        int max = GameManager.Instance.Scrolls.MaxCharge.ValueInt;
        while (progress >= FullBuild && chargeCount < (ulong)max)
        {
            progress -= FullBuild;
            chargeCount++;
        }
        if (chargeCount >= (ulong)max && progress > FullBuild) progress = FullBuild;
    }

    public void Spend()
    {
        if (chargeCount > 0) chargeCount--;
    }

    /// <summary>Takes the effects off and stops the spell.</summary>
    public void Delete()
    {
        foreach (IEffect e in effects) e.Delete();
        active = false;
    }

    /// <summary>Zeroes the uses of this run; with all, the total uses as well.</summary>
    public void ResetUsesAll(bool all)
    {
        UseThisRun.SetValue(0);
        if (all) Use.SetValue(0);
    }
}
