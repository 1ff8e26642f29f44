/*
 * Holds the Shaman's spoken lines and picks one when the hero is chosen, levels up or casts
 * certain nature spells. Apply hooks onCast to the scroll manager's OnCast event and shows a
 * Choose quote. Disable removes the hook, so each Apply needs a matching Disable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

public class ShamanQS : QuotesSystem
{
    public ShamanQS() : base()
    {
        HeroQuotes x = new HeroQuotes();
        x.Add("Woe to those who enter my realm.");
        x.Add("I shall maintain the Cycle.");
        Add(QuoteTrigger.Choose, x);

        x = new HeroQuotes();
        x.Add("I hunt ever more efficiently.");
        x.Add("My fangs grow sharper.");
        x.Add("My venom grows stronger.");
        Add(QuoteTrigger.LevelUp, x);

        x = new HeroQuotes();
        x.Add("I am the hunter now.");
        x.Add("Beware, prey.");
        x.Add("I shall consume you.");
        x.Add("The worms shall feast upon your corpse.");
        Add(QuoteTrigger.CastInca, x);

        x = new HeroQuotes();
        x.Add("Feast, my minions!");
        x.Add("Come, hunt them for me!");
        x.Add("Show them their fears!");
        x.Add("Feed the soil with their remains!");
        Add(QuoteTrigger.CastSumm, x);
    }

    public override void Apply()
    {
        GameManager.Instance.Scrolls.OnCast += onCast;
        ShowRandom(QuoteTrigger.Choose);
    }
    public override void Disable()
    {
        GameManager.Instance.Scrolls.OnCast -= onCast;
    }

    public override void onCast(Spell sp)
    {
        // Reactions depend on the exact spell key, not the spell type. Two summons try a CastSumm
        // quote with 0.35 as the second argument, two nature spells try CastInca with 0.25, and
        // any other cast stays silent.
        if (sp.NameKey == Spells.SummonGuardianOfTheCanopies || sp.NameKey == Spells.SummonWoodlandCreatures)
        {
            GetRandom(QuoteTrigger.CastSumm, 0.35f);
        }
        else if(sp.NameKey == Spells.RulesOfNature || sp.NameKey == Spells.ForceOfNature)
        {
            GetRandom(QuoteTrigger.CastInca, 0.25f);
        }
    }
    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp);
    }
}
