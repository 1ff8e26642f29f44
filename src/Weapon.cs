/*
 * Base weapon item built on Item. A subclass's Init calls Create to load the name, spell name,
 * icon and texts for its ID, then AddTier with each tier's four-resource upgrade cost, then
 * AddEnchanting, and optionally AddSetBonus. Create must run first, because it replaces the tier
 * dictionary and clears the set and the enchantment. At run time, isActive gates Apply, Remove and
 * Update, Progress holds the weapon's charge, and GetEfficiency turns Tier into the scale factor
 * that subclasses use. Preview and the Bonus helpers build the rich-text tooltip.
 */
using UnityEngine;
using ItemsCreator;
using System;
using System.Text;
using System.Collections.Generic;


public class Weapon : Item
{
    public string SpellName;
    public float Duration;

    public bool isActive;
    public float Progress;

    public string WeaponDescription;
    public string AbilityDescription;

    public virtual void Init()
    {
        
    }
    public virtual void Apply()
    {
        // Calling Apply twice leaves isActive true. Overrides read isActive before calling base to
        // decide whether to start their own effect.
        if (isActive) return;
        
        isActive = true;
    }

    public virtual void Remove()
    {
        if (!isActive) return;
        isActive = false;
    }

    public virtual void Update()
    {
        if (!isActive) return;
    }

    public virtual void Charge()
    {
        // This return only leaves the base method; an override that calls it still runs the rest
        // of its own code.
        if (isActive) return;
    }

    public virtual void Restart()
    {
        Progress = 0f;
    }

    public virtual void OnChoose()
    {

    }

    public virtual void OnClear()
    {

    }

    public float GetEfficiency()
    {
        if (Tier == 0) return 0.25f;
        // Grows by 0.1875 per tier: tier 1 gives 0.4375, tier 2 gives 0.625, tier 3 gives 0.8125,
        // tier 4 reaches 1, and higher tiers are capped at 1.
        float E = 0.25f + 18.75f * Tier / 100;
        if (E > 1) E = 1;
        return E;
    }

    public virtual string GetDescription()
    {
        return string.Empty;
    }

    public override string Preview()
    {
        StringBuilder SB = new StringBuilder();
        SB.Append("<b>");
        SB.Append(Name);
        SB.AppendLine("</b>");
        SB.AppendLine();
        SB.Append("Quality: ");
        SB.AppendLine(GameManager.Instance.Craft.window.TierNames[Tier]);
        SB.AppendLine();
        SB.AppendLine(WeaponDescription);
        SB.AppendLine();
        SB.AppendLine("Weapon's power increases exponentially with weapon's quality.");
        SB.AppendLine();
        // Expects Enchant to have been set by AddEnchanting, as each shown weapon's Init does. The
        // flag passed is true only at tier 4 or above with a positive enchant level.
        SB.AppendLine(Enchant.Preview((Tier >= 4 && Enchant.Level > 0)));
        if (Set != null)
            SB.Append(Set.Preview());
        if (LoreDescription != string.Empty)
        {
            SB.AppendLine();
            SB.AppendLine(LoreDescription);
        }

        return SB.ToString();
    }

    public void Create(int id, int duration)
    {
        // Weapon data is looked up by the ID converted to a string.
        ItemsCreator.WeaponManager.WeaponFormat info = GlobalData.Weapons.Find(x => x.ID == (id).ToString());

        ID = id;
        Tier = BaseTier = 0;
        Name = info.Name;
        SpellName = info.AName;
        Slot = SlotKey.Weapon;
        ProgressInvested = 0;

        Icon = GameManager.Instance.Craft.weaponIcons.Get(info.Sprite);
        WeaponDescription = info.WD;
        AbilityDescription = info.AD;
        LoreDescription = "";
        Rarity = 1;
        Duration = duration;

        ItemTiers = new Dictionary<int, ItemTier>();
        Set = null;
        Enchant = null;
    }

    public void AddTier(int tier, int red, int green, int blue, int yellow)
    {
        ItemTier one = new ItemTier();
        one.Description = "";
        one.UpgradeCost = new Dictionary<CraftResource, int>();
        one.UpgradeCost.Add(CraftResource.Red, red);
        one.UpgradeCost.Add(CraftResource.Green, green);
        one.UpgradeCost.Add(CraftResource.Blue, blue);
        one.UpgradeCost.Add(CraftResource.Yellow, yellow);
        one.Reqs = new List<ItemReqs>();
        one.Effects = new List<IEffect>();
        // Dictionary.Add throws on a repeated tier number, so each tier may be added only once.
        ItemTiers.Add(tier, one);
    }

    public void AddSetBonus(ItemSetKeys key)
    {
        Set = GameManager.Instance.Craft.SetBonuses[key];
        // The set also records this weapon in its Items list.
        Set.Items.Add(this);
    }

    public void AddEnchanting(string key, float EBase)
    {
        ItemsCreator.Enchantment info = GlobalData.EnchantmentBonuses.Find(x => x.Key == key);
        // The base value is stored as a multiplier, so EBase 0.075 becomes 1.075.
        Enchant = new ItemEnchantment(info.T, 1f + EBase, info.Description);
    }

    protected string BonusFlat(BigNumber bonus, string f = "F2")
    {
        StringBuilder SB = new StringBuilder();
        // Colour tags wrap the number only when ColoredTips is on.
        if (Settings.ColoredTips)
            SB.Append("<color=#e2b018>");
        SB.Append(bonus.ToReadableString(f));
        if (Settings.ColoredTips)
            SB.Append("</color>");
        return SB.ToString();
    }

    protected string Bonus(BigNumber bonus, string f = "F2")
    {
        StringBuilder SB = new StringBuilder();
        if (Settings.ColoredTips)
            SB.Append("<color=#e2b018>");
        SB.Append(bonus.ToReadableString(f));
        // Works like BonusFlat but adds a percent sign. Callers pass values already multiplied by
        // 100.
        SB.Append("%");
        if (Settings.ColoredTips)
            SB.Append("</color>");
        return SB.ToString();
    }
}
