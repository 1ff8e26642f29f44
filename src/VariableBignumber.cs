/*
 * A variable holding a BigNumber, for amounts that grow past double range such as mana, souls and
 * statistics. Besides OnChange it fires OnChangeBigNumber with the difference each change made,
 * negative when the amount went down. Its counters are read whole as ulong (ValueInt), since they
 * are added to other ulong amounts and kept in ulong fields.
 */
using System;

public class VariableBignumber : Variable
{
    public Action<BigNumber> OnChangeBigNumber;

    BigNumber value;

    public VariableBignumber() : this(new BigNumber(0))
    {
    }

    public VariableBignumber(BigNumber v)
    {
        value = initial = v;
    }

    public VariableBignumber(int v) : this(new BigNumber(v))
    {
    }

    public VariableBignumber(float v) : this(new BigNumber(v))
    {
    }

    public VariableBignumber(string v) : this(new BigNumber(v))
    {
    }

    public override BigNumber Value
    {
        get { return value; }
    }

    /// <summary>
    /// The amount as a whole ulong: fraction dropped, negative amounts 0.
    /// </summary>
    public new ulong ValueInt
    {
        get { return value.ToUlong(); }
    }

    public override void SetValue(BigNumber v)
    {
        set(v);
    }

    public override void Change(BigNumber delta)
    {
        set(value + delta);
    }

    public override void Change(BigNumber add, BigNumber mult)
    {
        set((value + add) * mult);
    }

    void set(BigNumber v)
    {
        BigNumber delta = v - value;
        value = v;
        Changed();
        if (OnChangeBigNumber != null)
            OnChangeBigNumber(delta);
    }
}
