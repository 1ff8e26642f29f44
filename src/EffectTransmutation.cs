/*
 * Levels up a random building. The constructor keeps only buildings whose tier is not excluded,
 * and Apply picks one whose cost at its level plus the base amount is below all-time mana.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectTransmutation : EffectDiminishing
{
    public int baseAmount;
    private List<Building> buildings;

    public EffectTransmutation(int _base, List<int> except, float diminish)
    {
        baseAmount = _base;
        var visuals = GameManager.Instance.Buildings;
        buildings = new List<Building>();
        for (int i = 0; i < visuals.Count; i++)
        {
            if (except != null && except.Contains(visuals[i].building.Tier))
                continue;

            buildings.Add(visuals[i].building);
        }

        diminishing = diminish;
    }

    public override void Apply()
    {
        var baseA = ApplyEfficiency(baseAmount).ToInt();

        var possible_buildings = buildings.FindAll(x => (x.cost_growth.Value.Pow(x.Level.ValueInt + baseA) * x.base_cost.Value) < Statistic.ManaAllTime.Value);

        // When no building is affordable, nothing changes.
        if (possible_buildings.Count == 0)
            return;

        var building = possible_buildings[Random.Range(0, possible_buildings.Count)];
        int bonus = 0;
        var level_cost = building.cost_growth.Value.Pow(building.Level.ValueInt + baseA) * building.base_cost.Value;
        // The bonus adds log10 of 1 + ManaAllTime/(level_cost*100), converted to an int. With 10^6
        // all-time mana and a level cost of 10^3 that is log10(11), about 1.04, which gives baseA
        // + 1.
        bonus = baseA + System.Convert.ToInt32((1 + Statistic.ManaAllTime.Value / (level_cost * 100)).Log10());
        if (bonus > 0)
        {
            building.Level.Change(bonus);
            Statistic.TotalBuildings.Change(bonus);
        }
    }

    public override string Preview(string key = "")
    {
        return string.Empty;
    }
}
