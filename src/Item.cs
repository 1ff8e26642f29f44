/*
 * An item of the equipment doll (weapons are items too): its id, tier, slot, upgrade costs per
 * tier, enchantment and set; EquipItem puts it into its doll slot, GetReq gives the attribute level
 * it requires, Preview its tooltip.
 */
using System.Collections.Generic;
using ItemsCreator;
using UnityEngine;

public class Item
{
    public int ID;
    public string Name;
    public int Tier;
    public int BaseTier;
    public SlotKey Slot;
    public float ProgressInvested;
    public Sprite Icon;
    public string LoreDescription;
    public int Rarity;
    public Dictionary<int, ItemTier> ItemTiers;
    public ItemSet Set;
    public ItemEnchantment Enchant;
    public bool active;

    public virtual string Preview()
    {
        // gap: issue 10
        return string.Empty;
    }

    public void EquipItem()
    {
        // gap: issue 10
    }

    public int GetReq(VariableInt level)
    {
        // gap: issue 10
        return 0;
    }
}
