/*
 * Base of the companions (Pixie, ZombieWarrior, ... Assistant): a Spec with its name, level and
 * experience, the companion it grows from, ability power, and the per-companion update, offline
 * work and tip texts the companion files override.
 */
using UnityEngine;

public class Pet : Spec
{
    public PetNames NameKey;
    public string Feature;
    public string ExpDescription;

    public float grow_base;
    public Pet reqPet;
    public int reqPetLevel;

    public VariableInt Level;
    public VariableBignumber TotalExp;
    public BigNumber Exp2LevelUp;
    public VariableComplex ExpBonus;
    public VariableComplex AbilityPower;

    public BigNumber GetAbilityPower()
    {
        // gap: issue 6
        return 0;
    }

    public void SubscribeAP()
    {
        // gap: issue 6
    }

    public void UnsubscribeAP()
    {
        // gap: issue 6
    }

    public void AddExpConst(BigNumber exp)
    {
        // gap: issue 6
    }

    public virtual void AddExp(BigNumber exp)
    {
        // gap: issue 6
    }

    public virtual void ResetExp()
    {
        // gap: issue 6
    }

    public void RecalculateLevel(int level)
    {
        // gap: issue 6
    }

    public virtual void update()
    {
        // gap: issue 6
    }

    public virtual void UpdateEffect()
    {
        // gap: issue 6
    }

    public virtual void OfflineWork(int sec)
    {
        // gap: issue 6
    }

    public virtual string Tips_text()
    {
        // gap: issue 6
        return string.Empty;
    }

    protected string BaseText()
    {
        // gap: issue 6
        return string.Empty;
    }

    protected string AdditionalDescription()
    {
        // gap: issue 6
        return string.Empty;
    }

    public virtual string Progress_Text()
    {
        // gap: issue 6
        return string.Empty;
    }
}
