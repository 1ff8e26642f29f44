/*
 * The game's data, read from the JSON files in Resources by JsonLoader before scene "main" opens.
 */
using System.Collections.Generic;

public static class GlobalData
{
    public static List<BuildingFormat> Buildings;
    public static List<UpgradeFormat> Upgrades;
    public static List<PortraitFormat> Portraits;
    public static List<ItemsCreator.WeaponManager.WeaponFormat> Weapons;
    public static List<ItemsCreator.Enchantment> EnchantmentBonuses;
    public static List<ItemsCreator.ItemFormat> Items;
    public static List<ItemsCreator.SetFormat> ItemSets;
    public static List<SpellFormat> SpellFormats;
    public static List<AchievementFormat> Achievements;
    /// <summary>One list a bar, in Attributes order: its main effect first, then its perks.</summary>
    public static List<List<AttributeFormat>> Attributes;
}
