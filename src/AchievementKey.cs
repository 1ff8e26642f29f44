/*
 * Names each achievement by a fixed integer, keeping related achievements in separate numeric
 * blocks. General counters sit below 40, tiers at 40–47, hero-related keys at 90–125, companion
 * levels at 200–260, hidden achievements from 300 up, and None at 1000. Every member has an
 * explicit value, so a key's integer never depends on where it sits in the list.
 */
using UnityEngine;

public enum AchievementKey
{
    Click = 1,
    Autoclick = 2,
    Mana = 3,
    VoidMana = 4,
    VoidEntities = 5,
    HeroLevel = 6,
    PetLevel = 7,
    TotalBuildings = 8,
    TotalUpgrades = 9,
    PPS = 10,
    Souls = 11,
    Ascends = 12,
    Bats = 13,
    PlayedTime = 20, PlayedIdle = 21, PlayedOffline = 22,
    SpellCasts = 30, Shards = 31, Achieves = 32, AchievPoints = 33, Challenges = 34, ResourcesCollected = 35, ItemsUnlocked = 36,

    Tier1 = 40, Tier2 = 41, Tier3 = 42, Tier4 = 43, Tier5 = 44, Tier6 = 45, Tier7 = 46, Tier8 = 47,

    /// <summary>
    /// ResourceHero orders these three as HC, LS, CT at 8–10, so a fixed offset works only for HC:
    /// 8 + 82 gives 90, but LS 9 + 82 gives 91, which is CT.
    /// </summary>
    HC = 90,     CT = 91,    LS = 92,

    /// <summary>
    /// These reuse the HeroesNames names, and the first row is the hero's number plus 100
    /// (Abolisher 12 becomes 112). The second row restarts at 120, so Shaman 13 maps to 120, not
    /// 113.
    /// </summary>
    Apprentice = 100, Demonologist = 101, Druid = 102, Prodigy = 103, Arcanist = 104, Necromancer = 105, Exorcist = 106, Voidmancer = 107, Chronomancer = 108, Umbramancer = 109, Alchemist = 110, Ironsoul = 111, Abolisher = 112,
    Shaman = 120, Heretic = 121, Oni = 122, Archon = 123, Temporalist = 124, Desolator = 125,

    /// <summary>
    /// Companion keys equal the PetNames value plus 200, so Ent 50 gives 250, and
    /// PetNames.Doppelganger and Assistant have no key here.
    /// </summary>
    Pixie = 200, ZombieWarrior = 201, Daemon = 202, Golem = 203, Spellhound = 204, Voidfiend = 205, Devourer = 206, Homunculus = 207, HolySpirit = 208, Geode = 209, ShadowStalker = 210,
    Ent = 250, RisenGiant = 251, PitLord = 252, Simulacrum = 253, Arcanaworg = 254, AnimaConstruct = 255, Voidterror = 256, Hungerer = 257, Archivist = 258, LeyKeeper = 259, Ebonsand = 260,

    Secret_1 = 300, Secret_2 = 301, Secret_3 = 302, Secret_4 = 303, Secret_5 = 304, Secret_6 = 305, Secret_7 = 306, Secret_8 = 307, Secret_9 = 308, Secret_10 = 309, Secret_11 = 310, Secret_12 = 311,
    Secret_ch_1 = 350, Secret_ch_2 = 351, Secret_ch_3 = 352, Secret_ch_4 = 353, Secret_ch_5 = 354, Secret_ch_6 = 355, Secret_ch_7 = 356, Secret_ch_8 = 357, Secret_ch_9 = 358,    Secret_ch_10 = 359, 
    Secret_ch_11 = 360, Secret_ch_12 = 361, Secret_ch_13 = 362,
    Secret_class_1 = 400, Secret_class_2 = 401, Secret_class_3 = 402, Secret_class_4 = 403, Secret_class_5 = 404, Secret_class_6 = 405, Secret_class_7 = 406, Secret_class_8 = 407, Secret_class_9 = 408, Secret_class_10 = 409, 
    Secret_class_11 = 410, Secret_class_12 = 411, Secret_class_13 = 412, Secret_class_14 = 413, Secret_class_15 = 414, Secret_class_16 = 415, Secret_class_17 = 416, Secret_class_18 = 417, Secret_class_19 = 418,    Secret_class_20 = 419, 
    Secret_class_21 = 420, Secret_class_22 = 421, Secret_class_23 = 422, Secret_class_24 = 423, Secret_class_25 = 424, Secret_class_26 = 425, Secret_class_27 = 426, Secret_class_28 = 427, Secret_class_29 = 428,    Secret_class_30 = 429, 
    Secret_class_31 = 430,  Secret_class_32 = 431, Secret_class_33 = 432,   Secret_class_34 = 433, Secret_class_35 = 434, Secret_class_36 = 435, Secret_class_37 = 436, Secret_class_38 = 437, Secret_class_39 = 438,    Secret_class_40 = 439,
    
    Secret_spells_1 = 500, Secret_spells_2 = 501, Secret_spells_3 = 502, Secret_spells_4 = 503, Secret_spells_5 = 504, Secret_spells_6 = 505, Secret_spells_10 = 509, Secret_spells_11 = 510, 

    None = 1000, 
}
