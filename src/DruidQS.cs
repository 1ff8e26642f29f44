/*
 * Holds the Druid's spoken quotes. The constructor fills pools for the Choose, LevelUp, CastInca
 * and CastSumm triggers. Apply subscribes onCast to spell casts and shows a Choose quote, and
 * Disable removes that subscription.
 */
using UnityEngine;


public class DruidQS : QuotesSystem {

	public DruidQS () : base() {

	  HeroQuotes heroQuotes = new HeroQuotes();
      heroQuotes.Add("I follow the Nature's course.");
      heroQuotes.Add("The Wild calls.");

      base.Add(QuoteTrigger.Choose, heroQuotes);

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Nature grants me strength.");
      heroQuotes.Add("Unity and serenity.");
      heroQuotes.Add("Naturally.");

      base.Add(QuoteTrigger.LevelUp, heroQuotes);

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Blessed by the forests.");
      heroQuotes.Add("A boon from Life itself.");
      heroQuotes.Add("The power to protect.");

      base.Add(QuoteTrigger.CastInca, heroQuotes);      

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Come forth, creature of the Wild!");
      heroQuotes.Add("Aid me, mighty being!");
      heroQuotes.Add("Protect the trees!");
      heroQuotes.Add("Root out the invaders!");

      base.Add(QuoteTrigger.CastSumm, heroQuotes);      

	}

  public override void Apply(){


    GameManager.Instance.Scrolls.OnCast += onCast;

    ShowRandom(QuoteTrigger.Choose);
  }

  public override void Disable() {

    GameManager.Instance.Scrolls.OnCast -= onCast;
  }
  public override void onCast(Spell sp) {

      // Only these two summoning spells draw from the CastSumm pool, passing 0.35f. The two spells
      // below draw from the CastInca pool with 0.25f, and every other spell adds no quote.
      if ( sp.NameKey == Spells.SummonGuardianOfTheCanopies || sp.NameKey == Spells.SummonWoodlandCreatures ){
              GetRandom(QuoteTrigger.CastSumm, 0.35f);
      } else if ( sp.NameKey == Spells.RulesOfNature || sp.NameKey == Spells.ForceOfNature ){
              GetRandom(QuoteTrigger.CastInca, 0.25f);
      }

  }

  public override void onLevelUp() {
    // Level-ups pass 1f, the highest value used in this class.
    GetRandom(QuoteTrigger.LevelUp, 1f);
  }

  public override void onVoid() {
    GetRandom(QuoteTrigger.Void, 0.25f);
  }

}
