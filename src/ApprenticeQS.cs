using UnityEngine;

public class ApprenticeQS : QuotesSystem
{
	public ApprenticeQS()
	{
		HeroQuotes qrs = new HeroQuotes();
		qrs.Add("Let the journey begin.");
		qrs.Add("The Path starts today.");
		Add(QuoteTrigger.Choose, qrs);

		qrs = new HeroQuotes();
		qrs.Add("Following the Path.");
		qrs.Add("I grow in power.");
		qrs.Add("My knowledge expands.");
		Add(QuoteTrigger.LevelUp, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("This shall aid me.");
		qrs.Add("Magical augmentation.");
		Add(QuoteTrigger.CastInca, qrs);
		
		qrs = new HeroQuotes();
		qrs.Add("Aid me, mighty being.");
		qrs.Add("I summon thee!");
		Add(QuoteTrigger.CastSumm, qrs);
		
		qrs = new HeroQuotes();
        qrs.Add("A mysterious entity...");
		qrs.Add("I should use this wisely.");
		qrs.Add("A void being. Interesting...");
		Add(QuoteTrigger.Void, qrs);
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
