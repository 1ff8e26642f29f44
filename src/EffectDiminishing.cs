/*
 * Base of the effects that an efficiency variable can strengthen (SimpleEffect, the instant and
 * periodic spell effects). ApplyEfficiency scales an amount by (1 + efficiency^diminishing),
 * raised to pow_diminishing, so a diminishing below 1 makes high efficiency pay off less; without
 * an efficiency variable amounts stay as they are. GetEfficiency gives that factor alone (1 when
 * there is no efficiency) and copies it into preview_eff for previews; RecalculateEff also keeps it
 * in prev_e, the factor an applied effect was made with. Apply, Delete and Update do nothing here.
 */
using System;

[Serializable]
public abstract class EffectDiminishing : IEffect
{
    public float diminishing = 1;
    public float pow_diminishing = 1;

    protected Variable efficiency;
    /// <summary>
    /// The efficiency factor at the last RecalculateEff.
    /// </summary>
    protected BigNumber prev_e;
    /// <summary>
    /// The current efficiency factor, for previews; 1 until an efficiency is set.
    /// </summary>
    protected Variable preview_eff = new VariableBignumber(1);

    public virtual void Apply()
    {
    }

    public virtual void Delete()
    {
    }

    public virtual void Update()
    {
    }

    public virtual string Preview(string key = "")
    {
        return string.Empty;
    }

    /// <summary>
    /// Only preview_eff follows at once; an applied effect picks the new factor up on its next
    /// Update, when prev_e no longer matches.
    /// </summary>
    public virtual void SetEfficiency(Variable eff = null)
    {
        efficiency = eff;
        GetEfficiency();
    }

    /// <summary>
    /// x * (1 + efficiency^diminishing)^pow_diminishing, e.g. 20 with efficiency 4 and diminishing
    /// 0.5 gives 20 * 3 = 60.
    /// </summary>
    protected BigNumber ApplyEfficiency(BigNumber x)
    {
        if (efficiency == null)
            return x;
        BigNumber k = 1 + (diminishing == 1f ? efficiency.Value : efficiency.Value.Pow(diminishing));
        if (pow_diminishing != 1f)
            k = k.Pow(pow_diminishing);
        return x * k;
    }

    public BigNumber GetEfficiency()
    {
        BigNumber e = ApplyEfficiency(BigNumber.One);
        preview_eff.SetValue(e);
        return e;
    }

    protected void RecalculateEff()
    {
        prev_e = GetEfficiency();
    }
}
