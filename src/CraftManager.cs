/*
 * The crafting (GameManager.Craft): the craft window, the resources and the enchanting dust, the
 * crafting and gathering skills, the progress towards a new item, the items left to drop, the
 * item sets and the weapon icons.
 */
using System.Collections.Generic;
using ItemsCreator;

public class CraftManager
{
    public CraftWindow window;

    public Dictionary<CraftResource, VariableInt> map;
    public VariableInt Red;
    public VariableInt Green;
    public VariableInt Blue;
    public VariableInt Yellow;
    public VariableBignumber EnchantingDust;

    public CraftSkill Crafting;
    public CraftSkill Gathering;

    public float ProgressToNew;
    public List<Item> DropList;
    public Dictionary<ItemSetKeys, ItemSet> SetBonuses;
    public SpriteAtlas weaponIcons;

    public void GiveEnchantingDust(int amount)
    {
        // gap: issue 10
    }

    public float GetProgressPreview()
    {
        // gap: issue 10
        return 0;
    }

    public void OnChange()
    {
        // gap: issue 10
    }

    public void ClearSlots()
    {
        // gap: issue 10
    }
}
