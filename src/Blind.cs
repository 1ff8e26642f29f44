/*
 * Drives a full-screen darkening overlay and an elapsed-time label for a timed challenge.
 * StartBlind darkens the image as the session timer approaches a given length. StartShowText
 * refreshes the label every half second while a challenge is active. StopBlind halts both and
 * fades the image out over three seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Blind : MonoBehaviour {
    public Image blind;
    public Text label;

    private IEnumerator blind_eff;
    private IEnumerator show_text;

    public void StartBlind(float full_time) {
        this.blind_eff = blind_effect(full_time);
        base.StartCoroutine(blind_eff);
    }

    public void StartShowText(bool limit) {
        this.label.gameObject.SetActive(true);
        show_text = show_time(limit);
        base.StartCoroutine(show_text);
    }

    public void StopBlind() {
        base.StopCoroutine(this.blind_eff);
        base.StopCoroutine(this.show_text);
        base.StartCoroutine(blind_effect_remove(3f));
        this.label.gameObject.SetActive(false);
    }

    public void StopAll() {
        base.StopAllCoroutines();
        base.gameObject.SetActive(false);
    }

    private IEnumerator blind_effect_remove(float full_time) {
        float elapsed = 0;
        Color c = blind.color;
        c.a = 1f;
        blind.color = c;
        while (elapsed < full_time) {
            yield return null;
            elapsed += Time.deltaTime;
            // Alpha falls linearly from 1 to 0; at 1.5 of 3 seconds it is 0.5.
            c.a = 1f - elapsed / full_time;
            blind.color = c;
        }
        c.a = 0f;
        blind.color = c;
    }
    private IEnumerator blind_effect(float full_time) {
        Color c = blind.color;
        // Alpha starts at the share of full_time already elapsed; for example, 30 of 120 seconds
        // gives 0.25.
        c.a = Mathf.Clamp(Statistic.TimeSession.ValueInt, 0f, full_time) / full_time;
        blind.color = c;
        float elapsed = Statistic.TimeSession.ValueInt;
        while (Statistic.TimeSession.ValueInt < full_time) {
            yield return null;
            // Frame time advances alpha smoothly between whole-second timer ticks; if the timer
            // gets ahead, elapsed catches up to it.
            elapsed += Time.deltaTime;
            if (elapsed < Statistic.TimeSession.ValueInt)
                elapsed = Statistic.TimeSession.ValueInt;
            c.a = elapsed / full_time;
            blind.color = c;
        }
        c.a = 1f;
        blind.color = c;
    }

    private IEnumerator show_time(bool limit) {
        string limit_text = string.Empty;
        if (limit)
            limit_text = " / " + Statistic.time_to_string((int)GameManager.Instance.ChallengeManager.ActiveChallenge.Rules.TimeLimit, true);
        while (GameManager.Instance.ChallengeManager.ActiveChallenge != null) {
            label.text = Statistic.time_to_string((int)Statistic.TimeSession.ValueInt, true);
            if (limit)
                label.text += limit_text;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
