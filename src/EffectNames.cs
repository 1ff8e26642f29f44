/*
 * Formula names Linear, Pow, Log10, Ln and PowA, numbered 0 to 4.
 */
using UnityEngine;

public enum EffectNames
{
    Linear = 0,
    Pow = 1,
    Log10 = 2,
    Ln = 3,
    PowA = 4
}
