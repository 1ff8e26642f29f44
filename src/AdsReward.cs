/*
 * Applies an effect for Duration seconds, and a countdown coroutine removes it when time runs out.
 * Activating again removes and reapplies the effect, resets the time and replaces the running
 * coroutine, so the full duration restarts rather than stacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsReward : MonoBehaviour
{
    public bool Active;
    public float Duration;
    public float CurrentTime;
    public SimpleEffect effect;
    public string Description;

    IEnumerator off;

    public void Activate()
    {
        if (Active)
        {
            effect.Delete();
        }
        Active = true;
        effect.Apply();
        CurrentTime = Duration;

        if (off != null)
        {
            StopCoroutine(off);
        }
        off = off_delay();
        StartCoroutine(off);
    }

    IEnumerator off_delay()
    {
        while (CurrentTime > 0)
        {
            yield return null;
            CurrentTime -= Time.deltaTime;
        }
        effect.Delete();
        Active = false;
        off = null;
    }
}
