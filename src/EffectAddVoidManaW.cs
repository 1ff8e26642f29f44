/// <summary>
/// Adds void mana through the base effect, but first sets its parameter to 1 + A times W to the
/// power M, using W's current value, both when casting and when previewing. For example, A=2, W=3
/// and M=2 give 19.
/// </summary>
public class EffectAddVoidManaW : EffectAddVoidMana
{
    public BigNumber A;
    public float M;
    public Variable W;

    public EffectAddVoidManaW(float count, BigNumber a, float m, Variable W, float frequency = 0, float dimish = 1, float pow_dimish = 1)
        : base(count, frequency, null)
    {
        this.W = W;
        A = a;
        M = m;
        diminishing = dimish;
        pow_diminishing = pow_dimish;
        Parameter = new VariableBignumber(0);
    }

    protected override void add_void_mana()
    {
        Parameter.SetValue(1 + A * W.Value.Pow(M));
        base.add_void_mana();
    }

    public override string Preview(string key = "")
    {
        Parameter.SetValue(1 + A * W.Value.Pow(M));
        return base.Preview(key);
    }
}
