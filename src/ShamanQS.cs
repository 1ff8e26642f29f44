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
        HeroQuotes quotes = new HeroQuotes();
        quotes.Add("Woe to those who enter my realm.");
        quotes.Add("I shall maintain the Cycle.");
        Add(QuoteTrigger.Choose, quotes);

        quotes = new HeroQuotes();
        quotes.Add("I hunt ever more efficiently.");
        quotes.Add("My fangs grow sharper.");
        quotes.Add("My venom grows stronger.");
        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("I am the hunter now.");
        quotes.Add("Beware, prey.");
        quotes.Add("I shall consume you.");
        quotes.Add("The worms shall feast upon your corpse.");
        Add(QuoteTrigger.CastInca, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Feast, my minions!");
        quotes.Add("Come, hunt them for me!");
        quotes.Add("Show them their fears!");
        quotes.Add("Feed the soil with their remains!");
        Add(QuoteTrigger.CastSumm, quotes);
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
