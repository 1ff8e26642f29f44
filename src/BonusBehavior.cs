/*
 * The void core (VoidMana.VoidCore, BonusSpawner.bonus): the void entities, how often and how
 * long they spawn, and the void mana a collected one gives. Init makes its Variables and puts them
 * into GameContext under "VoidMana.<name>"; Reset puts their bases back.
 */
using System;
using System.Collections.Generic;

public class BonusBehavior
{
    public List<BonusClickable> Objects = new List<BonusClickable>();
    public VariableComplex SpawnSpeed;
    public float SpawnRate = 1;
    public VariableInt DecreaseSpawnOnCollect;
    public VariableComplex BonusProfit;
    public VariableComplex SpawnPeriod;
    public VariableComplex LifeTime;

    public Action<BigNumber, int> OnCollect;

    public void Init(Action<BigNumber, int> onCollect)
    {
        SpawnSpeed = new VariableComplex(1);
        DecreaseSpawnOnCollect = new VariableInt(0);
        BonusProfit = new VariableComplex(100);
        SpawnPeriod = new VariableComplex(20);
        LifeTime = new VariableComplex(60);
        add(ResourceVoidMana.SpawnSpeed, SpawnSpeed);
        add(ResourceVoidMana.DecreaseSpawnOnCollect, DecreaseSpawnOnCollect);
        add(ResourceVoidMana.Bonus, BonusProfit);
        add(ResourceVoidMana.SpawnPeriod, SpawnPeriod);
        add(ResourceVoidMana.LifeTime, LifeTime);
        OnCollect = onCollect;
    }

    private static void add(ResourceVoidMana key, Variable variable)
    {
        GameContext.ContextAddResource(ResourceType.VoidMana + "." + key, variable);
    }

    public void Reset()
    {
        SpawnSpeed.Reset();
        BonusProfit.Reset();
        SpawnPeriod.Reset();
        LifeTime.Reset();
    }

    /// <summary>Seconds between spawns, before the scatter.</summary>
    public float GetInterval()
    {
        return SpawnPeriod.ValueFloat;
    }

    /// <summary>A spawn comes up to this many seconds sooner or later than the interval.</summary>
    public float GetScatter()
    {
        return SpawnPeriod.ValueFloat / 4;
    }

    public float GetLifeTime()
    {
        return LifeTime.ValueFloat;
    }

    /// <summary>The void mana one collected entity gives.</summary>
    public BigNumber GetBonusValue()
    {
        return BonusProfit.Value;
    }
}
