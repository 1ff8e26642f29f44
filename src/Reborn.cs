/*
 * Runs the exile cycle. It turns all-time mana into mysteries and keeps a single profit factor of
 * 1 + mysteries × power in GameManager's Profit. It also drives the exile window text. Init must
 * run before use, because it hooks SoulPower changes to OnSoulsChange. Every recalculation first
 * cancels the factor stored in prev_souls_effect and then applies the new one. Ascend opens a
 * confirm dialog whose accept only plays the effect, while ResetOnExil grants the mysteries and
 * calls GameManager.Ascend.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Reborn : MonoBehaviour
{
    public static Reborn Instance;
    public static bool WindowActive = false;
    /// <summary>
    /// Profit added per mystery: 0.03 means 3% each, and every reset puts it back to that value.
    /// </summary>
    public static VariableComplex SoulPower = new VariableComplex(0.03);
    public static VariableBignumber Souls = new VariableBignumber(0);
    public static VariableBignumber SoulsTotal = new VariableBignumber(0);

    // value
    public float power_mult = 1f;
    /// <summary>
    /// Session mana needed before the exile button becomes usable.
    /// </summary>
    public BigNumber a1 = new BigNumber("1e12");
    /// <summary>
    /// Mana scale of the mystery formula in Convert: the n-th mystery costs n × d of all-time mana.
    /// </summary>
    public BigNumber d = new BigNumber("1e12");

    public TextMeshProUGUI label_current;
    public Text label_next;
    public Button AscendButton;
    public ScreenshotCamera visualEffect;
    public AudioSource sfx;
    /// <summary>
    /// Factor currently applied to profit; 0 means none is applied, so the next recalculation skips
    /// the undo step.
    /// </summary>
    public BigNumber prev_souls_effect;
    string reborn_message;
    /// <summary>
    /// Starts above 0.5 so the window text is built on the first frame the window is open.
    /// </summary>
    float update_time = 1f;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        prev_souls_effect = new BigNumber(0);
        reborn_message = "Lose your mana sources, mana, void mana, character and pet experience, upgrades to start anew, earning mysteries which boost your progression speed.";
        AscendButton.interactable = false;
        // Clearing first keeps repeated Init calls from subscribing OnSoulsChange more than once.
        SoulPower.OnChange = null;
        SoulPower.OnChange += OnSoulsChange;
    }

    public void Restart()
    {
        SoulPower.Reset(0.03);
        Souls.Reset(0);
        SoulsTotal.Reset(0);
        // With mysteries back at 0, this swaps the old factor for 1, which gives no bonus.
        OnSoulsChange();
    }

    public void RestartSoulPower()
    {
        SoulPower.SetValue(0.03);
    }

    public void TurnOff()
    {
        // Cancels the current factor by passing its reciprocal. With power_mult at 0 the stored
        // factor becomes 1 and is not applied, so a later undo divides by 1 and changes nothing.
        if (prev_souls_effect != 0)
        {
            GameManager.Instance.Profit.Change(0, BigNumber.One / prev_souls_effect);
        }
        power_mult = 0;
        prev_souls_effect = 1 + Souls.Value * SoulPower.Value * (double)power_mult;

        UpdateLabel();
    }

    public void TurnOn()
    {
        power_mult = 1;
        prev_souls_effect = 1 + Souls.Value * SoulPower.Value * (double)power_mult;
        if (prev_souls_effect != 0)
        {
            GameManager.Instance.Profit.Change(0, prev_souls_effect);
        }
        UpdateLabel();
    }

    public void ApplySouls()
    {
        if (GameManager.Instance.ChallengeManager.ActiveChallenge != null && !GameManager.Instance.ChallengeManager.ActiveChallenge.Rules.MysteriesPower)
        {
            return;
        }
        OnSoulsChange();
    }

    public void OnSoulsChange()
    {
        // While the active challenge disables mysteries, the factor is left as it is.
        if (GameManager.Instance != null && GameManager.Instance.ChallengeManager != null && GameManager.Instance.ChallengeManager.ActiveChallenge != null && !GameManager.Instance.ChallengeManager.ActiveChallenge.Rules.MysteriesPower)
        {
            return;
        }
        if (prev_souls_effect != 0)
        {
            GameManager.Instance.Profit.Change(0, BigNumber.One / prev_souls_effect);
        }
        // Example: 10 mysteries at 0.03 power give 1 + 0.3 = 1.3.
        prev_souls_effect = 1 + Souls.Value * SoulPower.Value;
        if (prev_souls_effect != 0)
        {
            GameManager.Instance.Profit.Change(0, prev_souls_effect);
        }
        UpdateLabel();

    }

    public void DeleteSoulPower()
    {
        if (prev_souls_effect != 0)
        {
            GameManager.Instance.Profit.Change(0, BigNumber.One / prev_souls_effect);
        }
        // Zero marks that no factor is applied, so the != 0 guards skip dividing it out again.
        prev_souls_effect = 0;
        GameManager.Instance.AddProfit(0);
        GameManager.Instance.ManaChange(BigNumber.One);
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        label_current.text = Souls.Value.ToReadableString("F2");
    }

    public BigNumber Convert()
    {
        BigNumber v = Statistic.ManaAllTime.Value;
        // Inverts the triangular cost d·n(n+1)/2. With v = 3e12 and d = 1e12, sqrt(25) = 5 and (5
        // - 1) / 2 = 2 mysteries in total, and the mysteries already owned are subtracted.
        BigNumber souls = (((8 * v / d + 1).Sqrt() - 1) / 2);
        souls = souls.Floor();
        souls -= Souls.Value;
        Souls.Value.Check();
        souls.Check();
        
        // A gain below 1 counts as zero. So does a gain more than 14 orders of magnitude smaller
        // than the owned amount: owning 1e20 with a gain of 1e5 gives 19 < 20, so nothing is
        // granted.
        if (souls < 1 || (14 + souls.Exponent) < Souls.Value.Exponent)
        {
            souls = 0;
        }
        return souls;
    }

    public void GetSouls()
    {
        BigNumber souls = Convert();
        
        Souls.Change(souls);
        UpdateLabel();
        
        SubmitSouls();
    }
    public void Ascend()
    {
        if (GameManager.Instance.AttributeManager.Total.ValueInt > 0)
        {
            // With attributes spent, the dialog also offers a checkbox that resets them on accept,
            // before ascend is called.
            GameManager.Instance.ConfirmWindow.Open(reborn_message, ascend, "Reset attributes?", GameManager.Instance.AttributeManager.ResetAttributesExile);
        }
        else
        {
            GameManager.Instance.ConfirmWindow.Open(reborn_message, ascend);
        }
    }

    private void ascend()
    {
        sfx.playOnAwake = Settings.SoundOn;
        visualEffect.gameObject.SetActive(false);
        // Disabling and then enabling the effect object restarts it even if it was already active.
        visualEffect.gameObject.SetActive(true);
        if (Settings.SoundOn)
        {
            sfx.Play();
        }
    }

    public void ResetOnExil()
    {
        if (GameManager.Instance.OnExile != null)
        {
            GameManager.Instance.OnExile.Invoke();
        }
        GetSouls();
        Statistic.Ascends.Change(1);
        GameManager.Instance.Ascend();
    }

    private void Update()
    {
        if (WindowActive)
        {
            // The button follows session mana, while the mystery count in Convert uses all-time
            // mana.
            AscendButton.interactable = Statistic.ManaSession.Value >= a1;
            // The text is rebuilt at most about twice a second, since Convert and the string
            // building run each time.
            if (update_time > 0.5)
            {
                BigNumber souls = Convert();
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("Going into exile makes you lose progress in exchange for mysteries.");

                if (Statistic.ManaSession.Value < new BigNumber("1e12"))
                {
                    builder.Append("Earn ");
                    builder.Append(new BigNumber("1e12").ToReadableString("F2"));
                    builder.AppendLine(" mana to unlock Exile.");
                }
                else
                {
                    builder.Append("Mysteries earned after exiling: ");
                    builder.AppendLine(souls.ToReadableString("F2"));
                }

                builder.Append("Current amount of mysteries: ");
                builder.AppendLine(Souls.Value.ToReadableString("F2"));

                builder.Append("Each mystery increases profits by: ");
                builder.Append((SoulPower.Value * 100).ToReadableString("F2") + "%");

                label_next.text = builder.ToString();
                update_time = 0;
            }
            update_time += Time.deltaTime;
        }
    }

    IEnumerator wait(float t, System.Action action)
    {
        yield return new WaitForSeconds(t);
        action.Invoke();
    }

    public static void SubmitSouls()
    {
    }
}
