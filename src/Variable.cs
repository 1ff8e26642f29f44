/*
 * Base of the game's changeable values (mana, levels, profit multipliers, counters). Value reads
 * it as a BigNumber, ValueInt and ValueFloat as plain numbers. SetValue replaces it, Change(delta)
 * adds to it and Change(add, mult) turns it into (value + add) * mult. Reset puts back the value
 * the variable was created with, or the value given. Every change, resets included, fires
 * OnChange, a plain field so owners can also clear it.
 */
using System;

public abstract class Variable
{
    public Action OnChange;

    /// <summary>
    /// The value given at construction, which Reset() restores.
    /// </summary>
    protected BigNumber initial;

    public abstract BigNumber Value { get; }

    public virtual int ValueInt
    {
        get { return Value.ToInt(); }
    }

    public virtual float ValueFloat
    {
        get { return Value.ToFloat(); }
    }

    public abstract void SetValue(BigNumber value);

    public abstract void Change(BigNumber delta);

    public abstract void Change(BigNumber add, BigNumber mult);

    public void Reset()
    {
        SetValue(initial);
    }

    public void Reset(BigNumber value)
    {
        SetValue(value);
    }

    protected void Changed()
    {
        if (OnChange != null)
            OnChange();
    }
}
