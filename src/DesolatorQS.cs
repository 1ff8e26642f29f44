/*
 * Holds the Desolator's spoken lines, grouped by trigger, and picks one when game events arrive.
 * The constructor builds one quote list per trigger. Apply subscribes onCast to the scroll cast
 * event and shows a Choose line, and Disable removes that subscription. Apply and Disable must be
 * called in pairs, or each cast would be handled once per extra subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesolatorQS : QuotesSystem
{
    public DesolatorQS() : base()
    {
        HeroQuotes quotes = new HeroQuotes();

        quotes.Add("Shadows burn brighter.");
        quotes.Add("Must.. Obliterate!");

        Add(QuoteTrigger.Choose, quotes);

        quotes = new HeroQuotes();
        quotes.Add("This world is doomed.");
        quotes.Add("Shadows pump stronger through my veins.");

        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("A storm of eldritch fires.");
        quotes.Add("Burn and vanish into nothing!");
        quotes.Add("Destroy! Destroy!");

        Add(QuoteTrigger.CastEvo, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Come forth, creature of the dark.");
        quotes.Add("Go now, and spread desolation across the realm.");

        Add(QuoteTrigger.CastSumm, quotes);

        quotes = new HeroQuotes();
        quotes.Add("TENDRILS OF BLACK SHALL ENGULF THE WORLD!");
        quotes.Add("ALL SHALL BURN AND CEASE INTO NEVERENDING DARK!");
        quotes.Add("A TIDE OF FLAME SHALL WASH OVER THE UNIVERSE!");

        Add(QuoteTrigger.Special, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Where's your light now!?");
        quotes.Add("Nowhere to hide from the shadow.");
        quotes.Add("Your hope shall dwindle.");

        Add(QuoteTrigger.CastInca, quotes);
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

    /// <summary>
    /// Branch order decides which line a spell gets. Any summoning spell stops at the first branch,
    /// so summons other than OnyxHound say nothing. BurningVoid, Eclipse and DayIntoNight are
    /// matched by name before the generic evocation check, so they take the Special or CastInca
    /// trigger instead of CastEvo.
    /// </summary>
    public override void onCast(Spell sp)
    {
        if (sp.Type == SpellTypeGroup.Summoning)
        {
            if (sp.NameKey == Spells.OnyxHound)
            {
                GetRandom(QuoteTrigger.CastSumm);
            }
        }
        else
        if (sp.NameKey == Spells.BurningVoid)
        {
            GetRandom(QuoteTrigger.Special, 0.35f);
        }
        else if (sp.NameKey == Spells.Eclipse || sp.NameKey == Spells.DayIntoNight)
        {
            GetRandom(QuoteTrigger.CastInca, 0.25f);
        }
        else if (sp.Type == SpellTypeGroup.Evocation)
        {
            GetRandom(QuoteTrigger.CastEvo, 0.2f);
        }
    }

    /// <summary>
    /// Uses the one-argument form of GetRandom, unlike the cast branches, which pass an extra
    /// value.
    /// </summary>
    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void);
    }


}
