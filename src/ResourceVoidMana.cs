/*
 * Void mana resources numbered 0 to 12 without gaps, covering value, spawning, collecting and buff
 * chance.
 */
using UnityEngine;

public enum ResourceVoidMana
{
    Value = 0, 
    Power = 1, 
    Decrease = 2, 
    LifeTime = 3, 
    SpawnPeriod = 4, 
    SpawnSpeed = 5, 
    Bonus = 6 ,
    Total = 7,
    TotalAllTime = 8,
    Collect = 9,
    CollectTotal = 10,
    BuffChance = 11,
    DecreaseSpawnOnCollect = 12,

}
