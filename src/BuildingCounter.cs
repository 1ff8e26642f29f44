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
    private Building building;

    public void CalculateCost() {
        if (!int.TryParse(input.text, out int lvl)) return;
        building = GameManager.Instance.Buildings.Find(x => x.Tier == tier).building;
        var cost = building.CostBase * building.cost_growth.Value.Pow(lvl) * 10;
        level.text = cost.ToReadableString("F2");
        var costs = new System.Text.StringBuilder();
        for (int i = 0; i < 20; i++) {
            // For lvl 5 the lines cover levels 5, 105, and so on up to 1905.
            costs.AppendLine(getCost(lvl + 100 * i).ToReadableString("F2"));
        }
        GUIUtility.systemCopyBuffer = costs.ToString();
    }

    private BigNumber getCost(int lvl)
    {
        return building.CostBase * building.cost_growth.Value.Pow(lvl) * 10;
    }
}
