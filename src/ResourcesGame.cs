/*
 * Game resources in two blocks: Relic through TrialRune at 0–7, and the Buff members at 8–12.
 */
using UnityEngine;

public enum ResourcesGame
{
    Relic = 0, AlterationSand, RedDust, GreenDust, BlueDust, YellowDust, EnchantingDust, TrialRune,
    BuffProfit = 8, BuffAttribute, BuffClick, BuffVoid, BuffShard
}
