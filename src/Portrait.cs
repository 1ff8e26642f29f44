/*
 * Holds a coin-priced portrait skin with its frame object, lore and lock state, and HeroPortrait
 * and PetPortrait add the owner's key. Buying goes through PurchaseableInt and ends in OnBuy,
 * which unlocks.
 */
using UnityEngine;

[System.Serializable]
public class Portrait : PurchaseableInt
{
    public int ID;

    public string Name;
    public GameObject Frame;

    public bool Free;
    public bool Unlocked;

    public string Lore;

    public Portrait(int id, string name, GameObject frame, int cost, bool free, string lore)
    {
        ID = id;
        Name = name;
        Frame = frame;
        Cost = cost;
        Currency = GameManager.Instance.Coins;
        Free = free;
        Unlocked = IsFree();
        Lore = lore;
    }

    public void Unlock()
    {
        Unlocked = true;
    }

    /// <summary>
    /// Cost 0 with Free set means owned from the start: it is unlocked on creation and Lock leaves
    /// it so. Cost 0 without Free is special, which Gallery shares with higher tiers and the UI
    /// shows as challenge-only.
    /// </summary>
    public bool IsFree()
    {
        return Cost == 0 && Free;
    }

    public bool IsSpecial()
    {
        return Cost == 0 && !Free;
    }

    public void Lock()
    {
        if (!IsFree())
            Unlocked = false;
    }

    protected override void OnBuy()
    {
        Unlock();
    }
}

[System.Serializable]
public class HeroPortrait : Portrait
{
    public HeroesNames Key;

    public HeroPortrait(int id, HeroesNames key, string name, GameObject obj, int cost, bool free, string lore) :
        base(id, name, obj, cost, free, lore)
    {
        Key = key;
    }
}

public class PetPortrait : Portrait
{
    public PetNames Key;

    public PetPortrait(int id, PetNames key, string name, GameObject obj, int cost, bool free, string lore) : 
        base(id, name, obj, cost, free, lore)
    {
        Key = key;
    }
}
