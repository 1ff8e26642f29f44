/*
 * A variable holding a whole number, for levels, charges and counters. Amounts are cut to whole
 * numbers toward zero before they are added, so adding x and later -x always returns to the
 * start, e.g. a reduction of 4.5 levels adds 4 and its removal takes the same 4 away.
 */
public class VariableInt : Variable
{
    int value;

    public VariableInt(int v)
    {
        value = v;
        initial = v;
    }

    public override BigNumber Value
    {
        get { return new BigNumber(value); }
    }

    public override int ValueInt
    {
        get { return value; }
    }

    public override float ValueFloat
    {
        get { return value; }
    }

    public override void SetValue(BigNumber v)
    {
        value = v.ToInt();
        Changed();
    }

    public override void Change(BigNumber delta)
    {
        value += delta.ToInt();
        Changed();
    }

    public override void Change(BigNumber add, BigNumber mult)
    {
        value = (new BigNumber(value + add.ToInt()) * mult).ToInt();
        Changed();
    }
}
