/*
 * Heroes numbered 0 to 18 without gaps, with None at 1000, far outside that range, as in Spells
 * and AchievementKey.
 */
using UnityEngine;

public enum HeroesNames
{
    Apprentice = 0,
    Demonologist = 1,
    Druid = 2,
    Prodigy = 3,
    Arcanist = 4,
    Necromancer = 5,
    Exorcist = 6,
    Voidmancer = 7,
    Chronomancer = 8,
    Umbramancer = 9,
    Alchemist = 10,
    Ironsoul = 11,
    Abolisher = 12,
    Shaman = 13,
    Heretic = 14,
    Oni = 15,
    Archon = 16,
    Temporalist = 17,
    Desolator = 18,
    
    None = 1000
}
