/*
 * The void core (VoidMana.VoidCore, BonusSpawner.bonus): the void entities, how often and how
 * long they spawn, and the void mana a collected one gives.
 */
using System;
using System.Collections.Generic;

public class BonusBehavior
{
    public List<BonusClickable> Objects;
    public VariableComplex SpawnSpeed;
    public float SpawnRate;
    public VariableInt DecreaseSpawnOnCollect;
    public VariableComplex BonusProfit;

    public Action<BigNumber, int> OnCollect;

    public void Init(Action<BigNumber, int> onCollect)
    {
        // gap: issue 13
        OnCollect = onCollect;
    }

    public void Reset()
    {
        // gap: issue 13
    }

    public float GetInterval()
    {
        // gap: issue 13
        return 0;
    }

    public float GetScatter()
    {
        // gap: issue 13
        return 0;
    }

    public float GetLifeTime()
    {
        // gap: issue 13
        return 0;
    }

    public BigNumber GetBonusValue()
    {
        // gap: issue 13
        return 0;
    }
}
