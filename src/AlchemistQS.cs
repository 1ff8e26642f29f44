/*
 * Supplies the Alchemist's quote sets and plays them on selection, spell casts and elixir
 * activation. Apply and Disable hook and unhook the scroll cast event and the Alchemist's OnApply.
 */
using UnityEngine;

public class AlchemistQS : QuotesSystem
{
	private AlchemistOrb orb;
	
	public AlchemistQS()
	{
		HeroQuotes quotes = new HeroQuotes();
		quotes.Add("Experiments await!");
		quotes.Add("It's time to start mixing.");
		Add(QuoteTrigger.Choose, quotes);

		quotes = new HeroQuotes();
		quotes.Add("New, better formulas!");
		quotes.Add("Eureka!");
		quotes.Add("Splendid!");
		Add(QuoteTrigger.LevelUp, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("A bit of this...");
		quotes.Add("A piece of that one...");
		quotes.Add("Oh, this will be perfect.");
		quotes.Add("This should do quite well.");
		quotes.Add("A few drops won't hurt...");
		Add(QuoteTrigger.Cast, quotes);
		
		quotes = new HeroQuotes();
        quotes.Add("Time to degustate!");
        quotes.Add("What a strange flavour!");
        quotes.Add("Perfect!");
        quotes.Add("Ooh, still hot!");
        Add(QuoteTrigger.Special, quotes);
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
	    // The orb component is fetched lazily on the first cast and cached. Cast quotes play only
	    // while no recipe is recorded on the orb, passing 0.1 rather than the 1 used for level-up
	    // and special quotes.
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
