/*
 * The class list window: an entry for every class, the class objects by name, and the check that
 * a class may be changed now (no challenge runs, or its rules allow it). Opening it shows each
 * class's card.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPanel : MonoBehaviour
{
    public List<HeroChoose> Heroes;
    public Dictionary<HeroesNames, Hero> HeroMap;

    /// <summary>
    /// Creates every class and inits them in name order, since a tier-2 class reads its parents'
    /// (Heretic the Exorcist's, Oni the Ironsoul's, the Desolator the Umbramancer's); then hands
    /// each entry its class. The Apprentice is unlocked from the start.
    /// </summary>
    public void Init()
    {
        HeroMap = new Dictionary<HeroesNames, Hero>();
        HeroMap[HeroesNames.Apprentice] = new Apprentice();
        HeroMap[HeroesNames.Demonologist] = new Demonologist();
        HeroMap[HeroesNames.Druid] = new Druid();
        HeroMap[HeroesNames.Prodigy] = new Prodigy();
        HeroMap[HeroesNames.Arcanist] = new Arcanist();
        HeroMap[HeroesNames.Necromancer] = new Necromancer();
        HeroMap[HeroesNames.Exorcist] = new Exorcist();
        HeroMap[HeroesNames.Voidmancer] = new Voidmancer();
        HeroMap[HeroesNames.Chronomancer] = new Chronomancer();
        HeroMap[HeroesNames.Umbramancer] = new Umbramancer();
        HeroMap[HeroesNames.Alchemist] = new Alchemist();
        HeroMap[HeroesNames.Ironsoul] = new Ironsoul();
        HeroMap[HeroesNames.Abolisher] = new Abolisher();
        HeroMap[HeroesNames.Shaman] = new Shaman();
        HeroMap[HeroesNames.Heretic] = new Heretic();
        HeroMap[HeroesNames.Oni] = new Oni();
        HeroMap[HeroesNames.Archon] = new ArcT2();
        HeroMap[HeroesNames.Temporalist] = new Temporalist();
        HeroMap[HeroesNames.Desolator] = new UmbraT2();

        for (HeroesNames key = HeroesNames.Apprentice; key <= HeroesNames.Desolator; key++)
        {
            HeroMap[key].Init();
        }

        foreach (HeroChoose choose in Heroes)
        {
            choose.Hero = HeroMap[choose.HeroName];
        }

        HeroMap[HeroesNames.Apprentice].Unlocked = true;
    }

    /// <summary>Unlocks each class whose required classes are unlocked and whose conditions hold.</summary>
    public void CheckUnlock()
    {
        foreach (Hero hero in HeroMap.Values)
        {
            if (!hero.Unlocked && hero.RequedClasses.TrueForAll(key => HeroMap[key].Unlocked) && hero.CheckConditions())
            {
                hero.Unlocked = true;
            }
        }
    }

    public void Open()
    {
        foreach (HeroChoose choose in Heroes)
        {
            choose.Label.text = choose.Hero.Description_text();
        }
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public bool isAvailableToOpen()
    {
        ChallengeManager challenges = GameManager.Instance.ChallengeManager;
        return challenges == null || challenges.ActiveChallenge == null || challenges.ActiveChallenge.Rules.ChangeHero;
    }

    public HeroChoose Find(HeroesNames key)
    {
        return Heroes.Find(x => x.HeroName == key);
    }
}
