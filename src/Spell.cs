/*
 * One spell of the spell book, built from its SpellFormat record: its group, charge build-up,
 * stored charges, uses, duration and the effects a cast applies.
 */
using System.Collections.Generic;

public class Spell
{
    public Spells NameKey;
    public SpellTypeGroup Type;
    public bool active;
    public bool AvailableToUse;
    public bool ShardsBuilding;
    public bool ResetUses;
    public float FullBuild;
    public ulong chargeCount;
    public VariableComplex Use;
    public Variable UseThisRun;
    public Variable Duration;
    public List<IEffect> effects;

    public void AddProgressBuild(float v, bool flag = true)
    {
        // gap: issue 4
    }

    public void Spend()
    {
        // gap: issue 4
    }

    public void Delete()
    {
        // gap: issue 4
    }

    public void ResetUsesAll(bool flag)
    {
        // gap: issue 4
    }
}
