/// <summary>
/// Holds the Chronomancer's spoken lines, grouped by trigger: choosing the class, levelling up,
/// incantations and summons. Apply subscribes onCast to the scroll manager's cast event and shows a
/// Choose line; Disable removes that subscription. Any summoning spell passes 0.25 to GetRandom.
/// Incantations pass 0.4, but only when more than three scrolls hold a spell and are active.
/// Level-ups pass 1, and void events pass 0.1.
/// </summary>
public class ChronomancerQS : QuotesSystem
{
    public ChronomancerQS()
    {
        HeroQuotes quotes;
        quotes = new HeroQuotes();
        quotes.Add("Knowledge is power... I've kept my watch.");
        quotes.Add("Time holds the keys to Creation.");
        Add(QuoteTrigger.Choose, quotes);
        quotes = new HeroQuotes();
        quotes.Add("One cannot know everything... But I have the means to try.");
        quotes.Add("I've seen this revelation.");
        quotes.Add("My consciousness catches up to my plans.");
        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("The potence of countless possibilities aligned.");
        quotes.Add("Time, grant me POWER!");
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
            return;
        }

        if (sp.Type == SpellTypeGroup.Incantation)
        {
            int count = 0;
            foreach (Scroll scroll in GameManager.Instance.Scrolls.Scrolls)
            {
                if (scroll.spell != null)
                {
                    if (scroll.active)
                    {
                        count++;
                    }
                }
            }
            if (count > 3)
                GetRandom(QuoteTrigger.CastInca, 0.4f);
        }
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.1f);
    }
}
