/*
 * Events that can trigger a quote, numbered 0 to 7.
 */
using UnityEngine;

public enum QuoteTrigger
{
    Choose = 0,
    LevelUp = 1,
    Cast = 2,
    CastEvo = 3,
    CastInca = 4,
    CastSumm = 5,
    Void = 6,
    Special = 7
}
