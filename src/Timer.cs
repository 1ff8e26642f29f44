/*
 * One running timer. A one-shot timer calls onEnd once after its duration. A periodical timer
 * calls onTick every period; a limited one ends with onEnd once its duration has passed. Stop ends it without
 * calling onEnd; it is safe to call more than once and from inside the timer's own callbacks.
 */
using System;

public class Timer
{
    public TimerType Type;
    public float Duration;
    public float Period;
    public bool Realtime;
    public bool Stopped { get; private set; }

    private Action onTick, onEnd;
    private float elapsed, since_tick;

    public Timer(TimerType type, float duration, float period, Action onTick, Action onEnd, bool realtime)
    {
        Type = type;
        Duration = duration;
        Period = period;
        this.onTick = onTick;
        this.onEnd = onEnd;
        Realtime = realtime;
    }

    public void Stop()
    {
        Stopped = true;
    }

    public void Tick(float dt)
    {
        if (Stopped)
            return;
        elapsed += dt;
        if (Type != TimerType.OneShot && Period > 0)
        {
            since_tick += dt;
            while (since_tick >= Period && !Stopped)
            {
                since_tick -= Period;
                if (onTick != null) onTick();
            }
        }
        if (Type != TimerType.Periodical && elapsed >= Duration && !Stopped)
        {
            Stopped = true;
            if (onEnd != null) onEnd();
        }
    }
}
