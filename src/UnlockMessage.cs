/*
 * Reports each unlock to the Steam stats service. When show_message is set, it also records the
 * unlock as recent and queues a pop-up. The list is the queue: only entry 0 is on screen, and a
 * timer or a click removes it and shows the next. Clear stops the timer, empties the queue and
 * hides the pop-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UnlockMessage : MonoBehaviour
{
    public Text label;
    public Image icon;
    public AudioSource Sound;

    public List<Achievement> list;

    public bool show_message = false;
    public float time = 2.0f;

    public void Unlock(Achievement achiv)
    {
        // The Steam name joins key and level, for example key X at level 2 gives "X_2". This runs
        // even when pop-ups are off.
        SteamManager.instance.statsAndAchievements.UnlockAchievement(achiv.Key.ToString() + "_" + achiv.Level);

        if (!show_message) return;

        GameManager.Instance.AchievManager.AddRecently(achiv);
        if (list == null) list = new List<Achievement>();
        list.Add(achiv);
        // Only an add to an empty queue starts the display; later entries wait until the running
        // pop-up is removed.
        if (list.Count == 1)
        {
            UnlockThis(achiv);
        }
    }

    public void Clear()
    {
        StopAllCoroutines();
        list = new List<Achievement>();
        gameObject.SetActive(false);
    }

    void UnlockThis(Achievement achiv)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append("Achievement");
        sb.AppendLine("</b>");
        sb.AppendLine(new string(achiv.Name));
        sb.Append("<b>");
        sb.Append("unlocked!");
        sb.Append("</b>");
        label.text = sb.ToString();

        icon.sprite = achiv.GetSprite();
        gameObject.SetActive(true);
        if(Settings.SoundOn && !Sound.isPlaying)
        {
            Sound.Play();
        }
        // The callback removes entry 0 only after hiding, then chains to the next entry, so the
        // queue drains one pop-up at a time.
        StartCoroutine(wait(time, () => { gameObject.SetActive(false); list.RemoveAt(0); if (list.Count > 0) { UnlockThis(list[0]); } }));
    }

    public void OnClick()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        list.RemoveAt(0);
        if (list.Count > 0) { UnlockThis(list[0]); }
    }

    IEnumerator wait(float t, Action action)
    {
        float timer = 0;
        while (timer < t)
        {
            yield return null;
            if (Time.timeScale != 0)
            {
                // Dividing by timeScale counts unscaled time: at timeScale 0.5, a 0.01 delta adds
                // 0.02. While paused, the timer does not advance.
                timer += Time.deltaTime / Time.timeScale;
            }
        }
        action.Invoke();
    }
}
