/*
 * Per-building fields Profit, Cost, Level and CostGrowth, numbered 0 to 3.
 */
using UnityEngine;

public enum ResourceBuild
{
    Profit = 0,
    Cost = 1,
    Level = 2,
    CostGrowth = 3,
}
