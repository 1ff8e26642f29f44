/*
 * General resource keys numbered 0 to 19 without gaps, so adding one after IdleSaveClicksCD leaves
 * every existing number unchanged.
 */
using UnityEngine;

public enum ResourceBase
{
    Mana = 0,
    AllBuildingsProfit = 1,
    PPS = 2,
    SoulPower = 3,
    Souls = 4,
    Ascends = 5,
    IdleTime = 6,
    IdleBonus = 7,
    ManaTotal = 8,
    ManaAllTime = 9,
    OfflineProduction = 10,
    TotalBuildings = 11,
    TotalUpgrades = 12,
    PlayedTime = 13,
    PlayedTimeTotal = 14,
    OfflineTimeTotal = 15,
    IdleTimeSession = 16,
    IdleTimeTotal = 17,
    IdleSaveClicks = 18,
    IdleSaveClicksCD = 19
}
