/*
 * The timers behind GameManager.Instance.Timers. Each frame GameManager calls Tick, which advances
 * every live timer (in real time or in game time, as each asked) and forgets the finished ones.
 */
using System;
using System.Collections.Generic;

public class TimerManager
{
    private List<Timer> timers = new List<Timer>();

    public Timer GetOneShot(float delay, Action onEnd, bool realtime)
    {
        return add(new Timer(TimerType.OneShot, delay, 0, null, onEnd, realtime));
    }

    public Timer GetPeriodical(float duration, float period, Action onTick, Action onEnd, bool realtime)
    {
        return add(new Timer(TimerType.PeriodicalLimited, duration, period, onTick, onEnd, realtime));
    }

    private Timer add(Timer timer)
    {
        timers.Add(timer);
        return timer;
    }

    public void Tick(float dt, float unscaled_dt)
    {
        foreach (var timer in timers.ToArray())
        {
            timer.Tick(timer.Realtime ? unscaled_dt : dt);
        }
        timers.RemoveAll(t => t.Stopped);
    }
}
