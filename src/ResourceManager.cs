/*
 * The craft resources' income (GameManager.Resources): adding resources, the jars and enchanting
 * efficiencies, the progress cap and the paragon bonus to gathering. JarsEff speeds the jars up
 * (the paragon bonus is one of its multipliers), EnchantingBonus multiplies the enchanting dust
 * gained, and MaxProgress is the most a jar fills a resource to.
 */
public class ResourceManager
{
    public VariableComplex JarsEff;
    public VariableComplex EnchantingBonus;
    public VariableComplex MaxProgress;

    SimpleEffect paragonBonus;

    public ResourceManager()
    {
        JarsEff = new VariableComplex(1);
        EnchantingBonus = new VariableComplex(1);
        MaxProgress = new VariableComplex(1000);
        paragonBonus = new SimpleEffect(JarsEff);
        GameContext.ContextAddResource("Dust.EnchantingBonus", EnchantingBonus);
    }

    /// <summary>Adds to a resource's stock and counts it as collected.</summary>
    public void AddResource(CraftResource resource, int amount)
    {
        GameManager.Instance.Craft.map[resource].Change(amount);
        Statistic.ResourcesCollected[(int)resource - 1].Change(amount);
        Statistic.TotalResourcesCollected.Change(amount);
    }

    /// <summary>Puts the paragon level's bonus on the jars' speed, replacing the earlier one.</summary>
    public void applyParagonBonus()
    {
        paragonBonus.Delete();
        paragonBonus.mult = getBonusFromParagons();
        paragonBonus.Apply();
    }

    /// <summary>1% a paragon level, as a multiplier: level 12 gives 1.12.</summary>
    public BigNumber getBonusFromParagons()
    {
        return 1 + 0.01 * GameManager.Instance.Paragon.Level;
    }
}
