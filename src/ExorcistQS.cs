/*
 * Holds the Exorcist's quotes. The constructor fills pools for Choose, LevelUp, Special, CastInca
 * and CastSumm. Apply subscribes onCast to spell casts and shows a Choose quote, and Disable
 * removes that subscription.
 */
using UnityEngine;

public class ExorcistQS : QuotesSystem {

	public ExorcistQS () : base() {

	  HeroQuotes heroQuotes = new HeroQuotes();

      heroQuotes.Add("The Crusade is eternal.");
      heroQuotes.Add("The wicked shall fall.");

      base.Add(QuoteTrigger.Choose, heroQuotes);

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Evil, beware!");
      heroQuotes.Add("The Crusade marches on!");
      heroQuotes.Add("My blade shall cleanse the land!");

      base.Add(QuoteTrigger.LevelUp, heroQuotes);

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Die, fiend!");
      heroQuotes.Add("Come feel the bite of my sword!");
      heroQuotes.Add("You will die this day!");
      heroQuotes.Add("You will fall!");

      // The Special pool serves Hallowed Click spends through onSpecial.
      base.Add(QuoteTrigger.Special, heroQuotes);      

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("My faith makes me strong.");
      heroQuotes.Add("None shall stop us.");      

      base.Add(QuoteTrigger.CastInca, heroQuotes);      

      heroQuotes = new HeroQuotes();
      heroQuotes.Add("Strike them down!");
      heroQuotes.Add("With me, brothers!");
      heroQuotes.Add("Charge!");      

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

      // Summoning casts quote only for TemplarBrothers and DivineAlly, while incantations quote
      // only when enough scrolls are active.
      if (sp.Type == SpellTypeGroup.Summoning) {
              if (sp.NameKey == Spells.TemplarBrothers || sp.NameKey == Spells.DivineAlly){
                  GetRandom(QuoteTrigger.CastSumm, 0.25f);
                } 
      } else if ( sp.Type == SpellTypeGroup.Incantation ){
              // Counts scrolls that hold a spell and are active; more than 2, so at least 3, must
              // be running before a CastInca quote is considered.
              int count = 0;

              foreach( Scroll item in GameManager.Instance.Scrolls.Scrolls){
                    if (item.spell != null) {
                      if (item.active) {
                        count += 1;
                      }
                    }
              }

              if (count > 2) GetRandom(QuoteTrigger.CastInca, 0.35f);
      }

  }

  public override void onLevelUp() {
    GetRandom(QuoteTrigger.LevelUp, 1f);
  }

  public override void onSpecial() {
      // Exorcist.SpendMega calls this on every spend, and it passes the smallest value in this
      // class, 0.05f.
      GetRandom(QuoteTrigger.Special, 0.05f);
  }

}
