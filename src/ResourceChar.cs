/*
 * Character counters Total, Free, Seached and Rate, numbered 0 to 3.
 */
using UnityEngine;

public enum ResourceChar
{
    Total = 0,
    Free = 1,
    Seached = 2,
    Rate = 3,
}
