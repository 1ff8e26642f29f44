/*
 * Turns a base amount into one-off or timed grants of mana, offline mana, bonus clicks, spell
 * shards, collectible items, shadow energy and void mana. EffectInstant keeps the shared scaling:
 * the base amount sits in time and is reshaped by a, m and the optional variable w before
 * efficiency is applied. Instant effects give their reward in Apply. Periodic ones count elapsed
 * frame time in Update and grant once per period, and some fire callbacks after each grant. Each
 * Preview repeats the same calculation without granting anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public abstract class EffectInstant : EffectDiminishing
{
    public BigNumber a;
    public BigNumber m;
    public Variable w;
    public float time = 20;
    protected BigNumber ApplyW(BigNumber t)
    {
        // With w set, t becomes (t + a*w) * (1 + m*w), e.g. t 20, a 2, m 0.1, w 5 gives (20 + 10)
        // * 1.5 = 45; without w only efficiency is applied.
        if (w != null) t = (t + a * w.Value) * (1 + m * w.Value);
        return ApplyEfficiency(t);
    }
}

[Serializable]
public class EffectAddProduction : EffectInstant
{

    public float critChance;
    public float k = 1; //only for init
    public float critProfit = 1;

    public EffectAddProduction(float t)
    {
        time = t;
        a = 0;
        m = 1;
        k = 1;
        w = null;
    }

    public EffectAddProduction(float t, BigNumber _a, BigNumber _m, Variable _w = null, float crit = 0, float crit_profit = 1)
    {
        time = t;
        a = _a;
        m = _m;
        k = 1;
        w = _w;
        critChance = crit;
        critProfit = crit_profit;
    }

    public override void Apply()
    {
        // Seconds of production; with the default k of 1 the factor (1 + k) doubles the scaled
        // time.
        BigNumber t = ApplyW(time) * (1 + k);

        // Rolls only when the effect has its own crit chance; that chance is multiplied by the
        // orb's crit chance and compared with a roll between 0 and 1.
        if (critChance != 0 && Random.Range(0f, 1f) < critChance * GameManager.Instance.Orb.crit_chance.Value)
        {
            t *= (1 + critProfit * GameManager.Instance.Orb.crit_profit.Value);
            if (GameManager.Instance.CurrentPet.Pet != null)
                t *= GameManager.Instance.CurrentPet.Pet.Level.Value.Pow(1.2); //crit boost from pet
        }

        // Mana granted is current production per second times the computed seconds.
        GameManager.Instance.ManaChange(GameManager.Instance.PPS.Value * t);
    }

    public override string Preview(string key = "")
    {
        BigNumber t = ApplyW(time) * (1 + k);
        if (key == "t")
        {
            // Amounts above ulong.MaxValue are printed as raw seconds instead of going through
            // time_to_string.
            if (t > ulong.MaxValue) return t.ToReadableString("F0") + " sec";
            return Statistic.time_to_string(t);
        }

        if (key == "m")
        {
            // Shows the crit payout estimate.
            t = t * critProfit * GameManager.Instance.Orb.crit_profit.Value;
            if (GameManager.Instance.CurrentPet.Pet != null) t *= GameManager.Instance.CurrentPet.Pet.Level.ValueInt;
            return (GameManager.Instance.PPS.Value * t).ToReadableString("F0");
        }

        return "+" + (GameManager.Instance.PPS.Value * t).ToReadableString("F0");
    }
}

[Serializable]
public class EffectAddProductionPeriodic : EffectAddProduction
{
    public float period = 1;
    float timer;
    public EffectAddProductionPeriodic(float t, float rate) : base(t) { period = rate; }
    public EffectAddProductionPeriodic(float t, float rate, BigNumber _a, BigNumber _m, Variable _w = null) : base(t, _a, _m, _w, 0, 1) { period = rate; }
    public Action OnTick;
    public override void Apply()
    {
        // Resetting the timer here also drops any leftover past the period when Update calls
        // Apply, so at most one grant happens per frame.
        timer = 0;
        base.Apply();
        OnTick?.Invoke();
    }
    public override void Update()
    {
        if (timer >= period)
        {
            timer -= period;
            Apply();
        }
        // Added after the check, so this frame's time only counts toward the next frame's test.
        timer += Time.deltaTime;
    }
}

[Serializable]
public class EffectAddOfflineProduction : EffectInstant
{
    public float diminishing_param = 1;

    public EffectAddOfflineProduction(float t)
    {
        time = t;
        a = 0;
        m = 1;
        w = null;
    }

    public EffectAddOfflineProduction(float t, BigNumber _a, BigNumber _m, Variable _w = null, float diminish = 1f, float diminish_p = 1f)
    {
        time = t;
        a = _a;
        m = _m;
        w = _w;
        diminishing = diminish;
        diminishing_param = diminish_p;
    }

    public override void Apply()
    {
        // Unlike EffectAddProduction there is no (1 + k) factor; the seconds are scaled by the
        // offline production value instead.
        BigNumber t = ApplyW(time);
        BigNumber k = GameManager.Instance.OfflineProduction.Value;
        // An exponent other than 1 bends the offline production multiplier, e.g. a value of 4 with
        // exponent 0.5 becomes 2.
        if (diminishing_param != 1f) k = k.Pow(diminishing_param);
        t *= k;
        GameManager.Instance.ManaChange(GameManager.Instance.PPS.Value * t);
    }

    public override string Preview(string key = "")
    {
        BigNumber t = ApplyW(time);
        // The time text returns before the offline multiplier is applied.
        if (key == "t")
        {
            if (t > ulong.MaxValue) return t.ToReadableString("F0");
            return Statistic.time_to_string(t);
        }
        BigNumber k = GameManager.Instance.OfflineProduction.Value;
        if (diminishing_param != 1f) k = k.Pow(diminishing_param);
        t *= k;

        return "+" + (GameManager.Instance.PPS.Value * t).ToReadableString("F0");
    }
}

[Serializable]
public class EffectUseMega : EffectDiminishing
{
    Variable mega;

    public float uses = 1;
    public float k = 1; //only for init

    public EffectUseMega(float t, float dimish = 1f)
    {
        uses = t;
        diminishing = dimish;
    }

    public override void Apply()
    {
        // Resolved by name on first use; if the resource is missing, Apply grants nothing.
        if (mega == null)
            mega = GameContext.GetResource("Exorcist.MegaProfit");
        if (mega == null) { return; }

        // Number of bonus clicks, raised by efficiency directly or by efficiency to the
        // diminishing power.
        BigNumber t = uses * k;
        if (efficiency != null)
        {
            if (diminishing == 1f)
                t *= (1 + efficiency.Value);
            else
                t *= (1 + efficiency.Value.Pow(diminishing));
        }
        // Click statistics record the whole-number click count before click profit is applied.
        Statistic.Change(Statistic.HCTotal, t.ToInt());
        t *= GameManager.Instance.Orb.click_profit.Value;

        if (Random.Range(0f, 100f) < GameManager.Instance.Orb.crit_chance.Value)
            t *= (1 + GameManager.Instance.Orb.crit_profit.Value);


        GameManager.Instance.ManaChange(t * mega.Value);
    }

    public override string Preview(string key = "")
    {
        BigNumber t = uses * k;
        if (efficiency != null)
        {
            if (diminishing == 1f)
                t *= (1 + efficiency.Value);
            else
                t *= (1 + efficiency.Value.Pow(diminishing));
        }
        if (key == "a")
        {
            // mega is only set after a first Apply, so until then the mana preview is empty.
            if (mega != null)
            {
                return (t * GameManager.Instance.Orb.click_profit.Value * mega.Value).ToReadableString("F2");
            }
            return string.Empty;
        }

        // Without key "a" the preview is the click count.
        return t.ToInt().ToString();
    }
}

[Serializable]
public class EffectAddShardInstant : EffectInstant
{
    List<Spells> except; 
    public EffectAddShardInstant(BigNumber _v, List<Spells> _exept = null)
    {
        // The shard amount is kept in time so ApplyW can scale it like the other instant effects.
        time = _v.ToFloat();
        a = 0;
        m = 1;
        w = null;
        except = _exept;
    }

    public EffectAddShardInstant(BigNumber _v, BigNumber _a, BigNumber _m, Variable _w = null, List<Spells> _exept = null, float diminish = 1f)
    {
        time = _v.ToFloat();
        a = _a;
        m = _m;
        w = _w;
        except = _exept;
        diminishing = diminish;
    }

    public override void Apply()
    {
        BigNumber t = ApplyW(time);
        // Capped at 1e12 before the conversion to float for AddShardsRandom; shards for spells in
        // except are not given.
        if (t > (BigNumber)"1e12") t = (BigNumber)"1e12";
        GameManager.Instance.Scrolls.AddShardsRandom(t.ToFloat(), except);
    }

    public override string Preview(string key = "")
    {
        BigNumber t = ApplyW(time);
        return "+" + t.ToReadableString("F0");
    }
}

[Serializable]
public class EffectAddShardPeriodic : EffectAddShardInstant
{
    public float Frequency;
    public float timer;
    public Action OnApply;
    public EffectAddShardPeriodic(float frequency, BigNumber _v, BigNumber _a, BigNumber _m, Variable _w = null, float diminish = 1f) : base(_v, _a, _m, _w, null, diminish)
    {
        Frequency = frequency;
    }
    public EffectAddShardPeriodic(float shard, float frequency) : base(shard, null)
    {
        Frequency = frequency;
    }
    /// <summary>
    /// Only resets the timer and fires OnApply; shards come solely from Update.
    /// </summary>
    public override void Apply()
    {
        timer = 0;
        OnApply?.Invoke();
    }

    public override void Update()
    {
        if (Frequency == 0)
            return;

        timer += Time.deltaTime;
        // Catches up missed periods, e.g. Frequency 2 and timer 1.3 gives 2 grants and leaves 0.3
        // for the next period; Frequency 0 disables granting.
        if (timer > 1f / Frequency)
        {
            int apply_times = (int)(timer * Frequency);
            for (int i = 0; i < apply_times; i++)
            {
                base.Apply();
                OnApply?.Invoke();
            }
            timer -= apply_times / Frequency;
        }
    }

}

[Serializable]
public class EffectAddCollectItem : EffectInstant
{
    public float Frequency;

    float timer;
    /// <summary>
    /// The item count is kept in time, so ApplyW and diminishing 2 scale it.
    /// </summary>
    public EffectAddCollectItem(int count, float frequency = 0)
    {
        time = count;
        Frequency = frequency;
        diminishing = 2f;
    }

    public override void Apply()
    {
        // Records the level time as the start of the next interval and spawns one batch at once.
        timer = Time.timeSinceLevelLoad;
        add_collect(1);
    }

    public override void Update()
    {
        if (Frequency == 0) return;

        var t = Time.timeSinceLevelLoad - timer;
        if (t > 1 / Frequency)
        {
            // Spawns one batch per whole period elapsed, e.g. Frequency 0.5 and 5 seconds gives 2
            // batches; the timer then moves to now, so the remaining fraction is dropped.
            int periods = (int)(t * Frequency);
            add_collect(periods);
            timer += t;
        }
    }

    public int GetCollected()
    {
        // Scaled count rounded down, so fractional items are never spawned.
        return Convert.ToInt32(Math.Floor(ApplyW(time).ToDouble()));
    }

    void add_collect(float k)
    {
        // k is truncated before multiplying, so a count of 3 with k 2 spawns 6 items.
        int count = GetCollected() * (int)k;
        GameManager.Instance.BonusSpawner.AddItems(count);
    }

    public override string Preview(string key = "")
    {
        return GetCollected().ToString();
    }
}

[Serializable]
public class EffectAddShadows : EffectInstant
{
    ShadowEnergyManager shadows;

    public EffectAddShadows(float t, BigNumber _a, BigNumber _m, Variable _w = null, float diminish = 1f)
    {
        time = t;
        a = _a;
        m = _m;
        w = _w;
        diminishing = diminish;
    }

    public override void Apply()
    {
        // Cached only once the manager exists and is activated; until then Apply does nothing.
        if (shadows == null) 
        {
            if (ShadowEnergyManager.instance != null && ShadowEnergyManager.instance.isActivated())
                shadows = ShadowEnergyManager.instance;
        }

        if (shadows == null) return;

        // The manager's IncomeMod multiplies the grant but is left out of Preview.
        BigNumber gain = ApplyW(time) * shadows.IncomeMod.Value;
        shadows.ShadowEnergy.Change(gain);
        Statistic.Change(Statistic.LSTotal, gain);
    }

    public override string Preview(string key = "")
    {
        return ApplyW(time).ToReadableString("F0");
    }
}

[Serializable]
public class EffectAddVoidMana : EffectDiminishing
{
    public BigNumber Count;
    public float Frequency;
    public Variable Parameter;
    public Action OnApply; 
  
    /// <summary>
    /// Fractional periods carry over; Update subtracts only whole periods, as in
    /// EffectAddShardPeriodic.
    /// </summary>
    public float timer; 

    public EffectAddVoidMana(float count, float frequency = 0, Variable W = null)
    {
        Count = count;
        Frequency = frequency;
        Parameter = W; 
    }

    /// <summary>
    /// Grants once at activation, unlike EffectAddShardPeriodic, which only starts its timer.
    /// </summary>
    public override void Apply()
    {
        timer = 0;
        add_void_mana();
    }

    public override void Update()
    {
        if (Frequency == 0)
            return;

        timer += Time.deltaTime;
        if (timer > 1f / Frequency)
        {
            int apply_times = (int)(timer * Frequency);
            for (int i = 0; i < apply_times; i++)
            {
                add_void_mana();
            }
            timer -= apply_times / Frequency;
        }
    }

    protected virtual void add_void_mana()
    {
        // Count is multiplied by Parameter's value when present, then efficiency is applied;
        // OnApply fires after every grant.
        BigNumber count = Count;

        if (Parameter != null){
            count *= Parameter.Value;
        }

        count = ApplyEfficiency(count);

        GameManager.Instance.VoidManaChange(count);
        OnApply?.Invoke();
    }
      
    public override string Preview(string key = "")
    {
        BigNumber count = Count;
        
        if (Parameter != null){
            count *= Parameter.Value;
        }

        count = ApplyEfficiency(count); 
            
        return count.ToReadableString("F2");
    }
}
