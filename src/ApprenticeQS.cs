/*
 * Supplies the Apprentice's quote sets. Apply hooks spell casts and void bonus collection and
 * shows a selection quote, and Disable unhooks both events.
 */
using UnityEngine;

public class ApprenticeQS : QuotesSystem
{
	public ApprenticeQS()
	{
		HeroQuotes quotes = new HeroQuotes();
		quotes.Add("Let the journey begin.");
		quotes.Add("The Path starts today.");
		Add(QuoteTrigger.Choose, quotes);

		quotes = new HeroQuotes();
		quotes.Add("Following the Path.");
		quotes.Add("I grow in power.");
		quotes.Add("My knowledge expands.");
		Add(QuoteTrigger.LevelUp, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("This shall aid me.");
		quotes.Add("Magical augmentation.");
		Add(QuoteTrigger.CastInca, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("Aid me, mighty being.");
		quotes.Add("I summon thee!");
		Add(QuoteTrigger.CastSumm, quotes);
		
		quotes = new HeroQuotes();
        quotes.Add("A mysterious entity...");
		quotes.Add("I should use this wisely.");
		quotes.Add("A void being. Interesting...");
		Add(QuoteTrigger.Void, quotes);
	}

	public override void Apply()
	{
        GameManager.Instance.Scrolls.OnCast += onCast;
        GameManager.Instance.BonusSpawner.OnCollect += onVoid;
        ShowRandom(QuoteTrigger.Choose);
    }

	public override void Disable()
	{
        GameManager.Instance.Scrolls.OnCast -= onCast;
        GameManager.Instance.BonusSpawner.OnCollect -= onVoid;
    }
	
	public override void onCast (Spell sp)
	{
		// Only incantations and summonings have quote sets, so casts of any other spell type play
		// nothing.
		if (sp.Type == SpellTypeGroup.Incantation)
		{
			GetRandom(QuoteTrigger.CastInca, 1f);
			return;
		}
		if (sp.Type == SpellTypeGroup.Summoning)
		{
			GetRandom(QuoteTrigger.CastSumm, 1f);
			return;
		}
	}

	public override void onLevelUp()
	{
		GetRandom(QuoteTrigger.LevelUp, 1f);
	}
	
	public override void onVoid()
	{
		GetRandom(QuoteTrigger.Void, 0.25f);
	}
}
