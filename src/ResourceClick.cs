/*
 * Click resources numbered 0 to 10 without gaps, covering manual and automatic clicks.
 */
using UnityEngine;

public enum ResourceClick
{
    Profit = 0,
    AutoClickProfit = 1,
    CritChance = 2,
    CritProfit = 3,
    Total = 4,
    TotalAllTime = 5,
    AutoTotal = 6,
    AutoTotalAllTime = 7,
    PercentPPS = 8,
    CritRating = 9,
    Auto = 10,
}
