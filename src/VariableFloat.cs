/*
 * A variable holding a float, for small rates and chances such as the moving bonus spawn rate.
 */
public class VariableFloat : Variable
{
    float value;

    public VariableFloat(float v)
    {
        value = v;
        initial = v;
    }

    public override BigNumber Value
    {
        get { return new BigNumber(value); }
    }

    public override float ValueFloat
    {
        get { return value; }
    }

    public override void SetValue(BigNumber v)
    {
        value = v.ToFloat();
        Changed();
    }

    public override void Change(BigNumber delta)
    {
        value += delta.ToFloat();
        Changed();
    }

    public override void Change(BigNumber add, BigNumber mult)
    {
        value = (value + add.ToFloat()) * mult.ToFloat();
        Changed();
    }
}
