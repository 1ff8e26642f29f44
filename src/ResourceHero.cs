/*
 * Hero resources numbered 0 to 11, with HC, LS and CT at 8 to 10.
 */
using UnityEngine;

public enum ResourceHero
{
    Level = 0,
    MaxLevelAllTime = 1,
    Exp = 2,
    Time = 3,
    AbilityPower = 4,
    StackBonus = 5,
    ExpBoost = 6,
    ExpMS = 7,
    HC = 8,
    LS = 9,
    CT = 10,
    APSpeed = 11,
}
