/*
 * Supplies the Arcanist's quote sets and picks one by spell type on each cast. Evocations use
 * 0.025, summonings 0.25 and incantations 0.5, and incantation quotes also depend on the state of
 * the scrolls.
 */
using UnityEngine;

public class ArcanistQS : QuotesSystem
{
	public ArcanistQS()
	{
		HeroQuotes quotes = new HeroQuotes();
		quotes.Add("I serve Mankind.");
		quotes.Add("Humanity stands.");
		Add(QuoteTrigger.Choose, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("Mana flows through me.");
		quotes.Add("My Arcana grows powerful.");
		quotes.Add("Beware, abominations.");
		Add(QuoteTrigger.LevelUp, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("Back, fiend!");
		quotes.Add("Take that!");
		quotes.Add("You shall fall!");
		Add(QuoteTrigger.CastEvo, quotes);
		
		quotes = new HeroQuotes();
		quotes.Add("I wield Arcana beyond your imagination, beasts!");
        quotes.Add("No monster shall break my resolve!");
        quotes.Add("I shall incinerate you into ashes!");
        quotes.Add("Humanity. Stands. TALL!");
		Add(QuoteTrigger.CastInca, quotes);
		
		quotes = new HeroQuotes();
        quotes.Add("Come forth!");
        quotes.Add("Strike them down!");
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
	
	public override void onCast (Spell sp)
	{
		if (sp.Type == SpellTypeGroup.Evocation)
		{
			// Each branch returns, so a spell plays at most one quote set.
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
		    // Counts active scrolls but resets to zero and stops once it meets a Spellshroud
		    // scroll that is not active. Example: three active scrolls with no inactive
		    // Spellshroud give 3 and allow the quote. An inactive Spellshroud gives 0, so no quote
		    // plays.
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
