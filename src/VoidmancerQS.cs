/// <summary>
/// Builds the voidmancer hero's quote table and ties it to game events. The constructor fills one
/// line pool per trigger: Choose, LevelUp, CastInca and Void. Apply attaches onCast and onVoid to
/// the scroll-cast and bonus-collect events and at once shows a guaranteed Choose line, and Disable
/// detaches the same handlers, so each Apply needs a matching Disable or the handlers fire twice.
/// An incantation has a 25% chance of a line, but only when more than two scrolls hold an active
/// spell: three qualify, two don't. Level-up always tries and a bonus collect has a 15% chance, all
/// subject to the shared cooldown.
/// </summary>
public class VoidmancerQS : QuotesSystem {
    public VoidmancerQS() {
        HeroQuotes quote = new HeroQuotes();
        quote.Add("I come from the Beyond.");
        quote.Add("I am one with the Void.");
        Add(QuoteTrigger.Choose, quote);

        quote = new HeroQuotes();
        quote.Add("My shackles grow weaker...");
        quote.Add("I shall bend reality to my will.");
        quote.Add("Void shall devour all.");
        quote.Add("Laws of the world can be broken.");
        Add(QuoteTrigger.LevelUp, quote);

        quote = new HeroQuotes();
        quote.Add("Eldritch might fills reality.");
        quote.Add("Only Void shall remain.");
        Add(QuoteTrigger.CastInca, quote);

        quote = new HeroQuotes();
        quote.Add("Mere fuel.");
        quote.Add("Bolster my power.");
        Add(QuoteTrigger.Void, quote);
    }

    //SUBSCRIBE
    public override void Apply() {
        GameManager.Instance.Scrolls.OnCast += onCast;
        GameManager.Instance.BonusSpawner.OnCollect += onVoid;
        ShowRandom(QuoteTrigger.Choose);
    }

    //UNSUBSCRIBE
    public override void Disable() {
        GameManager.Instance.Scrolls.OnCast -= onCast;
        GameManager.Instance.BonusSpawner.OnCollect -= onVoid;
    }

    //METHODS

    public override void onCast(Spell sp) {
        if (sp.Type == SpellTypeGroup.Incantation) {
            int count = 0;
            foreach (var scroll in GameManager.Instance.Scrolls.Scrolls) {
                if (scroll.spell != null && scroll.active) {
                    count++;
                }
            }
            if (count > 2) {
                GetRandom(QuoteTrigger.CastInca, 0.25f);
            }
        }
    }

    public override void onLevelUp() {
        GetRandom(QuoteTrigger.LevelUp, 1f);
    }

    public override void onVoid() {
        GetRandom(QuoteTrigger.Void, 0.15f);
    }
}
