/*
 * Hosts the eight attribute bars and the shared readouts of the point pool: free and total points,
 * progress toward the next point and remaining resets. It passes panel-wide actions to every bar,
 * such as refreshing buttons and caps on enable and filling each bar to its equipment cap. Each
 * frame it redraws the progress bar and the time estimate from AttributeManager. Resets go through
 * a confirmation window, which charges one relic when no free reset remains. Init must run before
 * Update or UpdateResets, because both read the cached manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AttributePanel : MonoBehaviour
{
    public Image progressFiller;
    public TextMeshProUGUI totalLabel;
    public TextMeshProUGUI freeLabel;
    public TextMeshProUGUI leftLabel;
    public TextMeshProUGUI resetsLabel;

    public AttributeBar intelligence;
    public AttributeBar insight;
    public AttributeBar spellcraft;
    public AttributeBar wisdom;
    public AttributeBar dominance;
    public AttributeBar patience;
    public AttributeBar mastery;
    public AttributeBar empathy;
    public TextMeshProUGUI Tip;

    public GameObject FillButton;

    public DisableCanvas canvas;
    
    /// <summary>
    /// Cached in Init; Update and UpdateResets dereference it.
    /// </summary>
    private AttributeManager manager;
    
    public void Init()
    {
        manager = GameManager.Instance.AttributeManager;
        UpdateResets();
    }

    /// <summary>
    /// Unity calls this on every SetActive(true), including the one in Open, so the bars are
    /// refreshed each time the panel is shown.
    /// </summary>
    private void OnEnable()
    {
        CheckEnable();
    }

    public void CheckEnable()
    {
        UpdateResets();
        intelligence.CheckEnable();
        insight.CheckEnable();
        spellcraft.CheckEnable();
        wisdom.CheckEnable();
        dominance.CheckEnable();
        patience.CheckEnable();
        mastery.CheckEnable();
        empathy.CheckEnable();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
        progressFiller.fillAmount = (float)manager.progress;
        freeLabel.text = manager.Free.ValueInt.ToString();
        totalLabel.text = manager.Total.ValueInt.ToString();

        // Time left is need scaled by the unfinished fraction; e.g. need 120 with progress 0.25
        // gives 90 seconds.
        BigNumber time_left = manager.need * (1.0 - manager.progress);
        // Values too large for an int are printed as seconds in big-number form instead of going
        // through ToInt.
        if (time_left > int.MaxValue)
            leftLabel.text = $"{time_left.ToReadableString("F2")}sec";
        else
        {
            // Need is recomputed only on this path, and the estimate is then taken again from the
            // fresh value.
            manager.RecalculateNeed();
            if (manager.progress < 1.0)
                leftLabel.text = Statistic.time_to_string((manager.need * (1.0 - manager.progress)).ToInt(), false);
            else
                leftLabel.text = "You can't earn attributes now.";
        }
    }

    public void UpdateResets()
    {
        resetsLabel.text = manager.Resets.ToString();
    }

    public void ResetStats()
    {
        // A free reset is used when one remains; otherwise one relic (Rubies) buys a reset, and
        // the shop is offered when the player has no relics.
        if (manager.Resets > 0)
            GameManager.Instance.ConfirmWindow.Open("Free resets is limited. Are you sure?", manager.ResetAttributes);
        else if (GameManager.Instance.Rubies.ValueInt > 0)
        {
            GameManager.Instance.ConfirmWindow.Open("You dont have free resets. Buy reset for 1 relic?", () =>
            {
                GameManager.Instance.Rubies.Change(-1);
                // The bought reset is credited to Resets before ResetAttributes runs.
                manager.Resets++;
                manager.ResetAttributes();
                GameManager.Instance.Shop.SendEventSpend("attribute_reset", 1);
            });
        }
        else
        {
            GameManager.Instance.ConfirmWindow.Open("You dont have free resets. Extra reset cost 1 relic. You dont have relics.", () =>
            {
                GameManager.Instance.Shop.Open();
            });
        }
    }

    /// <summary>
    /// Closes crafting first; activating the object then triggers OnEnable, which refreshes all
    /// bars.
    /// </summary>
    public void Open()
    {
        GameManager.Instance.Craft.window.Close();
        gameObject.SetActive(true);
        canvas.On();
    }

    public void ToHeroes()
    {
        GameManager.Instance.CurrentHero.HeroPanel.Open();
    }

    public void Close()
    {
        canvas.Off();
        gameObject.SetActive(false);
    }

    public void ShowProgressTip()
    {
        Tip.text = "Time left until next attribute point is earned " +
            "depends on points gained (over time, excluding bonuses), amount of mysteries and hero level.";
        Tip.transform.parent.transform.position = progressFiller.transform.position + new Vector3(0f, -0.312f, 0f);
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideProgressTip()
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each call refreshes every bar's button and ends with AttributeManager.CheckButon.
    /// </summary>
    public void EnableButtons()
    {
        intelligence.UpdateButton();
        insight.UpdateButton();
        spellcraft.UpdateButton();
        wisdom.UpdateButton();
        dominance.UpdateButton();
        patience.UpdateButton();
        mastery.UpdateButton();
        empathy.UpdateButton();
    }

    /// <summary>
    /// Fills bars in a fixed order from the shared pool, so when points run short the earlier bars
    /// get them first; the Fill button is hidden afterwards even if some cap was not reached.
    /// </summary>
    public void Fill()
    {
        intelligence.Fill();
        insight.Fill();
        spellcraft.Fill();
        wisdom.Fill();
        dominance.Fill();
        patience.Fill();
        mastery.Fill();
        empathy.Fill();
        FillButton.SetActive(false);
    }
}
