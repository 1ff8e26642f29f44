/*
 * Three effect update modes, with Permanent at 0 as the default.
 */
using UnityEngine;

public enum EffectUpdateType
{
    Permanent = 0,
    Parameterized = 1,
    Conditional = 2,
}
