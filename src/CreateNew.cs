/*
 * Drives the crafting panel: Invest spends through the CraftInvestment, then refreshes the cost
 * labels, the button state and the preview bar. Update re-checks every frame whether the player
 * can afford the costs. ShowPreview and HidePreview switch the projected-progress bar and its
 * percentage text on and off.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreateNew : MonoBehaviour {
    
    public Button button;
    public TextMeshProUGUI red;
    public TextMeshProUGUI green;
    public TextMeshProUGUI blue;
    public TextMeshProUGUI yellow;
    public Image progress;
    public Image progressAfter;
    public TextMeshProUGUI progressPreviewText;
    public CraftInvestment investment;

    public void Invest() {
        investment.Spend();
        UpdateLabels();
        // Calling Update here sets the button from the new costs and drop list right away instead
        // of waiting for the next frame.
        Update();
        ShowPreview();
    }

    private void Update() {
        // The button stays disabled once the drop list is empty, so nothing can be invested when
        // no craftable item remains.
        button.interactable = investment.CheckCost() && GameManager.Instance.Craft.DropList.Count>0;
    }

    public void UpdateLabels() {
        progress.fillAmount = GameManager.Instance.Craft.ProgressToNew;
        red.text = investment.costRed.ToString();
        green.text = investment.costGreen.ToString();
        blue.text = investment.costBlue.ToString();
        yellow.text = investment.costYellow.ToString();
    }

    public void ShowPreview() {
        progressAfter.fillAmount = GameManager.Instance.Craft.GetProgressPreview();
        StringBuilder sb = new StringBuilder();
        // Both fill amounts are fractions from 0 to 1, so a progress of 0.4567 shows as "45.67% ->
        // ".
        sb.Append((GameManager.Instance.Craft.ProgressToNew * 100f).ToString("F2"));
        sb.Append("% -> ");
        sb.Append((progressAfter.fillAmount * 100f).ToString("F2"));
        sb.Append("%");
        progressPreviewText.text = sb.ToString();
        progressPreviewText.gameObject.SetActive(true);
        progressAfter.gameObject.SetActive(true);
    }

    public void HidePreview() {
        progressPreviewText.gameObject.SetActive(false);
        progressAfter.gameObject.SetActive(false);
    }

}
