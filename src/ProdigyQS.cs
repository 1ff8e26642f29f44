/// <summary>
/// Holds the Prodigy's quote lists keyed by trigger and reacts to casts, level-ups and void events.
/// Apply subscribes onCast and shows a Choose quote, and Disable unsubscribes it. Each handler
/// calls GetRandom with its trigger and its own float argument.
/// </summary>
public class ProdigyQS : QuotesSystem
{

    public ProdigyQS() : base()
    {

        HeroQuotes choose = new HeroQuotes();
        choose.Add("Knowledge is power... Guard it well.");
        choose.Add("I shall forge... Universes.");
        Add(QuoteTrigger.Choose, choose);

        HeroQuotes levelUp = new HeroQuotes();
        levelUp.Add("One cannot know everything... But I will make certain to try.");
        levelUp.Add("Secrets of creation itself!");
        levelUp.Add("My consciousness expands.");
        Add(QuoteTrigger.LevelUp, levelUp);

        HeroQuotes incantation = new HeroQuotes();

        incantation.Add("Witness the might of a true Master!");
        incantation.Add("More... MORE POWER!");
        Add(QuoteTrigger.CastInca, incantation);

        HeroQuotes summon = new HeroQuotes();

        summon.Add("Come forth and aid me!");
        summon.Add("Bring destruction upon my foes!");


        Add(QuoteTrigger.CastSumm, summon);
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

    public override void onCast(Spell sp)
    {
        if (sp.Type == SpellTypeGroup.Summoning)
        {
            // Summoning casts pass 0.25.
            GetRandom(QuoteTrigger.CastSumm, 0.25f);
        }
        else
        if (sp.Type == SpellTypeGroup.Incantation)
        {
            // Counts scrolls that hold a spell and are active. Incantation lines are requested
            // only when more than three are running, so four qualify and three do not.
            int count = 0;
            foreach (Scroll scroll in GameManager.Instance.Scrolls.Scrolls)
            {
                if (scroll.spell != null && scroll.active)
                    count++;
            }
            if (count > 3)
                GetRandom(QuoteTrigger.CastInca, 0.4f);
        }
    }

    public override void onLevelUp()
    {
        // Level-ups pass 1.
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.25f);
    }
}
