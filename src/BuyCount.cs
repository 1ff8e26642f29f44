/*
 * Purchase amounts where each value equals its count, except Max, which is -1.
 */
using UnityEngine;

public enum BuyCount
{
    x1 = 1,
    x10 = 10,
    x25 = 25,
    x100 = 100,
    x1000 = 1000,
    Max = -1
    
}
