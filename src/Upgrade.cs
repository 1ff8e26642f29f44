/*
 * An upgrade built from its UpgradeFormat record: its cost, effect and the conditions that offer
 * it. It is offered while its access condition holds and bought once. Its effect changes the
 * Variable under V through the EffectFactory formula named by Effect (Addendum, Multiplier, and
 * the Variable under W as parameter). By Class: Permanent applies it when bought, Parameterized
 * also follows W's changes, Conditional keeps it only while the V and W conditions hold.
 */
using System;

public class Upgrade : Buyable
{
    public string ID;
    public string Name;
    public string Description;
    public string Sprite;
    public EffectUpdateType Class;
    public bool Bought;

    UpgradeFormat format;
    Condition access, condition_v, condition_w;
    SimpleEffect effect;

    public Upgrade(UpgradeFormat f)
    {
        format = f;
        ID = f.ID;
        Name = f.Name;
        Description = f.Description;
        Sprite = f.Sprite;
        Cost = new BigNumber(f.Cost);
        Class = string.IsNullOrEmpty(f.Class) ? EffectUpdateType.Permanent : (EffectUpdateType)Enum.Parse(typeof(EffectUpdateType), f.Class);
        access = ConditionFactory.Create(f.CondtionAccess);
        condition_v = ConditionFactory.Create(f.CondtionV);
        condition_w = ConditionFactory.Create(f.CondtionW);
    }

    public bool IsAvailable()
    {
        return access.condition(format.CAParameter, format.CAArgumet);
    }

    protected override void OnBuy()
    {
        Bought = true;
        // The Variables are looked up now, when every part has registered its keys.
        effect = new SimpleEffect(GameContext.GetResource(format.V), new BigNumber(format.Addendum), new BigNumber(format.Multiplier));
        effect.effect = GameContext.GetEffect(format.Effect);
        if (!string.IsNullOrEmpty(format.W))
            effect.parameter = GameContext.GetResource(format.W);
        if (Class == EffectUpdateType.Parameterized)
            effect.parameter.OnChange += effect.Update;
        if (Class == EffectUpdateType.Conditional)
            Update();
        else
            effect.Apply();
    }

    /// <summary>Undoes the purchase: its effect is removed and it can be bought again.</summary>
    public void Remove()
    {
        if (Class == EffectUpdateType.Parameterized)
            effect.parameter.OnChange -= effect.Update;
        effect.Delete();
        Bought = false;
    }

    /// <summary>A bought Conditional upgrade: its effect on or off as its conditions now stand.</summary>
    public void Update()
    {
        if (condition_v.condition(format.CVParameter, format.CVArgumet) && condition_w.condition(format.CWParameter, format.CWArgumet))
            effect.Apply();
        else
            effect.Delete();
    }
}
