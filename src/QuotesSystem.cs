/*
 * Base class for per-hero quote sets: a trigger-to-pool dictionary that subclass constructors
 * fill, plus display of one line in the current hero's quote label. Showing a line raises
 * cd_active, which blocks the chance-based GetRandom, and starts a one-shot timer that clears the
 * flag after cd seconds. A second 5-second timer runs Off, which hides the bubble and also clears
 * the flag, so a new line can follow once the old one hides. Subclasses subscribe their on*
 * handlers in Apply and remove them in Disable.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class QuotesSystem
{
    private Dictionary<QuoteTrigger, HeroQuotes> dict;

    private Timer timer;
    private float cd;
    private bool cd_active;

    private TextMeshProUGUI label;
    private GameObject bubble;
    private Timer hideTimer;   

    public QuotesSystem() {
        dict = new Dictionary<QuoteTrigger, HeroQuotes>();
        cd = 10f;
        // Needs GameManager.Instance.CurrentHero set before construction; the bubble shown and
        // hidden is the label's parent object.
        label = GameManager.Instance.CurrentHero.Quote;
        bubble = label.transform.parent.gameObject;
    }

    //Это у потомков свои специальные методы
    public virtual void Init() { }

    /// <summary>
    /// Подпис на события. Вызывается один раз на старт игры
    /// </summary>
    public virtual void Apply() { }

    /// <summary>
    /// Отписка от событий, переход в default
    /// </summary>
    public virtual void Disable() { }

    //ВНУТРЕННИЕ МЕТОДЫ
    protected void StopTimer() {
        if(timer != null) {
            timer.Stop();
        }
    }  

    public void Add(QuoteTrigger trigger, HeroQuotes quotes) {
        // Dictionary.Add throws on a duplicate trigger, and showing a trigger with no pool throws
        // KeyNotFoundException.
        dict.Add(trigger, quotes);
    }

    public void Open(string s) {
        timer = GameManager.Instance.Timers.GetOneShot(cd, () => cd_active = false, true);
        cd_active = true;
        label.text = s;
        bubble.SetActive(true);
        if (hideTimer != null) {
            hideTimer.Stop();
        }
        hideTimer = GameManager.Instance.Timers.GetOneShot(5f, Off, true);
    }

    public void ShowRandom(QuoteTrigger trigger) {
        if (!Settings.Quotes) return;
        timer = GameManager.Instance.Timers.GetOneShot(cd, () => cd_active = false, true);
        cd_active = true;
        // Ignores the cooldown and forces a line with chance 1.
        string s = dict[trigger].GetRandom(1f);
        label.text = s;
        bubble.SetActive(true);
        if (hideTimer != null) {
            hideTimer.Stop();
        }
        hideTimer = GameManager.Instance.Timers.GetOneShot(5f, Off, true);        
    }

    public void GetRandom(QuoteTrigger trigger, float chance = 1f) {
        if (!cd_active && Settings.Quotes) {
            string s = dict[trigger].GetRandom(chance);
            // Null means the roll failed; nothing changes and no cooldown starts.
            if (s != null) {
                timer = GameManager.Instance.Timers.GetOneShot(cd, () => cd_active = false, true);
                cd_active = true;
                label.text = s;
                bubble.SetActive(true);
                // Stops the previous hide timer so it can't hide the new line early.
                if (hideTimer != null) {
                    hideTimer.Stop();
                }
                hideTimer = GameManager.Instance.Timers.GetOneShot(5f, Off, true);
            }           
        }
    }

    void Off() {
        if (hideTimer != null) {
            hideTimer.Stop();
        }
        bubble.SetActive(false);
        cd_active = false;
    }

    //ИГРОВЫЕ СОБЫТИЯ

    public virtual void onCast(Spell sp) { }

    public virtual void onLevelUp() { }

    public virtual void onVoid() { }

    public virtual void onSpecial() { }
}
