/*
 * The Spellhound, the tier-1 companion Arcanaworg grows from, which has its name (PetNames) but no
 * class file in the first commit.
 */
public class Spellhound : Pet
{
    // gap: issue 6
}
