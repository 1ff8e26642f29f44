/// <summary>
/// Holds the Oni's quote lists keyed by trigger and responds to scroll casts and level-ups. Apply
/// subscribes onCast and shows a Choose quote, and Disable unsubscribes it. Each handler calls
/// GetRandom with the list for its event and its own float argument.
/// </summary>
public class OniQS : QuotesSystem
{

    public OniQS() : base()
    {

        HeroQuotes choose = new HeroQuotes();
        choose.Add("FEAR ME, WHOEVER YOU ARE!");
        choose.Add("TIME TO SPILL BLOOD, OCEANS OF BLOOD!");

        Add(QuoteTrigger.Choose, choose);

        HeroQuotes levelUp = new HeroQuotes();
        levelUp.Add("Hahaha, more, MORE!");
        levelUp.Add("My hunger grows!");
        levelUp.Add("POWER!");
        Add(QuoteTrigger.LevelUp, levelUp);

        HeroQuotes evocation = new HeroQuotes();

        evocation.Add("DIE!");
        evocation.Add("OUT OF THE WAY, MEAT!");
        evocation.Add("SUFFER!");
        evocation.Add("YOUR CRIES ARE MUSIC TO MY EARS!");
        evocation.Add("DIE, FOOL!");
        evocation.Add("BLOOD!");
        Add(QuoteTrigger.CastEvo, evocation);

        HeroQuotes incantation = new HeroQuotes();

        incantation.Add("Time to remember my skills.");
        incantation.Add("You'll be surprised how quick can I be.");
        incantation.Add("You stand no chance.");
        Add(QuoteTrigger.CastInca, incantation);

        HeroQuotes summon = new HeroQuotes();

        summon.Add("Forth, you wretch! Kill!");
        summon.Add("Bring me their skulls!");
        summon.Add("Kill, if you want to live another day!");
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
        // Each spell type maps to its own list: evocation and incantation pass 0.05 and summoning
        // passes 0.2. Other types request nothing.
        if (sp.Type == SpellTypeGroup.Evocation)
        {
            GetRandom(QuoteTrigger.CastEvo, 0.05f);

        }
        
        else if (sp.Type == SpellTypeGroup.Summoning)
        {
            GetRandom(QuoteTrigger.CastSumm, 0.2f);
        }
        else if (sp.Type == SpellTypeGroup.Incantation)
        {
            GetRandom(QuoteTrigger.CastInca, 0.05f);
        }
    }

    public override void onLevelUp()
    {
        // Level-ups pass 1, the largest argument used in this class.
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    
}
