/*
 * The buffs (GameManager.BuffManager): grants a random one for a time, lists those not running,
 * and turns them all off and back on around a challenge.
 */
using System.Collections.Generic;

public class BuffManager
{
    public int GainRandom(float seconds, bool flag)
    {
        // gap: issue 4
        return 0;
    }

    public List<Buff> GetAllNonActive()
    {
        // gap: issue 4
        return new List<Buff>();
    }

    public void OffBuffs()
    {
        // gap: issue 4
    }

    public void OnBuffs()
    {
        // gap: issue 4
    }
}
