using UnityEngine;

public class AlchemistQS : QuotesSystem
{
	private AlchemistOrb orb;
	
	public AlchemistQS()
	{
		HeroQuotes qrs = new HeroQuotes();
		qrs.Add("Experiments await!");
		qrs.Add("It's time to start mixing.");
		Add(QuoteTrigger.Choose, qrs);

		qrs = new HeroQuotes();
		qrs.Add("New, better formulas!");
		qrs.Add("Eureka!");
		qrs.Add("Splendid!");
		Add(QuoteTrigger.LevelUp, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("A bit of this...");
		qrs.Add("A piece of that one...");
		qrs.Add("Oh, this will be perfect.");
		qrs.Add("This should do quite well.");
		qrs.Add("A few drops won't hurt...");
		Add(QuoteTrigger.Cast, qrs);
		
		qrs = new HeroQuotes();
        qrs.Add("Time to degustate!");
        qrs.Add("What a strange flavour!");
        qrs.Add("Perfect!");
        qrs.Add("Ooh, still hot!");
        Add(QuoteTrigger.Special, qrs);
	}

	public override void Apply()
	{
		GameManager.Instance.Scrolls.OnCast += onCast;
        (GameManager.Instance.CurrentHero.Hero as Alchemist).OnApply += onSpecial;
        ShowRandom(QuoteTrigger.Choose);
    }

	public override void Disable()
	{
		GameManager.Instance.Scrolls.OnCast -= onCast;
        (GameManager.Instance.CurrentHero.Hero as Alchemist).OnApply -= onSpecial;
    }
	
	public override void onCast (Spell sp)
	{
	    if (orb == null)
	    {
	        orb = GameManager.Instance.Orb.Custom.transform.GetComponent<AlchemistOrb>();
	    }
		if(orb.recept == Alchemist.Effect.None)
		    GetRandom(QuoteTrigger.Cast, 0.1f);
	}
	
	public override void onLevelUp()
	{
		GetRandom(QuoteTrigger.LevelUp, 1f);
	}
	
	public override void onSpecial()
	{
		GetRandom(QuoteTrigger.Special, 1f);
	}
}
