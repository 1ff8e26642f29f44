/*
 * Tracks how long the player goes without clicking and, once TimeToIdle seconds pass, multiplies
 * Profit through a SimpleEffect until the next click breaks it. Init must run first, because it
 * creates the variables and the effect that Update, Restart and idle_apply all use. Update fills
 * the circle while charging, switches idle on at the threshold, and separately refills spare
 * clicks on a cooldown. OnClickOrb spends a stored spare click if there is one; otherwise Restart
 * removes the bonus, raises OnBreak and charging starts again from zero.
 */
using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Idle : MonoBehaviour
{
    /// <summary>
    /// Spare clicks left right now; SaveClicks is the maximum this is refilled to.
    /// </summary>
    public int CurrentSaveClicks;
    public VariableComplex IdleBonus;
    public VariableBignumber TimeToIdle, SaveClickCD;
    public VariableInt SaveClicks;

    /// <summary>Full circle on top of time button during which player receives bonus</summary>
    public Image filled_idle_image;
    /// <summary>Part of circle on top of time button that was filled to indicate passed idle time</summary>
    public Image active_idle_image;

    private SimpleEffect effect;

    /// <summary>Displays information about idle effect</summary>
    public TextMeshProUGUI Tip;
    public Text SaveClicksLabel;
    private Timer tip_timer;

    public bool IdleActive { get; private set; }

    private float current_timer, current_timer_save_clicks;

    public Action OnIdle, OnBreak;

    /// <summary>
    /// Defaults are a 1.25x bonus after 30 seconds of accumulated Time.deltaTime, no spare clicks,
    /// and a zero cooldown, which turns off refilling in Update.
    /// </summary>
    public void Init()
    {
        IdleBonus = new VariableComplex("1.25");
        TimeToIdle = new VariableBignumber("30");
        SaveClicks = new VariableInt(0);
        SaveClickCD = new VariableBignumber(0);

        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;

        StartTimer();
    }

    public void StartTimer()
    {
        active_idle_image.enabled = false;
        filled_idle_image.fillAmount = 0;

        // The effect is fetched only once and then reused by every later idle period.
        if (effect.effect == null)
        {
            effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        }

        current_timer = 0;
    }

    public void Restart()
    {
        if (IdleActive)
        {
            IdleActive = false;
            // Unsubscribe before deleting so later IdleBonus changes stop calling idle_update on
            // the removed effect.
            IdleBonus.OnChange -= idle_update;
            effect.Delete();

            if (OnBreak != null)
            {
                OnBreak();
            }
        }

        SaveClicksLabel.enabled = false;

        StartTimer();
    }

    public void SpendSaveClick()
    {
        // There is no guard here, so the caller must check for a stored click first; OnClickOrb
        // does this.
        CurrentSaveClicks--;

        if (CurrentSaveClicks == 0)
        {
            SaveClicksLabel.enabled = false;
        }

        SaveClicksLabel.text = CurrentSaveClicks.ToString();
    }

    public void OnClickOrb()
    {
        if (CurrentSaveClicks > 0)
        {
            SpendSaveClick();
        }
        else
        {
            Restart();
        }
    }

    void Update()
    {
        // While charging, the fill is the elapsed fraction, so 15 of 30 seconds gives 0.5.
        if (!IdleActive && current_timer < TimeToIdle.Value)
        {
            current_timer += Time.deltaTime;

            filled_idle_image.fillAmount = current_timer / (float)TimeToIdle.Value.ToDouble();
        }
        else if (!IdleActive)
        {
            // This runs once per idle period, because IdleActive skips both branches until Restart
            // clears it. Spare clicks refill to the maximum here.
            IdleActive = true;
            active_idle_image.enabled = true;
            current_timer = 0;

            CurrentSaveClicks = SaveClicks.ValueInt;
            idle_apply();

            // The label stays hidden when no spare clicks are unlocked.
            if (SaveClicks.ValueInt > 0)
            {
                SaveClicksLabel.text = CurrentSaveClicks.ToString();
                SaveClicksLabel.enabled = true;
            }
        }

        // Refilling runs whether or not idle is active. SaveClickCD is in minutes, so a value of 2
        // adds one click every 120 seconds until the count equals SaveClicks.
        if (SaveClickCD.Value != 0 && CurrentSaveClicks != SaveClicks.ValueInt)
        {
            if (current_timer_save_clicks < SaveClickCD.Value * 60)
            {
                current_timer_save_clicks += Time.deltaTime;
            }
            else
            {
                CurrentSaveClicks++;
                SaveClicksLabel.text = CurrentSaveClicks.ToString();
                SaveClicksLabel.enabled = true;
                current_timer_save_clicks = 0;
            }
        }
    }

    void idle_apply()
    {
        effect.mult = IdleBonus.Value;
        effect.Apply();

        // Subscribing lets bonus upgrades bought during idle change the multiplier at once through
        // idle_update.
        IdleBonus.OnChange += idle_update;

        if (OnIdle != null)
        {
            OnIdle();
        }
    }

    void idle_update()
    {
        effect.mult = IdleBonus.Value;
        effect.Update();
    }

    public void ShowTip()
    {
        if (tip_timer != null)
        {
            tip_timer.Stop();
        }
        tip_timer = GameManager.Instance.Timers.GetPeriodical(10f, .25f, update_tip, HideTip, true);
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        Tip.text = string.Empty;
        tip_timer.Stop();
        Tip.transform.parent.gameObject.SetActive(false);
    }

    void update_tip()
    {
        var sb = new StringBuilder();
        sb.AppendLine("<b>Idle mode</b>").AppendLine();

        // A bonus of exactly 1 adds nothing, so the tip reads Off even while idle.
        if (IdleActive && IdleBonus.Value != 1)
        {
            sb.AppendLine("<b>On</b>");
        }
        else
        {
            sb.AppendLine("<b>Off</b>");
        }

        // For example, a bonus of 1.25 shows as 25.00%.
        sb.AppendLine().Append("Increase production by ").Append(((IdleBonus.Value - 1) * 100).ToReadableString("F2")).AppendLine("%");

        Tip.text = sb.ToString();
    }
}
