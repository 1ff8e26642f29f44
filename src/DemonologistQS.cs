public class DemonologistQS : QuotesSystem
{
    public DemonologistQS()
    {
        HeroQuotes temp;
        temp = new HeroQuotes();
        temp.Add("This world shall burn!");
        temp.Add("I pledge my soul to the lords of Hell!");
        Add(QuoteTrigger.Choose, temp);
        temp = new HeroQuotes();
        temp.Add("I feel the fires of Hell burn stronger!");
        temp.Add("Yes... YES!");
        temp.Add("Tremble, mortal wretches!");
        Add(QuoteTrigger.LevelUp, temp);

        temp = new HeroQuotes();
        temp.Add("BURN!");
        temp.Add("BURN TO ASHES!");
        temp.Add("SUFFER!");
        temp.Add("DIE, FOOL!");
        Add(QuoteTrigger.CastEvo, temp);

        temp = new HeroQuotes();
        temp.Add("Fire! MORE. FIRE!");
        temp.Add("FUEL FOR THE FLAME!");
        temp.Add("YES! POWER!");
        temp.Add("RRHAAAAGHAHAHAH!");
        Add(QuoteTrigger.CastInca, temp);

        temp = new HeroQuotes();
        temp.Add("COME FORTH, DAEMON! SLAUGHTER THEM ALL!");
        temp.Add("Maim kill burn! MAIM KILL BURN!");
        temp.Add("KILL! KIIILLL!!");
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
