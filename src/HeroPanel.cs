/*
 * The class list window: an entry for every class, the class objects by name, and the check that
 * a class may be changed now.
 */
using System.Collections.Generic;

public class HeroPanel
{
    public List<HeroChoose> Heroes;
    public Dictionary<HeroesNames, Hero> HeroMap;

    public void Open()
    {
        // gap: issue 5
    }

    public void Close()
    {
        // gap: issue 5
    }

    public bool isAvailableToOpen()
    {
        // gap: issue 5
        return false;
    }

    public HeroChoose Find(HeroesNames key)
    {
        // gap: issue 5
        return null;
    }
}
