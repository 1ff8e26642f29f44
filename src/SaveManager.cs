/*
 * Saving and loading (GameManager.SaveData): the save string of the current state (a SaveData as
 * JSON, zipped) that the local save, the cloud save and the export keep, import of such a string,
 * loading a save snapshot with the progress of the time since it was made, and the shards a time
 * away brings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

public class SaveManager
{
    /// <summary>The PlayerPrefs key of the save kept on this machine.</summary>
    public const string Key = "Save";

    /// <summary>The save string of the current state.</summary>
    public string Export()
    {
        return SaveData.ZipString(JsonConvert.SerializeObject(Create()));
    }

    /// <summary>Loads a save string; false, with nothing changed, when it is not one.</summary>
    public bool Import(string text)
    {
        SaveData save = Read(text);
        if (save == null)
            return false;
        load_save(save);
        return true;
    }

    /// <summary>The save a save string holds, or null when it holds none.</summary>
    public static SaveData Read(string text)
    {
        try
        {
            return JsonConvert.DeserializeObject<SaveData>(SaveData.UnzipString(text));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>The save kept on this machine, or null when there is none.</summary>
    public SaveData Local()
    {
        return Read(PlayerPrefs.GetString(Key));
    }

    /// <summary>Loads the save kept on this machine, when there is one.</summary>
    public void LoadLocal()
    {
        Import(PlayerPrefs.GetString(Key));
    }

    /// <summary>A snapshot of the current state.</summary>
    public SaveData Create()
    {
        GameManager game = GameManager.Instance;
        var save = new SaveData();
        save.SaveTime = DateTime.UtcNow;
        save.Souls = Reborn.Souls.Value;
        save.SoulsTotal = Reborn.SoulsTotal.Value;
        save.ManaAllTime = Statistic.ManaAllTime.Value;
        save.TimeTotal = (int)Statistic.PlayedTimeTotal.ValueInt;
        save.Mana = game.Mana.Value;
        save.Coins = game.Coins.ValueInt;
        save.Rubies = game.Rubies.ValueInt;
        save.VoidMana = game.VoidMana.Value;
        save.Statistics = new Dictionary<string, BigNumber>();
        foreach (var counter in counters())
            save.Statistics[counter.Key] = counter.Value.Value;

        save.Buildings = game.Buildings.ConvertAll(x => x.building.Level.ValueInt);
        save.Upgrades = game.UpgradeManager.ActiveUpgradeList.ConvertAll(x => x.ID);

        HeroSlot hero = game.CurrentHero;
        save.Hero = hero.Hero.NameKey;
        save.Classes = new List<HeroesNames>();
        save.ClassTime = new Dictionary<HeroesNames, int>();
        foreach (Hero h in hero.HeroPanel.HeroMap.Values)
        {
            if (h.Unlocked)
                save.Classes.Add(h.NameKey);
            save.ClassTime[h.NameKey] = (int)Statistic.GetClassPlayedTime(h.NameKey);
        }
        save.HeroTime = hero.PlayedTime.ValueInt;
        save.HeroSkipedTime = hero.SkipedPlayedTime.ValueInt;
        save.SubResource = new SubResourceSave().Save();

        PetSlot pet = game.CurrentPet;
        save.Pet = pet.Pet == null ? PetNames.None : pet.Pet.NameKey;
        save.Pets = new List<PetNames>();
        save.PetExp = new Dictionary<PetNames, BigNumber>();
        foreach (PetChoose choose in pet.PetPanel.Pets)
        {
            if (choose.Pet.Unlocked)
                save.Pets.Add(choose.Pet.NameKey);
            save.PetExp[choose.Pet.NameKey] = choose.Pet.TotalExp.Value;
        }
        save.PetMaxLevel = pet.MaxLevelAllTime.Value;

        save.Scrolls = game.Scrolls.Scrolls.ConvertAll(x => x.spell == null ? Spells.None : x.spell.NameKey);
        save.Spells = new Dictionary<Spells, SpellToSave>();
        foreach (Spell spell in game.SpellBook.SpellList)
            save.Spells[spell.NameKey] = new SpellToSave { progress = spell.progress, charges = spell.chargeCount, autocast = spell.autocast,
                uses = spell.Use.GetInternalValue, usesThisRun = spell.UseThisRun.Value };
        save.SpellSets = game.SpellBook.SetsPanel.sets;

        save.Buffs = new Dictionary<int, int>();
        foreach (Buff buff in game.BuffManager.buffs)
            save.Buffs[buff.ID] = buff.CurrentTime;
        save.Achievements = game.AchievManager.Save();
        AttributeManager attributes = game.AttributeManager;
        save.Attributes = new List<AttributeBar>(attributes.Bars()).ConvertAll(x => x.parameter.TrueLevel.ValueInt);
        save.AttributesFree = attributes.Free.ValueInt;
        save.AttributesTotal = attributes.Total.ValueInt;
        save.AttributesSeached = attributes.Seached.ValueInt;
        save.AttributeResets = attributes.Resets;
        save.AttributeProgress = attributes.progress;

        save.Challenges = game.ChallengeManager.Challenges.FindAll(x => x.Completed).ConvertAll(x => x.ID);
        save.CompletedChallenges = game.ChallengeManager.CompletedChallenges.ValueInt;
        save.ActiveChallenge = game.ChallengeManager.ActiveChallenge == null ? 0 : game.ChallengeManager.ActiveChallenge.ID;
        save.Trials = game.Trials.Save();

        save.Resources = new Dictionary<CraftResource, int>();
        foreach (var resource in game.Craft.map)
            save.Resources[resource.Key] = resource.Value.ValueInt;
        save.EnchantingDust = game.Craft.EnchantingDust.Value;
        save.ProgressToNew = game.Craft.ProgressToNew;
        save.CraftingExp = game.Craft.Crafting.totalExp;
        save.GatheringExp = game.Craft.Gathering.totalExp;
        save.Gambling = game.Craft.window.gambling.Save();
        save.ParagonAwarded = game.Paragon.Awarded;
        // The list is made with the first item, which may not have come yet.
        save.Items = (game.Craft.window.grid.Data ?? new List<Item>()).ConvertAll(x => x.ID);
        save.ItemsWorn = game.Craft.window.doll.Slots.FindAll(x => x.Item != null).ConvertAll(x => x.Item.ID);

        save.VipTier = game.Shop.VipTier;
        save.Warps = game.Shop.Warps;
        save.GetMysts = game.Shop.GetMysts;
        save.RPacks = game.Shop.Visual.RPacks;

        save.Links = game.Social.Save();
        save.ChristmasTaken = !game.Calendar.Christmas.transform.Find("Gift").gameObject.activeSelf;
        save.HalloweenTaken = !game.Calendar.Halloween.transform.Find("Gift").gameObject.activeSelf;
        save.WordLetters = game.Calendar.lettersFound;
        save.Gallery = game.Gallery.Save();
        save.Bats = game.MBSpawner.Save();
        return save;
    }

    /// <summary>
    /// Puts the game in the state of the save, then gives the progress of the time since it was
    /// made. The bought upgrades come first, since buying them again counts and spends; the
    /// statistics next, since the hero's level and the spells on offer follow them.
    /// </summary>
    public void load_save(SaveData save)
    {
        GameManager game = GameManager.Instance;
        // A challenge running when a save loads over the game ends first, with no failure: the save's challenge and trial stand.
        game.ChallengeManager.Stop();
        // The achievements first, so that the counters loaded after them unlock only those not yet earned.
        game.AchievManager.Load(save.Achievements);
        game.UpgradeManager.Load(save.Upgrades);
        BigNumber value;
        foreach (var counter in counters())
            if (save.Statistics.TryGetValue(counter.Key, out value))
                counter.Value.SetValue(value);
        Reborn.Souls.SetValue(save.Souls);
        Reborn.SoulsTotal.SetValue(save.SoulsTotal);
        for (int i = 0; i < save.Buildings.Count; i++)
            game.Buildings[i].building.Level.SetValue(save.Buildings[i]);

        HeroSlot hero = game.CurrentHero;
        foreach (Hero h in hero.HeroPanel.HeroMap.Values)
        {
            h.Unlocked = save.Classes.Contains(h.NameKey);
            GameContext.GetResource("Time." + h.NameKey).SetValue(save.ClassTime[h.NameKey]);
        }
        hero.Hero.UpdateExp();
        hero.SetHero(save.Hero);
        hero.PlayedTime.SetValue(save.HeroTime);
        hero.SkipedPlayedTime.SetValue(save.HeroSkipedTime);
        new SubResourceSave().Load(save.SubResource);
        hero.Hero.PostLoad();

        PetSlot pet = game.CurrentPet;
        foreach (PetChoose choose in pet.PetPanel.Pets)
        {
            choose.Pet.Unlocked = save.Pets.Contains(choose.Pet.NameKey);
            choose.Pet.AddExpConst(save.PetExp[choose.Pet.NameKey] - choose.Pet.TotalExp.Value);
        }
        if (save.Pet != PetNames.None)
            pet.SetPet(save.Pet);
        pet.MaxLevelAllTime.SetValue(save.PetMaxLevel);

        foreach (Spell spell in game.SpellBook.SpellList)
        {
            SpellToSave saved = save.Spells[spell.NameKey];
            spell.progress = saved.progress;
            spell.chargeCount = saved.charges;
            spell.autocast = saved.autocast;
            spell.Use.SetValue(saved.uses);
            spell.UseThisRun.SetValue(saved.usesThisRun);
        }
        for (int i = 0; i < save.Scrolls.Count; i++)
        {
            if (save.Scrolls[i] == Spells.None)
                game.Scrolls.Scrolls[i].Clear(true);
            else
                game.Scrolls.Scrolls[i].Set(game.SpellBook.GetSpell(save.Scrolls[i]));
        }
        game.SpellBook.SetsPanel.sets = save.SpellSets;
        game.SpellBook.SetsPanel.LoadSets();

        foreach (Buff buff in game.BuffManager.buffs)
            buff.SetTime(save.Buffs[buff.ID]);
        AttributeManager attributes = game.AttributeManager;
        AttributeBar[] bars = attributes.Bars();
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].parameter.Level.Change(save.Attributes[i] - bars[i].parameter.TrueLevel.ValueInt);
            bars[i].parameter.TrueLevel.SetValue(save.Attributes[i]);
        }
        attributes.Free.SetValue(save.AttributesFree);
        attributes.Total.SetValue(save.AttributesTotal);
        attributes.Seached.SetValue(save.AttributesSeached);
        attributes.Resets = save.AttributeResets;
        attributes.progress = save.AttributeProgress;

        // A completed challenge's reward stays; its attribute points are in the attributes' save.
        foreach (Challenge challenge in game.ChallengeManager.Challenges)
            if (!challenge.Completed && save.Challenges.Contains(challenge.ID))
            {
                challenge.Completed = true;
                challenge.Reward.Apply();
                challenge.Reward.ApplyAction();
            }
        game.ChallengeManager.CompletedChallenges.SetValue(save.CompletedChallenges);
        game.Trials.Load(save.Trials);

        foreach (var resource in save.Resources)
            game.Craft.map[resource.Key].SetValue(resource.Value);
        game.Craft.EnchantingDust.SetValue(save.EnchantingDust);
        game.Craft.ProgressToNew = save.ProgressToNew;
        game.Craft.Crafting.totalExp = save.CraftingExp;
        game.Craft.Crafting.Recalculate(1000, 2);
        game.Craft.Gathering.totalExp = save.GatheringExp;
        game.Craft.Gathering.Recalculate(1000, 2);
        game.Craft.window.gambling.Load(save.Gambling);
        game.Paragon.Awarded = save.ParagonAwarded;
        // The items made go back into the list, oldest first (those already there stay), and are
        // worn again where the paragon level of the save opens their slots.
        game.Paragon.CheckLevel();
        for (int i = save.Items.Count - 1; i >= 0; i--)
        {
            Item item = game.Craft.DropList.Find(x => x.ID == save.Items[i]);
            if (item == null)
                continue;
            game.Craft.DropList.Remove(item);
            game.Craft.window.grid.AddData(item);
            if (save.ItemsWorn.Contains(item.ID))
                item.EquipItem();
        }
        game.Craft.OnChange();

        game.Shop.OffVip();
        game.Shop.VipTier = save.VipTier;
        game.Shop.Load();
        game.Shop.Warps = save.Warps;
        game.Shop.GetMysts = save.GetMysts;
        game.Shop.Visual.RPacks = save.RPacks;
        // The running challenge's rules take the VIP tier and the buffs loaded above off again.
        game.ChallengeManager.Load(save.ActiveChallenge);

        game.Social.Load(save.Links);
        game.Calendar.Christmas.transform.Find("Gift").gameObject.SetActive(!save.ChristmasTaken);
        game.Calendar.Halloween.transform.Find("Gift").gameObject.SetActive(!save.HalloweenTaken);
        game.Calendar.lettersFound = save.WordLetters;
        game.Gallery.Load(save.Gallery);
        game.MBSpawner.Load(save.Bats);
        game.VoidMana.SetValue(save.VoidMana);
        game.Coins.SetValue(save.Coins);
        game.Rubies.SetValue(save.Rubies);
        game.Mana.SetValue(save.Mana);

        // The time away in whole seconds, as many as an int holds; a save from the future gives none.
        double away = (DateTime.UtcNow - save.SaveTime).TotalSeconds;
        game.SkipTime((int)Math.Clamp(away, 0, int.MaxValue), true, true, true);
    }

    /// <summary>The counters of Statistic by field name; those of a list with the index after it.</summary>
    private static Dictionary<string, VariableBignumber> counters()
    {
        var result = new Dictionary<string, VariableBignumber>();
        foreach (FieldInfo field in typeof(Statistic).GetFields())
        {
            object value = field.GetValue(null);
            if (value is VariableBignumber counter)
                result[field.Name] = counter;
            if (value is VariableBignumber[] list)
                for (int i = 0; i < list.Length; i++)
                    result[field.Name + i] = list[i];
        }
        return result;
    }

    /// <summary>The shards the scrolls build in the seconds given.</summary>
    public void ShardsOffline(int seconds)
    {
        GameManager.Instance.Scrolls.FillScrolls(GameManager.Instance.Scrolls.BaseProgress.ValueFloat * seconds, false);
    }
}
