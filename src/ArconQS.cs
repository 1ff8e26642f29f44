public class ArconQS : QuotesSystem
{
    public ArconQS()
    {
        HeroQuotes temp;
        temp = new HeroQuotes();
        temp.Add("The merging is complete.");
        temp.Add("We are ready.");
        Add(QuoteTrigger.Choose, temp);

        temp = new HeroQuotes();
        temp.Add("Nothing shall stop us.");
        temp.Add("All magic bows to me.");
        temp.Add("Resistance is futile.");
        Add(QuoteTrigger.LevelUp, temp);

        temp = new HeroQuotes();
        temp.Add("Silence.");
        temp.Add("Enough.");
        temp.Add("Disperse.");
        Add(QuoteTrigger.CastEvo, temp);

        temp = new HeroQuotes();
        temp.Add("Your designs mean nothing to me.");
        temp.Add("Your power shall not be enough.");
        temp.Add("Distort the reality.");
        Add(QuoteTrigger.CastInca, temp);

        temp = new HeroQuotes();
        temp.Add("You know your purpose, fiend.");
        temp.Add("This vile bond shall serve a greater good.");
        temp.Add("Deceive them. Destroy them.");
        Add(QuoteTrigger.CastSumm, temp);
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
