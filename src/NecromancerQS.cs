/// <summary>
/// Holds the Necromancer's quote lists keyed by trigger and reacts to game events with them. Apply
/// subscribes onCast to scroll casts and shows a Choose quote, and Disable removes that
/// subscription. Each handler calls GetRandom with its trigger and its own float argument.
/// </summary>
public class NecromancerQS : QuotesSystem
{

    public NecromancerQS() : base()
    {

        HeroQuotes choose = new HeroQuotes();
        choose.Add("The dead... Rise again.");
        choose.Add("Death... shall feast.");
        choose.Add("The Harvest... begins tonight.");
        Add(QuoteTrigger.Choose, choose);

        HeroQuotes levelUp = new HeroQuotes();
        levelUp.Add("Life... trembles.");
        levelUp.Add("The Dead... grow stronger.");
        levelUp.Add("Death... is only a matter of time.");
        Add(QuoteTrigger.LevelUp, levelUp);

        HeroQuotes special = new HeroQuotes();

        special.Add("The power of inevitability.");
        special.Add("Necrotic might pulses through my veins...");
        special.Add("Night comes...");
        Add(QuoteTrigger.Special, special);

        HeroQuotes incantation = new HeroQuotes();

        incantation.Add("All life shall wither.");
        incantation.Add("Breathe... This breath shall be your last.");
        incantation.Add("I shall rip the life out of your bones.");
        incantation.Add("The Reaping... begins.");
        Add(QuoteTrigger.CastInca, incantation);

        HeroQuotes summon = new HeroQuotes();

        summon.Add("Rise... Rise again!");
        summon.Add("Rise you dead! Rise!");
        summon.Add("Kill the living!");
        summon.Add("Obey me, corpse!");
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
        // Nightfall is checked before spell type, so each Nightfall cast requests the Special list
        // even if the spell is also a summon or incantation.
        if(sp.NameKey == Spells.Nightfall)
            GetRandom(QuoteTrigger.Special, 0.2f);
        else
        if (sp.Type == SpellTypeGroup.Summoning)
        {      
            GetRandom(QuoteTrigger.CastSumm, 0.4f);
        }
        else if (sp.Type == SpellTypeGroup.Incantation)
        {
            // Counts scrolls that hold a spell and are active. Incantation lines are requested
            // only when more than two are running, so three active scrolls qualify and two do not.
            int count = 0;
            foreach(Scroll scroll in GameManager.Instance.Scrolls.Scrolls)
            {
                if (scroll.spell != null && scroll.active)
                    count++;
            }
            if (count > 2)
                GetRandom(QuoteTrigger.CastInca, 0.5f);
        }
    }

    public override void onLevelUp()
    {
        // Level-ups pass 1, the largest argument any handler here uses.
        GetRandom(QuoteTrigger.LevelUp, 1);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.25f);
    }
}
