/*
 * Base of the hero classes (Apprentice, Druid, ... Temporalist): a Spec with its class name, the
 * classes it requires, its spell list and quotes, the level and experience it reads, and the
 * bonus, tip and description texts the class files override.
 */
using System.Collections.Generic;

public class Hero : Spec
{
    public HeroesNames NameKey;
    public string Feature;
    public List<HeroesNames> RequedClasses;
    public List<Spells> SpellList;
    public QuotesSystem quotes;
    public VariableInt Level;
    public VariableBignumber experience;

    protected List<string> ClosedBuildings;

    protected virtual BigNumber GetBonusMult()
    {
        // gap: issue 5
        return 0;
    }

    protected virtual void RecalculateExp(double starting_exp, double boost)
    {
        // gap: issue 5
    }

    public void UpdateExp()
    {
        // gap: issue 5
    }

    public virtual string Tips_text()
    {
        // gap: issue 5
        return string.Empty;
    }

    protected string BaseTip()
    {
        // gap: issue 5
        return string.Empty;
    }

    protected string AdditionalDescription()
    {
        // gap: issue 5
        return string.Empty;
    }

    public virtual string Description_text()
    {
        // gap: issue 5
        return string.Empty;
    }

    public virtual string Descrition_req_text()
    {
        // gap: issue 5
        return string.Empty;
    }

    public virtual void update()
    {
        // gap: issue 5
    }

    public virtual void PostLoad()
    {
        // gap: issue 5
    }

    protected void close_buildings()
    {
        // gap: issue 5
    }
}
