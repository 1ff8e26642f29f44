/*
 * The save snapshot: when it was made, the figures the save comparison shows, and the state each
 * part keeps. It is written as JSON (Newtonsoft); the stored save string is that JSON gzipped and
 * in base64, which UnzipString turns back into the JSON text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public class SaveData
{
    public DateTime SaveTime;
    public BigNumber Souls;
    public BigNumber ManaAllTime;
    public int TimeTotal;

    public BigNumber Mana;
    public int Coins;
    public int Rubies;
    public BigNumber SoulsTotal;
    public BigNumber VoidMana;
    /// <summary>The counters of Statistic, by field name (a list's with the index after it).</summary>
    public Dictionary<string, BigNumber> Statistics;

    /// <summary>Building levels, by tier from 1.</summary>
    public List<int> Buildings;
    /// <summary>IDs of the bought upgrades.</summary>
    public List<string> Upgrades;

    public HeroesNames Hero;
    public List<HeroesNames> Classes;
    /// <summary>Played time of each class.</summary>
    public Dictionary<HeroesNames, int> ClassTime;
    public int HeroTime;
    public int HeroSkipedTime;
    public BigNumber SubResource;

    public PetNames Pet;
    public List<PetNames> Pets;
    /// <summary>Each companion's experience.</summary>
    public Dictionary<PetNames, BigNumber> PetExp;
    public BigNumber PetMaxLevel;

    /// <summary>The spell in each scroll, None when empty.</summary>
    public List<Spells> Scrolls;
    public Dictionary<Spells, SpellToSave> Spells;
    public List<List<Spells>> SpellSets;

    /// <summary>Each buff's seconds left, by ID.</summary>
    public Dictionary<int, int> Buffs;
    public Dictionary<string, int> Achievements;

    /// <summary>The points invested in each attribute, in the order of Attributes.</summary>
    public List<int> Attributes;
    public int AttributesFree;
    public int AttributesTotal;
    public int AttributesSeached;
    public int AttributeResets;
    public double AttributeProgress;

    /// <summary>IDs of the challenges completed at least once.</summary>
    public List<int> Challenges;
    public int CompletedChallenges;
    /// <summary>The ID of the running challenge, 0 when none runs.</summary>
    public int ActiveChallenge;
    public TrialSave Trials;

    public Dictionary<CraftResource, int> Resources;
    public BigNumber EnchantingDust;
    public float ProgressToNew;
    /// <summary>The crafting and gathering skills' experience.</summary>
    public BigNumber CraftingExp;
    public BigNumber GatheringExp;
    public GamblingToSave Gambling;
    /// <summary>The highest paragon level whose award was given.</summary>
    public int ParagonAwarded;
    /// <summary>IDs of the items made, newest first, and of the items worn.</summary>
    public List<int> Items;
    public List<int> ItemsWorn;

    public int VipTier;
    /// <summary>The time warps owned, by length, and the "get mysteries" owned.</summary>
    public int[] Warps;
    public int GetMysts;
    /// <summary>1 for each one-time pack bought.</summary>
    public int[] RPacks;

    public List<int> Links;
    /// <summary>Whether the Christmas and the Halloween gift were taken.</summary>
    public bool ChristmasTaken;
    public bool HalloweenTaken;
    /// <summary>The letters of the calendar's word found so far.</summary>
    public int WordLetters;
    public GalleryToSave Gallery;
    public DropToSave Bats;

    public static string UnzipString(string zipped)
    {
        using (var input = new MemoryStream(Convert.FromBase64String(zipped)))
        using (var gzip = new GZipStream(input, CompressionMode.Decompress))
        using (var reader = new StreamReader(gzip))
        {
            return reader.ReadToEnd();
        }
    }

    public static string ZipString(string text)
    {
        using (var output = new MemoryStream())
        {
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            using (var writer = new StreamWriter(gzip))
            {
                writer.Write(text);
            }
            return Convert.ToBase64String(output.ToArray());
        }
    }
}

/// <summary>A spell's charge, autocast mode and casts (all and this exile's).</summary>
public class SpellToSave
{
    public float progress;
    public ulong charges;
    public AutocastModes.Mode autocast;
    public BigNumber uses;
    public BigNumber usesThisRun;
}
