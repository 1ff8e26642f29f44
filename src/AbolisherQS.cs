/*
 * Holds the class's spoken lines, grouped by trigger, and voices them on game events. The
 * constructor fills the lists. Apply subscribes to spell casts and speaks a Choose line at once,
 * and Disable removes that cast handler, so the two calls must be paired.
 */
using System;
using UnityEngine;

public class AbolisherQS : QuotesSystem {
	public AbolisherQS () {
		HeroQuotes list = new HeroQuotes ();
		list.Add("Beware, spellslingers.");
		list.Add("The age of magic comes to an end.");
		Add(QuoteTrigger.Choose, list);

		list = new HeroQuotes();
		list.Add("Nothing shall deter me.");
		list.Add("No magic too strong, no spell too intricate.");
		list.Add("The hunt continues.");
		Add(QuoteTrigger.LevelUp, list);

		list = new HeroQuotes();
		list.Add("Silence!");
		list.Add("Enough!");
		list.Add("Amai!");
		list.Add("Try that again.");
		Add(QuoteTrigger.CastEvo, list);

		list = new HeroQuotes();
		list.Add("Your designs shall be your undoing.");
		list.Add("Your power shall be mine!");
		list.Add("How does that taste?");
		Add(QuoteTrigger.CastInca, list);

		list = new HeroQuotes();
		list.Add("You know your purpose, fiend.");
		list.Add("This vile bond shall serve a greater good.");
		list.Add("Deceive them. Destroy them.");
		Add(QuoteTrigger.CastSumm, list);
	}

	public override void Apply() {
		GameManager.Instance.Scrolls.OnCast += onCast;
		ShowRandom(QuoteTrigger.Choose);
	}

	public override void Disable() {
		GameManager.Instance.Scrolls.OnCast -= onCast;
	}

	public override void onCast (Spell sp) {
		// Only the named signature spells speak, and each must also belong to the matching type
		// group. The value passed is 0.025 for the evocations, 0.25 for the Doppelganger summon
		// and 0.1 for the incantations, and any other cast says nothing.
		if (sp.Type == SpellTypeGroup.Evocation && (sp.NameKey == Spells.Debilitate || sp.NameKey == Spells.CounterSpell)) {
			GetRandom(QuoteTrigger.CastEvo, 0.025f);
		
		} else if (sp.Type == SpellTypeGroup.Summoning && sp.NameKey == Spells.MaterialiseDoppelganger) {
			GetRandom(QuoteTrigger.CastSumm, 0.25f);
		
		} else if (sp.Type == SpellTypeGroup.Incantation && (sp.NameKey == Spells.NullZone || sp.NameKey == Spells.FireWithFire || sp.NameKey == Spells.SyphonPower || sp.NameKey == Spells.Silence)) {
			GetRandom(QuoteTrigger.CastInca, 0.1f);
		}
	}

	public override void onLevelUp () {
		GetRandom(QuoteTrigger.LevelUp, 1f);
	}

	public override void onVoid () {
		GetRandom(QuoteTrigger.Void, 0.2f);
	}
}
