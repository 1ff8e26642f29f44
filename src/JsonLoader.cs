/*
 * Lives in the preloader scene. LoadAll reads every data file from Resources into GlobalData with
 * LitJson and sets progress to 1, which the preloader waits for before opening scene "main".
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class JsonLoader : MonoBehaviour
{
    public static JsonLoader instance;
    public float progress = 0;

    void Awake()
    {
        instance = this;
    }

    public void LoadAll()
    {
        GlobalData.Buildings = load<BuildingFormat>("buildings");
        GlobalData.Upgrades = load<UpgradeFormat>("upgrades");
        GlobalData.SpellFormats = load<SpellFormat>("spells");
        GlobalData.Weapons = load<ItemsCreator.WeaponManager.WeaponFormat>("weapons");
        GlobalData.EnchantmentBonuses = load<ItemsCreator.Enchantment>("enchantments");
        GlobalData.Items = load<ItemsCreator.ItemFormat>("items");
        GlobalData.ItemSets = load<ItemsCreator.SetFormat>("sets");
        GlobalData.Portraits = load<PortraitFormat>("portraits");
        GlobalData.Achievements = load<AchievementFormat>("achievements");
        GlobalData.Attributes = load<List<AttributeFormat>>("attributes");
        progress = 1;
    }

    private static List<T> load<T>(string file)
    {
        return JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>(file).text);
    }
}
