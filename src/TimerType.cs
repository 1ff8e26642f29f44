/*
 * Timer kinds OneShot, Periodical and PeriodicalLimited, numbered 0 to 2.
 */
using UnityEngine;

public enum TimerType
{
    OneShot = 0,
    Periodical = 1,
    PeriodicalLimited = 2
}
