/*
 * Spell resources numbered 0 to 20 without gaps.
 */
using UnityEngine;

public enum ResourceSpell
{
    SpellCast = 0,
    SpellCastTotal = 1,
    Shards = 2,
    ShardsTotal = 3,
    MaxCharge = 4,
    BaseProgress = 5,
    ClickProgress = 6,
    ScrollCount = 7,
    AutoCastCount = 8,
    MaxPoolTime = 9,
    /// <summary>
    /// These pairs run Evocation, Incantation, Summoning, while SpellTypeGroup numbers Summoning as
    /// 1. So 10 + 2 × group gives 12 for Summoning, not its 14.
    /// </summary>
    EvocationEfficiency = 10,
    EvocationDuration = 11,
    IncantationEfficiency = 12,
    IncantationDuration = 13,
    SummoningEfficiency = 14,
    SummoningDuration = 15,
    PoolProgress = 16,
    CostReduction = 17,
    NonShardCostReduction = 18,
    AccumutaledCasts = 19,
    PersistentMult = 20
}
