/*
 * Four spell behaviours numbered 0 to 3, with Instant as the default.
 */
using UnityEngine;

public enum SpellTypeBehavior
{
    Instant = 0,
    Periodic = 1,
    Buff = 2,
    Permanent = 3,

}
