/*
 * The craft resources' income (GameManager.Resources): adding resources, the jars and enchanting
 * efficiencies, the progress cap and the paragon bonus to gathering.
 */
public class ResourceManager
{
    public VariableComplex JarsEff;
    public VariableComplex EnchantingBonus;
    public VariableComplex MaxProgress;

    public void AddResource(CraftResource resource, int amount)
    {
        // gap: issue 10
    }

    public void applyParagonBonus()
    {
        // gap: issue 10
    }

    public BigNumber getBonusFromParagons()
    {
        // gap: issue 10
        return 0;
    }
}
