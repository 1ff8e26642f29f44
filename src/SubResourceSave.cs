/// <summary>
/// Reads and writes the current hero's special resource as one number: Exorcist mega charges, the
/// Chronomancer chrono value, or the shadow energy that Umbramancer and Desolator share.
/// </summary>
public class SubResourceSave
{
    public BigNumber Save()
    {
        switch(GameManager.Instance.CurrentHero.Hero.NameKey)
        {
            case HeroesNames.Exorcist:
                return (GameManager.Instance.CurrentHero.Hero as Exorcist).mc.megaCharges.Value;
            case HeroesNames.Chronomancer:
                return (GameManager.Instance.CurrentHero.Hero as Chronomancer).chronoCurrent.Value;
            case HeroesNames.Umbramancer:
            case HeroesNames.Desolator:
                return ShadowEnergyManager.instance.ShadowEnergy.Value;
            default:
                // Heroes with no tracked resource save as 0.
                return 0;
        }
    }

    /// <summary>
    /// Acts on whichever hero is current when called, so the value should come from Save on that
    /// same hero.
    /// </summary>
    public void Load(BigNumber value)
    {
        switch (GameManager.Instance.CurrentHero.Hero.NameKey)
        {
            // Mega charges are set as an int, so the value is converted first.
            case HeroesNames.Exorcist:
                (GameManager.Instance.CurrentHero.Hero as Exorcist).mc.megaCharges.SetValue(value.ToInt());
                break;
            case HeroesNames.Chronomancer:
                (GameManager.Instance.CurrentHero.Hero as Chronomancer).chronoCurrent.SetValue(value);
                break;
            case HeroesNames.Umbramancer:
            case HeroesNames.Desolator:
                ShadowEnergyManager.instance.ShadowEnergy.SetValue(value);
                break;
            default:
                break;
        }
    }
}
