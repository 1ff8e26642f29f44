/// <summary>
/// Holds the Demonologist's spoken lines, grouped by trigger: choosing the class, levelling up, and
/// casting evocations, incantations and summons. Apply subscribes onCast to the scroll manager's
/// cast event and shows a Choose line; Disable removes that subscription. onCast checks for
/// FireBall before looking at the spell type, so that spell always gets the CastEvo lines, passing
/// 0.15 to GetRandom. Summons pass 0.25, and incantations pass 0.35 only when more than two scrolls
/// hold a spell and are active. Level-ups pass 1, and void events pass 0.25.
/// </summary>
public class DemonologistQS : QuotesSystem
{
    public DemonologistQS()
    {
        HeroQuotes quotes;
        quotes = new HeroQuotes();
        quotes.Add("This world shall burn!");
        quotes.Add("I pledge my soul to the lords of Hell!");
        Add(QuoteTrigger.Choose, quotes);
        quotes = new HeroQuotes();
        quotes.Add("I feel the fires of Hell burn stronger!");
        quotes.Add("Yes... YES!");
        quotes.Add("Tremble, mortal wretches!");
        Add(QuoteTrigger.LevelUp, quotes);

        quotes = new HeroQuotes();
        quotes.Add("BURN!");
        quotes.Add("BURN TO ASHES!");
        quotes.Add("SUFFER!");
        quotes.Add("DIE, FOOL!");
        Add(QuoteTrigger.CastEvo, quotes);

        quotes = new HeroQuotes();
        quotes.Add("Fire! MORE. FIRE!");
        quotes.Add("FUEL FOR THE FLAME!");
        quotes.Add("YES! POWER!");
        quotes.Add("RRHAAAAGHAHAHAH!");
        Add(QuoteTrigger.CastInca, quotes);

        quotes = new HeroQuotes();
        quotes.Add("COME FORTH, DAEMON! SLAUGHTER THEM ALL!");
        quotes.Add("Maim kill burn! MAIM KILL BURN!");
        quotes.Add("KILL! KIIILLL!!");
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
        if (sp.NameKey == Spells.FireBall)
        {
            GetRandom(QuoteTrigger.CastEvo, 0.15f);
            return;
        }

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
            if (count > 2)
                GetRandom(QuoteTrigger.CastInca, 0.35f);
        }
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.25f);
    }
}
