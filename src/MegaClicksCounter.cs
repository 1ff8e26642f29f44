/*
 * Shows the charge state of special clicks as a radial filler and a count label. On hover, it
 * fills the current hero's shared tip with a description built from the MegaClick values.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MegaClicksCounter : MonoBehaviour {

    public Image filler;
    public TextMeshProUGUI label;
    public MegaClick hero;

    public void SetFiller(float t)
    {
        // Inverted, so t = 0.25 leaves the filler three quarters full.
        filler.fillAmount = 1f - t;
    }

    public void SetCont(string s)
    {
        label.text = s;
    }

    public void ShowTip()
    {
        var tip = GameManager.Instance.CurrentHero.Tip;
        // The tip's parent holds the panel, so the panel is moved half a unit below this counter
        // before being shown.
        tip.transform.parent.position = transform.position + new Vector3(0, -0.5f, 0);
        tip.text = GetDescription();
        tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        var tip = GameManager.Instance.CurrentHero.Tip;
        tip.text = string.Empty;
        tip.transform.parent.gameObject.SetActive(false);
    }

    private string GetDescription()
    {
        StringBuilder str = new StringBuilder();

        str.Append("Generation Time: ");
        str.Append(hero.chargeTime.Value.ToInt());
        str.AppendLine(" sec.");

        str.Append("Yield ");
        // Shown as the extra share over 1; a multiplier of 1.35 gives (1.35 - 1) × 100 = 35.00
        // percent.
        str.Append(((hero.megaProfit.Value - 1d) * 100d).ToReadableString("F2"));
        str.AppendLine("% more than common clicks.");

        str.Append("Hallowed Clicks dont reset Idle mode. Profit bonus depends on amount of Void Mana gained per Entity, Void Power and autoclicks profit. Excess Hallowed Clicks yield experience the same way it's yielded by Void Entities for other Classes.");

        return str.ToString();
    }
}
