/*
 * Companions in three blocks: 0–10, 50–60 counting up from Ent, and 90–91. None sits at 100.
 */
using UnityEngine;

public enum PetNames
{
    Pixie = 0,
    ZombieWarrior = 1,
    Daemon = 2,
    Golem = 3,
    Spellhound = 4,
    Voidfiend = 5,
    Devourer = 6,
    Homunculus = 7,
    HolySpirit = 8,
    Geode = 9,
    ShadowStalker = 10,
    Ent = 50, RisenGiant, PitLord, Simulacrum, Arcanaworg, AnimaConstruct, Voidterror, Hungerer, Archivist, LeyKeeper, Ebonsand,
    Doppelganger = 90, Assistant,
    None = 100
}
