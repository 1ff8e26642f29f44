/*
 * Stats numbered from 0 in listed order, since only Mana has an explicit value.
 */
using UnityEngine;

public enum StatsOnPanel
{
    Mana = 0,
    PPS,
    VoidMana,
    Souls,
    ClickProfit,
    CritChance,
    CritProfit
}
