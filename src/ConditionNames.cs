/*
 * Comparison kinds at 0–3, followed by checks on pet level, hero level, spell use and
 * achievements.
 */
using UnityEngine;

public enum ConditionNames
{
    More = 0,
    Less = 1,
    Max = 2,
    Min = 3,
    PetLevel = 4,
    HeroLevel = 5,
    SpellUse = 6,
    Achieve = 7
}
