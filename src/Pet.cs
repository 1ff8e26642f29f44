/*
 * Base of the companions (Pixie, ZombieWarrior, ... Assistant): a Spec with its name, level and
 * experience, the companion it grows from, ability power, and the per-companion update, offline
 * work and tip texts the companion files override. Level L is reached at exp_base * (g^L - 1) /
 * (g - 1) total experience, g being grow_base, so the step from L to L + 1 costs exp_base * g^L.
 */
using System.Text;

public class Pet : Spec
{
    /// <summary>Experience the first level costs.</summary>
    const double exp_base = 10;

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

    public override void Init()
    {
        base.Init();
        grow_base = SpecConsts.pet_grow_base;
        Level = new VariableInt(0);
        TotalExp = new VariableBignumber(0);
        Exp2LevelUp = exp_base;
        ExpBonus = GameManager.Instance.CurrentPet.ExpBonus;
        AbilityPower = GameManager.Instance.CurrentPet.AbilityPower;
    }

    /// <summary>The slot's ability power times that of the companion's tier.</summary>
    public BigNumber GetAbilityPower()
    {
        PetSlot slot = GameManager.Instance.CurrentPet;
        return AbilityPower.Value * (Tier == 1 ? slot.AbilityPowerT1 : slot.AbilityPowerT2).Value;
    }

    public void SubscribeAP()
    {
        PetSlot slot = GameManager.Instance.CurrentPet;
        AbilityPower.OnChange += UpdateEffect;
        (Tier == 1 ? slot.AbilityPowerT1 : slot.AbilityPowerT2).OnChange += UpdateEffect;
    }

    public void UnsubscribeAP()
    {
        PetSlot slot = GameManager.Instance.CurrentPet;
        AbilityPower.OnChange -= UpdateEffect;
        (Tier == 1 ? slot.AbilityPowerT1 : slot.AbilityPowerT2).OnChange -= UpdateEffect;
    }

    /// <summary>Adds experience as it is (a loss too) and moves the level to match it.</summary>
    public void AddExpConst(BigNumber exp)
    {
        TotalExp.Change(exp);
        BigNumber x = TotalExp.Value * (grow() - 1) / exp_base + 1;
        int level = x <= 1 ? 0 : (int)x.Log_a(grow().ToDouble());
        while (level > 0 && threshold(level) > TotalExp.Value) level--;
        while (threshold(level + 1) <= TotalExp.Value) level++;
        set_level(level);
    }

    /// <summary>Adds experience through the experience bonus.</summary>
    public virtual void AddExp(BigNumber exp)
    {
        AddExpConst(ExpBonus.ApplyModOnVar(exp));
    }

    /// <summary>The experience the exile takes: back to the starting level.</summary>
    public virtual void ResetExp()
    {
        RecalculateLevel(GameManager.Instance.CurrentPet.StartingLvl.ValueInt);
    }

    /// <summary>Sets the level, with the experience it takes to reach it.</summary>
    public void RecalculateLevel(int level)
    {
        TotalExp.SetValue(threshold(level));
        set_level(level);
    }

    BigNumber grow()
    {
        return new BigNumber(grow_base);
    }

    BigNumber threshold(int level)
    {
        return exp_base * (grow().Pow(level) - 1) / (grow() - 1);
    }

    void set_level(int level)
    {
        Exp2LevelUp = exp_base * grow().Pow(level);
        if (level == Level.ValueInt)
            return;
        Level.SetValue(level);
        PetSlot slot = GameManager.Instance.CurrentPet;
        if (slot.Pet == this)
            slot.Level.SetValue(level);
        if (level > Statistic.PetMaxLevel.Value)
            Statistic.PetMaxLevel.SetValue(level);
        if (level > slot.MaxLevelAllTime.Value)
            slot.MaxLevelAllTime.SetValue(level);
        UpdateEffect();
    }

    public virtual void update()
    {
    }

    public virtual void UpdateEffect()
    {
    }

    public virtual void OfflineWork(int sec)
    {
    }

    public virtual string Tips_text()
    {
        return BaseText();
    }

    /// <summary>The tip's head: name, level and the experience towards the next level.</summary>
    protected string BaseText()
    {
        StringBuilder tip = new StringBuilder();
        tip.AppendLine(Name + ", level " + Level.ValueInt);
        tip.Append("Experience ");
        tip.Append(GetBonusAdditive(TotalExp.Value - threshold(Level.ValueInt)));
        tip.Append(" / ");
        tip.AppendLine(GetBonusAdditive(Exp2LevelUp));
        return tip.ToString();
    }

    /// <summary>The tip's foot: the ability power the bonuses are scaled by.</summary>
    protected string AdditionalDescription()
    {
        return "Pet ability power " + GetBonusAdditive(GetAbilityPower());
    }

    public virtual string Progress_Text()
    {
        return string.Empty;
    }
}
