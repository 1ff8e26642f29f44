/*
 * Defines the quote lines a hero speaks when chosen, on level-up and after casts, and reacts to
 * casts through the scroll manager's OnCast event. Apply subscribes and shows a Choose quote, and
 * Disable unsubscribes, so the two calls must stay paired or a handler is left attached. Summoning
 * casts always try a CastSumm quote, while incantations try one only when enough scrolls are busy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using System;

public class TemporalistQS : QuotesSystem
{
    public TemporalistQS() : base()
    {
        HeroQuotes quotes = new HeroQuotes();
        quotes.Add("Knowledge is power... Our watch never ends.");
        quotes.Add("Time works against us.");
        Add(QuoteTrigger.Choose, quotes);

        quotes = new HeroQuotes();
        quotes.Add("One cannot know everything... But none see more than us.");
        quotes.Add("I've seen this revelation a myriad times.");
        quotes.Add("My consciousness is one step closer to perfection.");
        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("The potence of countless possibilities aligned.");
        quotes.Add("Flows of time shall be bent to our will.");
        Add(QuoteTrigger.CastInca, quotes);

        quotes = new HeroQuotes();
        quotes.Add("This is your moment!");
        quotes.Add("You shall prevail.");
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
        if (sp.Type == SpellTypeGroup.Summoning)
        {
            GetRandom(QuoteTrigger.CastSumm, 0.25f);
        }
        else if (sp.Type == SpellTypeGroup.Incantation)
        {
            // Counts the scrolls that hold a spell and are active. Four or more such scrolls, for
            // example count = 4, lead to a CastInca attempt, and three or fewer say nothing.
            int count = 0;
            foreach (Scroll scroll in GameManager.Instance.Scrolls.Scrolls)
            {
                if (scroll.spell != null && scroll.active)
                {
                    count++;
                }
            }

            if (count > 3)
            {
                GetRandom(QuoteTrigger.CastInca, 0.40f);
            }
        }
    }
    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp);
    }
    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.25f);
    }
}
