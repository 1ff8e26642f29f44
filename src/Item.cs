/*
 * An item of the equipment doll (weapons are items too): its id, tier, slot, upgrade costs per
 * tier, enchantment and set; EquipItem puts it into its doll slot, GetReq gives the attribute level
 * it requires, Preview its tooltip. An item is active while worn: its tier's effects apply, and a
 * weapon is chosen.
 */
using System.Collections.Generic;
using System.Text;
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
        StringBuilder SB = new StringBuilder();
        SB.Append("<b>");
        SB.Append(Name);
        SB.AppendLine("</b>");
        SB.AppendLine();
        SB.Append("Quality: ");
        SB.AppendLine(GameManager.Instance.Craft.window.TierNames[Tier]);
        SB.AppendLine();
        SB.AppendLine(ItemTiers[Tier].Description);
        foreach (ItemReqs req in ItemTiers[Tier].Reqs)
            SB.AppendLine("Requires " + req.Key + " " + req.Level);
        SB.AppendLine();
        SB.AppendLine(Enchant.Preview(Tier >= 4 && Enchant.Level > 0));
        if (Set != null)
            SB.Append(Set.Preview());
        if (LoreDescription != string.Empty)
        {
            SB.AppendLine();
            SB.AppendLine(LoreDescription);
        }
        return SB.ToString();
    }

    /// <summary>
    /// Puts the item into a free slot of its key (the first one when all are taken, whose item
    /// comes off), if that slot is open and the item is not worn already.
    /// </summary>
    public void EquipItem()
    {
        ItemsDoll doll = GameManager.Instance.Craft.window.doll;
        if (active || !doll.SlotIsAvailable(Slot))
            return;
        List<ItemSlot> slots = doll.Slots.FindAll(x => x.Key == Slot);
        ItemSlot slot = slots.Find(x => x.Item == null) ?? slots[0];
        slot.Clear();
        slot.Item = this;
        slot.ShowItem(this);
        SetActive(true);
    }

    /// <summary>Applies or deletes the tier's effects; a weapon is chosen, or removed and cleared.</summary>
    public void SetActive(bool on)
    {
        active = on;
        foreach (IEffect effect in ItemTiers[Tier].Effects)
        {
            if (on)
                effect.Apply();
            else
                effect.Delete();
        }
        Weapon weapon = this as Weapon;
        if (weapon == null)
            return;
        if (on)
            weapon.OnChoose();
        else
        {
            weapon.Remove();
            weapon.OnClear();
        }
    }

    public int GetReq(VariableInt level)
    {
        foreach (ItemReqs req in ItemTiers[Tier].Reqs)
            if (req.Target() == level)
                return req.Level;
        return 0;
    }
}
