/*
 * Clicking the tree runs a chase of its lights for six seconds of real time. Each lightAnimation
 * coroutine fades one light in and out and, halfway through, starts the coroutine for the next
 * light, wrapping back to the first. Stop only blocks further hand-offs, so the chain ends when
 * the last running light finishes.
 */
using System.Collections;
using UnityEngine;

public class NYTree : MonoBehaviour
{
    public SpriteRenderer[] lights;

    private float timer;
    private bool stoped;
    private IEnumerator currentAnim;
    private float animationDuration = 6f;
    public void OnMouseDown()
    {
        timer = animationDuration;
        stoped = false;
        // A click during a running chain only extends the timer; a new chain starts only after
        // currentAnim has been cleared.
        if (currentAnim == null)
        {
            currentAnim = lightAnimation(0);
            StartCoroutine(currentAnim);
        }
    }

    void Update()
    {
        if (timer > 0 && Time.timeScale != 0)
        {
            // Dividing by timeScale turns scaled deltaTime back into real seconds, so game speed
            // does not shorten the show; timeScale 0 is skipped to avoid dividing by zero.
            timer -= Time.deltaTime/Time.timeScale;
            if (timer <= 0) Stop();
        }
    }

    private void Stop()
    {
        timer = 0;
        stoped = true;
    }

    private void SetAlpha(SpriteRenderer sp, float a)
    {
        sp.color = new Color(1, 1, 1, a);
    }
    IEnumerator lightAnimation(int i)
    {
        float t = 0;
        bool launched = false;
        while (t<2)
        {
            // sin(t·π/2) rises from 0 at t=0 to 1 at t=1 and falls back to 0 at t=2, so each light
            // glows for two seconds and overlaps the next one for one second.
            SetAlpha(lights[i], Mathf.Sin(t * Mathf.PI / 2f));
            yield return null;
            if (Time.timeScale != 0)
            {
                t += Time.deltaTime / Time.timeScale;
                if (!stoped && !launched && t>1f)
                {
                    int next = i + 1;
                    if (next > lights.Length - 1) next = 0;
                    currentAnim = lightAnimation(next);
                    StartCoroutine(currentAnim);
                    launched = true;
                }
            }
        }
        SetAlpha(lights[i], 0f);
        // Only a coroutine that started no successor clears currentAnim, which lets the next click
        // start a new chain.
        if (!launched) currentAnim = null;
    }

}
