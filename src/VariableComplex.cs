/*
 * A variable made of a base value and modifiers, for values that many effects change at once,
 * like the global profit multiplier. SetValue, Change(delta) and ChangeValue(add, mult) work on
 * the base; Change(add, mult) adds a modifier: add joins the sum of addends and mult the product
 * of multipliers, and Value = (base + addends) * multipliers. A modifier that is the exact inverse
 * of one already held (-add, or 1 / mult) takes that one out instead of piling up, so an effect
 * applied and deleted any number of times leaves Value exactly where it was. ApplyModOnVar runs
 * another number through the same modifiers. Reset changes only the base; the modifiers belong to
 * the effects that added them.
 */
using System.Collections.Generic;

public class VariableComplex : Variable
{
    BigNumber base_value;
    List<BigNumber> addends = new List<BigNumber>();
    List<BigNumber> multipliers = new List<BigNumber>();
    BigNumber add = 0;
    BigNumber mult = 1;
    BigNumber value;

    public VariableComplex(string v) : this(new BigNumber(v))
    {
    }

    public VariableComplex(int v) : this(new BigNumber(v))
    {
    }

    public VariableComplex(float v) : this(new BigNumber(v))
    {
    }

    public VariableComplex(double v) : this(new BigNumber(v))
    {
    }

    VariableComplex(BigNumber v)
    {
        base_value = initial = value = v;
    }

    public override BigNumber Value
    {
        get { return value; }
    }

    /// <summary>
    /// The base alone, without modifiers.
    /// </summary>
    public BigNumber GetInternalValue
    {
        get { return base_value; }
    }

    public override void SetValue(BigNumber v)
    {
        base_value = v;
        update();
    }

    public override void Change(BigNumber delta)
    {
        base_value += delta;
        update();
    }

    /// <summary>
    /// Changes the base: base = (base + add) * mult.
    /// </summary>
    public void ChangeValue(BigNumber add, BigNumber mult)
    {
        base_value = (base_value + add) * mult;
        update();
    }

    /// <summary>
    /// Adds the modifiers add and mult; Change(-add, 1 / mult) takes them out again.
    /// </summary>
    public override void Change(BigNumber add, BigNumber mult)
    {
        if (add != 0)
        {
            if (remove_inverse(addends, add, false))
                this.add = sum();
            else
            {
                addends.Add(add);
                this.add += add;
            }
        }
        if (mult != 1)
        {
            if (remove_inverse(multipliers, mult, true))
                this.mult = product();
            else
            {
                multipliers.Add(mult);
                this.mult *= mult;
            }
        }
        update();
    }

    /// <summary>
    /// (x + addends) * multipliers; e.g. with a multiplier of 0.5, 0.01 becomes 0.005.
    /// </summary>
    public BigNumber ApplyModOnVar(BigNumber x)
    {
        return (x + add) * mult;
    }

    /// <summary>
    /// Removes the latest modifier whose inverse is v. The remaining ones keep their order, and
    /// sum and product are taken again in that order, so they come out exactly as they were
    /// before that modifier was added.
    /// </summary>
    bool remove_inverse(List<BigNumber> list, BigNumber v, bool multiplier)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            BigNumber inverse = multiplier ? BigNumber.One / list[i] : -list[i];
            if (inverse == v)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    BigNumber sum()
    {
        BigNumber result = 0;
        for (int i = 0; i < addends.Count; i++)
            result += addends[i];
        return result;
    }

    BigNumber product()
    {
        BigNumber result = 1;
        for (int i = 0; i < multipliers.Count; i++)
            result *= multipliers[i];
        return result;
    }

    void update()
    {
        value = (base_value + add) * mult;
        Changed();
    }
}
