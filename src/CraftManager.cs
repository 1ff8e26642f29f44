/*
 * The crafting (GameManager.Craft): the craft window, the resources and the enchanting dust, the
 * crafting and gathering skills, the progress towards a new item, the items left to drop, the
 * item sets and the weapon icons. Init makes the sets, the items of the data and the weapons (all
 * of them left to drop), registers the Items.* keys and starts the experiments and the trade.
 * Each game tick the jars gather every resource while its stock is under the cap, and the worn
 * weapon charges; a charged weapon with a duration applies its ability and removes it when the
 * duration is over.
 */
using System;
using System.Collections.Generic;
using ItemsCreator;
using UnityEngine;

public class CraftManager
{
    /// <summary>Resources a jar gathers each second, before the jars' efficiency and the gathering bonus.</summary>
    const float GatherSpeed = 0.1f;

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

    private float jars;
    private float weaponTime;
    private ItemSlot weaponSlot;

    public CraftManager()
    {
        Red = new VariableInt(0);
        Green = new VariableInt(0);
        Blue = new VariableInt(0);
        Yellow = new VariableInt(0);
        map = new Dictionary<CraftResource, VariableInt>
        {
            { CraftResource.Red, Red }, { CraftResource.Green, Green }, { CraftResource.Blue, Blue }, { CraftResource.Yellow, Yellow }
        };
        EnchantingDust = new VariableBignumber(0);
        Crafting = new CraftSkill { bonus = 0.25f };
        Gathering = new CraftSkill { bonus = 0.05f };
        Crafting.Recalculate(1000, 2);
        Gathering.Recalculate(1000, 2);
        DropList = new List<Item>();
        SetBonuses = new Dictionary<ItemSetKeys, ItemSet>();
        weaponIcons = new SpriteAtlas();
    }

    public void Init()
    {
        foreach (SetFormat f in GlobalData.ItemSets)
        {
            SetBonuses.Add((ItemSetKeys)Enum.Parse(typeof(ItemSetKeys), f.Key), new ItemSet
            {
                Items = new List<Item>(), Name = f.Name, Count = int.Parse(f.Count), Description = f.Description,
                Bonus = new SimpleEffect(GameContext.GetResource(f.V), 0, new BigNumber(f.Multiplier))
            });
        }
        foreach (ItemFormat f in GlobalData.Items)
            DropList.Add(createItem(f));
        Weapon[] weapons =
        {
            new Weapons.BranchGreatCycle(), new Weapons.Cataclysm(), new Weapons.HeartOfTheGrave(), new Weapons.Thunderbird(),
            new Weapons.RealityPrism(), new Weapons.ShardLostDimension(), new Weapons.Redeemer(), new Weapons.TemporalStabilizer(),
            new Weapons.BlackBlade(), new Weapons.PhilosophersStone(), new Weapons.Berzerker(), new Weapons.Spellstealer(),
            new Weapons.EnchanterStaff(), new Weapons.BatsSceptr(), new Weapons.EmpoweredStaff()
        };
        foreach (Weapon weapon in weapons)
        {
            weapon.Init();
            DropList.Add(weapon);
        }
        weaponSlot = window.doll.Slots.Find(x => x.Key == SlotKey.Weapon);

        GameContext.ContextAddResource(ResourceType.Items + "." + ItemKeys.UnlockedTotal, Statistic.UnlockedItems);
        GameContext.ContextAddResource(ResourceType.Items + "." + ItemKeys.GatherTotal, Statistic.TotalResourcesCollected);
        GameContext.ContextAddResource(ResourceType.Items + "." + ItemKeys.Gathered, Statistic.TotalResourcesCollected);
        GameContext.ContextAddResource(ResourceType.Items + "." + ItemKeys.Jars, GameManager.Instance.Resources.JarsEff);

        window.gambling.Init();
        window.trade.Init();
        GameManager.Instance.GameTick += tick;
    }

    private Item createItem(ItemFormat f)
    {
        Item item = new Item();
        item.ID = int.Parse(f.ID);
        item.Name = f.Name;
        item.Tier = item.BaseTier = int.Parse(f.Tier);
        item.Slot = (SlotKey)Enum.Parse(typeof(SlotKey), f.Slot);
        item.Icon = UnityEngine.Resources.Load<Sprite>(f.Sprite);
        item.LoreDescription = string.Empty;
        item.Rarity = 1;
        ItemTier tier = new ItemTier();
        tier.Description = f.Description;
        tier.UpgradeCost = new Dictionary<CraftResource, int>();
        tier.Reqs = new List<ItemReqs>();
        if (f.Req != string.Empty)
            tier.Reqs.Add(new ItemReqs { Key = (Attributes)Enum.Parse(typeof(Attributes), f.Req), Level = int.Parse(f.ReqLevel) });
        tier.Effects = new List<IEffect> { new SimpleEffect(GameContext.GetResource(f.V), new BigNumber(f.Addendum), new BigNumber(f.Multiplier)) };
        item.ItemTiers = new Dictionary<int, ItemTier> { { item.Tier, tier } };
        if (f.Set != string.Empty)
        {
            item.Set = SetBonuses[(ItemSetKeys)Enum.Parse(typeof(ItemSetKeys), f.Set)];
            item.Set.Items.Add(item);
        }
        Enchantment enchant = GlobalData.EnchantmentBonuses.Find(x => x.Key == f.Enchant);
        item.Enchant = new ItemEnchantment(enchant.T, 1f + float.Parse(f.EBase, System.Globalization.CultureInfo.InvariantCulture), enchant.Description);
        return item;
    }

    private void tick(float dt)
    {
        if (GameManager.Instance.Paragon.ItemsIsAvailable)
        {
            jars += dt * GatherSpeed * GameManager.Instance.Resources.JarsEff.ValueFloat * (1 + Gathering.bonus * Gathering.level);
            if (jars >= 1)
            {
                int amount = (int)jars;
                jars -= amount;
                foreach (CraftResource resource in map.Keys)
                {
                    if (map[resource].ValueInt >= GameManager.Instance.Resources.MaxProgress.ValueInt)
                        continue;
                    GameManager.Instance.Resources.AddResource(resource, amount);
                    Gathering.totalExp += amount;
                }
                Gathering.Recalculate(1000, 2);
                window.UpdateLabels();
            }
        }

        Weapon weapon = weaponSlot.Item as Weapon;
        if (weapon == null)
            return;
        weapon.Charge();
        weapon.Update();
        if (weapon.Duration <= 0)
            return;
        if (weapon.isActive)
        {
            weaponTime -= dt;
            if (weaponTime <= 0)
                weapon.Remove();
        }
        else if (weapon.Progress >= 1)
        {
            weapon.Apply();
            // Charges gathered before the ability fired are spent by it (a weapon whose Apply keeps
            // them would fire again at once).
            weapon.Restart();
            weaponTime = weapon.Duration;
        }
    }

    public void GiveEnchantingDust(int amount)
    {
        EnchantingDust.Change(amount);
        Statistic.ResourcesCollected[(int)CraftResource.Enchanting - 1].Change(amount);
        Statistic.EnchantingDustExile.Change(amount);
        window.UpdateLabels();
    }

    /// <summary>
    /// An investment into a new item: the resources spent are crafting experience, and progress,
    /// raised by the crafting bonus, fills the bar; each full bar drops a random item of the list.
    /// </summary>
    public void Invest(int spent, float progress)
    {
        Crafting.totalExp += spent;
        Crafting.Recalculate(1000, 2);
        ProgressToNew += progress * (1 + Crafting.bonus * Crafting.level);
        while (ProgressToNew >= 1 && DropList.Count > 0)
        {
            ProgressToNew -= 1;
            Item item = DropList[UnityEngine.Random.Range(0, DropList.Count)];
            DropList.Remove(item);
            window.grid.AddData(item);
            Statistic.UnlockedItems.Change(1);
            for (int i = 0; i <= item.Tier; i++)
                Statistic.UnlockedByTiers[i].Change(1);
        }
    }

    /// <summary>The progress after one more investment of the window's cost.</summary>
    public float GetProgressPreview()
    {
        return Mathf.Min(1f, ProgressToNew + window.create.investment.progress * (1 + Crafting.bonus * Crafting.level));
    }

    /// <summary>After the worn items changed: the set bonuses follow.</summary>
    public void OnChange()
    {
        foreach (ItemSet set in SetBonuses.Values)
            set.Update();
    }

    /// <summary>Takes every item off (a challenge without items).</summary>
    public void ClearSlots()
    {
        foreach (ItemSlot slot in window.doll.Slots)
            slot.Clear();
        OnChange();
    }
}
