/*
 * The Temporalist, a tier-2 class with its name (HeroesNames) and its quotes (TemporalistQS): the
 * heir of the Chronomancer and the Prodigy (whose lines its quotes echo), with both their spells
 * and no bonus of its own.
 */
using System.Collections.Generic;

public class Temporalist : Hero
{
    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Temporalist;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Chronomancer);
        RequedClasses.Add(HeroesNames.Prodigy);
        LevelReq = 120;
        Tier = 2;
        Feature = "Has access to the spells of both the Chronomancer and the Prodigy.";
        Description = "A watcher of the flows of time, heir to the knowledge of the Chronomancers and the Prodigies.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Chronomancer", "7200", "Time played as Chronomancer more than 2h ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Prodigy", "7200", "Time played as Prodigy more than 2h ", true));

        SpellList = new List<Spells>();
        foreach (HeroesNames parent in RequedClasses)
        {
            foreach (Spells spell in GameManager.Instance.CurrentHero.HeroPanel.HeroMap[parent].SpellList)
            {
                if (!SpellList.Contains(spell)) SpellList.Add(spell);
            }
        }
    }

    public override void ApplyEffects()
    {
        if (quotes == null)
        {
            quotes = new TemporalistQS();
        }
        quotes.Apply();
    }

    public override void DisableAll()
    {
        quotes.Disable();
    }
}
