using UnityEngine;

public class ArcanistQS : QuotesSystem
{
	public ArcanistQS()
	{
		HeroQuotes qrs = new HeroQuotes();
		qrs.Add("I serve Mankind.");
		qrs.Add("Humanity stands.");
		Add(QuoteTrigger.Choose, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("Mana flows through me.");
		qrs.Add("My Arcana grows powerful.");
		qrs.Add("Beware, abominations.");
		Add(QuoteTrigger.LevelUp, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("Back, fiend!");
		qrs.Add("Take that!");
		qrs.Add("You shall fall!");
		Add(QuoteTrigger.CastEvo, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("I wield Arcana beyond your imagination, beasts!");
        qrs.Add("No monster shall break my resolve!");
        qrs.Add("I shall incinerate you into ashes!");
        qrs.Add("Humanity. Stands. TALL!");
		Add(QuoteTrigger.CastInca, qrs);
		
		qrs = new HeroQuotes();
        qrs.Add("Come forth!");
        qrs.Add("Strike them down!");
		Add(QuoteTrigger.CastSumm, qrs);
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
	
	public override void onCast (Spell sp)
	{
		if (sp.Type == SpellTypeGroup.Evocation)
		{
			GetRandom(QuoteTrigger.CastEvo, 0.025f);
			return;
		}
		if (sp.Type == SpellTypeGroup.Summoning)
		{
			GetRandom(QuoteTrigger.CastSumm, 0.25f);
			return;
		}
		if (sp.Type == SpellTypeGroup.Incantation)
		{
		    int cnt = 0;
		    foreach (var scroll in GameManager.Instance.Scrolls.Scrolls)
		    {
		        if (scroll.spell != null)
		        {
		            if (scroll.active)
		                cnt++;
		            if (scroll.spell.NameKey == Spells.KarnaphensSpellshroud && scroll.active == false)
		            {
		                cnt = 0;
                        break;
                    }
		        }
		    }

		    if (cnt > 2)
			    GetRandom(QuoteTrigger.CastInca, 0.5f);
		}
	}
	
	public override void onLevelUp()
	{
		GetRandom(QuoteTrigger.LevelUp, 1f);
	}
	
	public override void onVoid()
	{
		GetRandom(QuoteTrigger.Void, 0.2f);
	}
}
