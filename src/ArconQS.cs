/// <summary>
/// Holds the Archon's spoken lines, grouped by trigger: choosing the class, levelling up, and
/// casting evocations, incantations and summons. Apply subscribes onCast to the scroll manager's
/// cast event and shows a Choose line; Disable removes that subscription. Evocations pass 0.025 to
/// GetRandom, and only the MaterialiseDoppelganger summon passes 0.25. An incantation counts the
/// active scrolls that hold a spell and passes 0.5 when there are more than two; if a scroll holds
/// KarnaphensSpellshroud but is inactive, the count drops to 0 and no line is chosen. Level-ups
/// pass 1, and void events pass 0.2.
/// </summary>
public class ArconQS : QuotesSystem
{
    public ArconQS()
    {
        HeroQuotes quotes;
        quotes = new HeroQuotes();
        quotes.Add("The merging is complete.");
        quotes.Add("We are ready.");
        Add(QuoteTrigger.Choose, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Nothing shall stop us.");
        quotes.Add("All magic bows to me.");
        quotes.Add("Resistance is futile.");
        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Silence.");
        quotes.Add("Enough.");
        quotes.Add("Disperse.");
        Add(QuoteTrigger.CastEvo, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Your designs mean nothing to me.");
        quotes.Add("Your power shall not be enough.");
        quotes.Add("Distort the reality.");
        Add(QuoteTrigger.CastInca, quotes);

        quotes = new HeroQuotes();
        quotes.Add("You know your purpose, fiend.");
        quotes.Add("This vile bond shall serve a greater good.");
        quotes.Add("Deceive them. Destroy them.");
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
        if (sp.Type == SpellTypeGroup.Evocation)
        {
            GetRandom(QuoteTrigger.CastEvo, 0.025f);
            return;
        }

        if (sp.Type == SpellTypeGroup.Summoning && sp.NameKey == Spells.MaterialiseDoppelganger)
        {
            GetRandom(QuoteTrigger.CastSumm, 0.25f);
            return;
        }

        if(sp.Type == SpellTypeGroup.Incantation)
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
                    if (scroll.spell.NameKey == Spells.KarnaphensSpellshroud)
                    {
                        if (!scroll.active)
                        {
                            count = 0;
                            break;
                        }
                    }
                }
            }
            if (count > 2)
                GetRandom(QuoteTrigger.CastInca, 0.5f);
        }
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.2f);
    }
}
