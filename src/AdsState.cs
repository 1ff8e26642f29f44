/*
 * States of an ad, where None is 0, the default for an unset field.
 */
using UnityEngine;

public enum AdsState
{
    None = 0,
    Open = 1,
    Complete = 2,
    Abandoned = 3,
}
