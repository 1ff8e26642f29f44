/*
 * Fills the scene's building visuals from string-typed building records. Create matches each
 * visual to the record with the same tier, parses the tier and growth rate, and copies the name,
 * cost, profit and description. It then sets the icon from the atlas and initialises the building.
 * SetBuilding later swaps a building's name, description and icon by record name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BuildingFormat
{
    public string Name;
    public string Tier;
    public string BaseCost;
    public string BaseProfit;
    public string Percentage;
    public string Sprite;
    public string Description;
}

public class BuildingCreator : MonoBehaviour {
    public SpriteAtlas Atlas;
    public BuildingVisual[] Buildings;
    
    private List<BuildingFormat> BuildingsFormatList;

    public void Create() {
        BuildingsFormatList = GlobalData.Buildings;
        for (int i = 0; i < Buildings.Length; i++) {
            var b = BuildingsFormatList.Find(x => x.Tier == Buildings[i].Tier.ToString());
            Buildings[i].building.Tier = int.Parse(b.Tier);
            Buildings[i].building.Name = b.Name;
            Buildings[i].building.base_cost_string = b.BaseCost;
            Buildings[i].building.base_cost_growth = float.Parse(b.Percentage);
            Buildings[i].building.BasePps = b.BaseProfit;
            Buildings[i].building.Description = b.Description;
            Buildings[i].Icon.sprite = Atlas.Get(b.Sprite);
            Buildings[i].building.Init();
        }
    }

    /// <summary>
    /// Relies on Create having filled BuildingsFormatList; the record is matched by Name, while the
    /// target building is found by tier.
    /// </summary>
    public void SetBuilding(int tier, string name) {
        var b = BuildingsFormatList.Find(x => x.Name == name);
        var build = GameManager.Instance.Buildings.Find(x => x.Tier == tier);
        build.NameLabel.text = b.Name;
        build.building.Name = b.Name;
        build.building.Description = b.Description;
        build.Icon.sprite = Atlas.Get(b.Sprite);
    }
}
