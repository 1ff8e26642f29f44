/*
 * Wraps a simple effect and adds a run reset. Apply and Preview pass the stored efficiency to the
 * wrapped effect, but the reset runs when a TimeHelix cast ends, not on Apply.
 */
using UnityEngine;

public class EffectTimeHelix: IEffect
{
    /// <summary>
    /// Resets game speed, click counters, pet level, mana and void mana, then refreshes hero
    /// experience and the spell list.
    /// </summary>
    public void OnUse()
    {
        Time.timeScale = 1;
        Statistic.Clicks.SetValue(0);
        Statistic.AutoClicks.SetValue(0);
        Statistic.ClickableCollect.SetValue(0);
        if(GameManager.Instance.CurrentPet.Pet != null)
            GameManager.Instance.CurrentPet.Pet.RecalculateLevel(0);
        GameManager.Instance.Mana.SetValue(0);
        GameManager.Instance.VoidMana.SetValue(0);
        GameManager.Instance.CurrentHero.SkipedPlayedTime.SetValue(1);
        GameManager.Instance.CurrentHero.Hero.UpdateExp();
        GameManager.Instance.Scrolls.RecheckSpells();
    }

    private SimpleEffect e;
    private VariableBignumber v;
    private Variable efficiency;
    public EffectTimeHelix(SimpleEffect effect)
    {
        e = effect;
        // Each constructed instance subscribes its own handler, so the reset is tied to OnCastEnd
        // for the TimeHelix key.
        GameManager.Instance.Scrolls.OnCastEnd += (s) =>
        {
            if (s.NameKey == Spells.TimeHelix)
            {
                OnUse();
            }
        };
    }

    public void Apply()
    {
        e.SetEfficiency(efficiency);
        e.Apply();
    }

    public void SetEfficiency(Variable eff = null)
    {
        efficiency = eff;
    }

    public void Delete()
    {
        e.Delete();
    }

    public void Update()
    {
    }

    public string Preview(string key = "")
    {
        e.SetEfficiency(efficiency);
        return e.Preview(key);
    }
}
