/*
 * Shows the Chronomancer's compressed-time meter and pulls any time speed-up back toward normal.
 * Start reads the current hero's class stacks and the Chronomancer's maximum and rate, which the
 * tooltip text reports. Update caps Time.timeScale at maxDistortion and lowers it every real
 * second. The fill and label change only through SetFiller and SetCont.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChronoCounter : MonoBehaviour
{
    public Image filler;
    public TextMeshProUGUI label;
    public VariableFloat maxDistortion;

    private float timer;
    private float step;
    private VariableBignumber chronoCurrent;
    private VariableFloat chronoMax;
    private VariableFloat chronoTick;

    void Start()
    {
        var heroChrono = GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Chronomancer] as Chronomancer;
        chronoCurrent = GameManager.Instance.CurrentHero.ClassBonusStacks;
        chronoMax = heroChrono.chrono.maxValue;
        chronoTick = heroChrono.chrono.profitPerSec;
    }

    void Update()
    {
        if(Time.timeScale != 1)
        {
            // A paused game stays paused.
            if (Time.timeScale == 0) return;

            if(Time.timeScale > maxDistortion.ValueFloat)
            {
                Time.timeScale = maxDistortion.ValueFloat;
            }

            if (timer >= 1)
            {
                // Steps down by a tenth of the speed, at most 0.1: at x3 the step is 0.1, giving
                // x2.9.
                step = Time.timeScale / 10;
                if(step > 0.1)
                {
                    step = 0.1f;
                }

                Time.timeScale -= step;
                timer = 0;
            }

            // Anything below normal speed is raised to 1, so slowdowns end at once.
            if (Time.timeScale < 1) Time.timeScale = 1;

            // Dividing by timeScale measures real seconds between steps.
            timer += Time.deltaTime / Time.timeScale;
        }
    }

    public void SetFiller(float t)
    {
        filler.fillAmount = t;
    }

    public void SetCont(string s)
    {
        label.text = s;
    }

    public void ShowTip()
    {
        var tip = GameManager.Instance.CurrentHero.Tip;
        // Puts the tooltip half a unit below the counter.
        tip.transform.parent.position = transform.position + new Vector3(0f, -0.5f, 0f);
        tip.text = GetDescription();
        tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        var tip = GameManager.Instance.CurrentHero.Tip;
        tip.text = string.Empty;
        tip.transform.parent.gameObject.SetActive(false);
    }

    string GetDescription()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendLine("Compressed time:");
        builder.Append(chronoCurrent.Value.ToReadableString("F0"));
        builder.Append(" / ");
        builder.AppendLine(chronoMax.ValueFloat.ToString("F0"));
        builder.AppendLine();
        builder.Append("Earned per second: ");
        builder.AppendLine(chronoTick.ValueFloat.ToString("F2"));
        builder.AppendLine("Amount earned per second is constant regardless of time multiplier. Allows usage of time altering spells.");
        if(Time.timeScale != 1)
        {
            builder.AppendLine();
            builder.Append("Time distortion x");
            builder.AppendLine(Time.timeScale.ToString("F2"));
        }
        return builder.ToString();
    }
}
