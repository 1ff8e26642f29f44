/*
 * Companion resources numbered 0 to 9, with Level at 8 rather than first.
 */
using UnityEngine;

public enum ResourcePet
{
    BonusExp = 0,
    MaxLevel = 1,
    MaxLevelAllTime = 2,
    Time = 3,
    AbilityPower = 4,
    AbilityPowerT1 = 5,
    AbilityPowerT2 = 6,
    StartingLvl = 7,
    Level = 8,
    ChargeAbility = 9,
}
