/*
 * Computes a building's cost at a typed level as CostBase times growth raised to that level times
 * 10, shows it, and copies twenty costs to the clipboard.
 */
using TMPro;
using UnityEngine;

public class BuildingCounter : MonoBehaviour {
    public int tier;
    public TextMeshProUGUI level;
    public TMP_InputField input;
    private Building b;

    public void CalculateCost() {
        if (!int.TryParse(input.text, out int lvl)) return;
        b = GameManager.Instance.Buildings.Find(x => x.Tier == tier).building;
        var cost = b.CostBase * b.cost_growth.Value.Pow(lvl) * 10;
        level.text = cost.ToReadableString("F2");
        var s = new System.Text.StringBuilder();
        for (int i = 0; i < 20; i++) {
            // For lvl 5 the lines cover levels 5, 105, and so on up to 1905.
            s.AppendLine(getCost(lvl + 100 * i).ToReadableString("F2"));
        }
        GUIUtility.systemCopyBuffer = s.ToString();
    }

    private BigNumber getCost(int lvl)
    {
        return b.CostBase * b.cost_growth.Value.Pow(lvl) * 10;
    }
}
