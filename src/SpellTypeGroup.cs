/*
 * The three spell groups, numbered 0 to 2.
 */
using UnityEngine;

public enum SpellTypeGroup
{
    Evocation = 0,
    Summoning = 1,
    Incantation = 2
}
