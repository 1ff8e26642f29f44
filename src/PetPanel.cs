/*
 * The companion list window: an entry for every companion, in PetNames order. Init creates the
 * companions and their entries one by one, so a tier-2 companion's Init finds the tier-1 one it
 * grows from. Open refreshes the entries and shows the window; the forced companions (Doppelganger,
 * Assistant) have entries but stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetPanel : MonoBehaviour
{
    public List<PetChoose> Pets;

    public void Init()
    {
        Pet[] pets = { new Pixie(), new ZombieWarrior(), new Daemon(), new Golem(), new Spellhound(), new Voidfiend(),
            new Devourer(), new Homunculus(), new HolySpirit(), new Geode(), new ShadowStalker(),
            new Ent(), new RisenGiant(), new PitLord(), new Simulacrum(), new Arcanaworg(), new AnimaConstruct(),
            new Voidterror(), new Hungerer(), new Archivist(), new LeyKeeper(), new Ebonsand(),
            new Doppelganger(), new Assistant() };

        foreach (Pet pet in pets)
        {
            pet.Init();
            GameContext.ContextAddResource(ResourceType.Pet + "." + pet.NameKey, pet.Level);
            PetChoose choose = new GameObject(pet.NameKey.ToString()).AddComponent<PetChoose>();
            choose.transform.SetParent(transform);
            choose.Pet = pet;
            choose.gameObject.SetActive(pet.NameKey < PetNames.Doppelganger);
            Pets.Add(choose);
        }

        gameObject.SetActive(false);
    }

    public void Open()
    {
        foreach (PetChoose choose in Pets)
            choose.UpdateShow();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
