using UnityEngine;
using UnityEngine.UI;

public class DesolatorQS : QuotesSystem
{
    public DesolatorQS() : base()
    {
        HeroQuotes add = new HeroQuotes();

        add.Add("Shadows burn brighter.");
        add.Add("Must.. Obliterate!");

        Add(QuoteTrigger.Choose, add);

        add = new HeroQuotes();
        add.Add("This world is doomed.");
        add.Add("Shadows pump stronger through my veins.");

        Add(QuoteTrigger.LevelUp, add);

        add = new HeroQuotes();
        add.Add("A storm of eldritch fires.");
        add.Add("Burn and vanish into nothing!");
        add.Add("Destroy! Destroy!");

        Add(QuoteTrigger.CastEvo, add);

        add = new HeroQuotes();
        add.Add("Come forth, creature of the dark.");
        add.Add("Go now, and spread desolation across the realm.");

        Add(QuoteTrigger.CastSumm, add);

        add = new HeroQuotes();
        add.Add("TENDRILS OF BLACK SHALL ENGULF THE WORLD!");
        add.Add("ALL SHALL BURN AND CEASE INTO NEVERENDING DARK!");
        add.Add("A TIDE OF FLAME SHALL WASH OVER THE UNIVERSE!");

        Add(QuoteTrigger.Special, add);

        add = new HeroQuotes();
        add.Add("Where's your light now!?");
        add.Add("Nowhere to hide from the shadow.");
        add.Add("Your hope shall dwindle.");

        Add(QuoteTrigger.CastInca, add);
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
            if (sp.NameKey == Spells.OnyxHound)
            {
                GetRandom(QuoteTrigger.CastSumm);
            }
        }
        else
        if (sp.NameKey == Spells.BurningVoid)
        {
            GetRandom(QuoteTrigger.Special, 0.35f);
        }
        else if (sp.NameKey == Spells.Eclipse || sp.NameKey == Spells.DayIntoNight)
        {
            GetRandom(QuoteTrigger.CastInca, 0.25f);
        }
        else if (sp.Type == SpellTypeGroup.Evocation)
        {
            GetRandom(QuoteTrigger.CastEvo, 0.2f);
        }
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp);
    }

    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void);
    }


}
