/*
 * Resource categories numbered 0 to 11 without gaps.
 */
using UnityEngine;

public enum ResourceType
{
    Base=0,
    VoidMana=1,
    Click=2,
    Building=3,
    Spell=4,
    Pet=5,
    Hero=6,
    Achiev=7,
    Char=8,
    Exorcist=9,
    Chrono=10,
    Items=11
}
