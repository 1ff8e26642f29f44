/*
 * Trades void mana for shards. Casting removes everything above V^mod from void mana, where V is
 * the current void mana, and turns the removed amount into a value for a periodic shard effect
 * that Update then drives.
 */
using System.Collections.Generic;

public class TradeVoidToShardsEffect : IEffect
{
    public float mod;
    public float k;
    private SimpleEffect e;
    private EffectAddShardPeriodic esp;
    private VariableBignumber v;

    private Variable efficiency;
    private float rate;
    public BigNumber reap;
    private bool activate;

    public TradeVoidToShardsEffect(float _mod, float _k,  List<Spells> exept, float ratio = 0.8f)
    {
        v = new VariableBignumber();
        mod = _mod;
        k = _k;
        rate = ratio;
        esp = new EffectAddShardPeriodic((float)v.Value.ToDouble(),1f);
    }
    public void Apply()
    {
        // With V=10000 and mod=0.5 the player keeps 100 and reap is 9900, so v becomes 9900^k
        // times (1 + efficiency^rate).
        reap = GameManager.Instance.VoidMana.Value - GameManager.Instance.VoidMana.Value.Pow(mod);
        v.SetValue(reap.Pow(k) * (1 + efficiency.Value.Pow(rate)));
        GameManager.Instance.VoidMana.Change(-reap);
        esp.time =(float) v.Value.ToDouble();
        esp.Apply();
        activate = true;
    }

    public void SetEfficiency(Variable eff = null)
    {
        efficiency = eff;
    }

    public void Delete()
    {
        esp.Delete();
        activate = false;
    }

    public void Update()
    {
        esp.Update();
    }

    public string Preview(string key = "")
    {
        var kept = GameManager.Instance.VoidMana.Value.Pow(mod);
        if(key == "t")
        {
            return kept.ToReadableString("F2");
        }
        // After a cast the preview shows the value fixed at cast time. Before that it recomputes
        // the value from current void mana without spending anything.
        if (activate)
        {
            return v.Value.ToReadableString("F2");
        }
        var reap = GameManager.Instance.VoidMana.Value - kept;
        v.SetValue(reap.Pow(k) * (1 + efficiency.Value.Pow(rate)));
        return v.Value.ToReadableString("F2");
    }
}
