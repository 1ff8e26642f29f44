/*
 * Keeps a second resource that fades over time and turns it into a profit bonus. Every time_update
 * seconds the amount drops by DecreasePercent of itself plus DecreaseConstant, until it reaches
 * zero. Any change of the amount or its power removes the old bonus from GameManager's Profit and
 * applies the new one through the "Linear" effect. Restart must run before the first change,
 * because it fetches that effect and the profit target and subscribes the handlers.
 */
using UnityEngine;

public class VoidMana : MonoBehaviour
{
    public VariableBignumber Value;
    public VariableComplex Decrease;
    public VariableComplex Power;
    public VariableComplex Income;

    Effect effect;
    VariableComplex AllBiuldingsProfit;

    public BonusBehavior VoidCore;

    public float DecreasePercent = 0.01f;
    public float DecreaseConstant = 2.5f;
    public float Diminish = 1f;

    BigNumber prev;
    float current_time;
    float time_update = 1;

    bool subscribe;
    bool off;

    public void Init()
    {
        Value = new VariableBignumber(0);
        Power = new VariableComplex(0.02f);
        Decrease = new VariableComplex(1);
        Income = new VariableComplex(1);
        // Starts at the neutral bonus 1, so the first UpdateEffect has a previous bonus of 1 to
        // remove.
        prev = new BigNumber(1);
        VoidCore.Init(Collect);
    }

    public void Restart()
    {
        Power.Reset();
        Decrease.Reset();
        Value.SetValue(0);
        Power.SetValue(0.02f);
        Decrease.SetValue(1);
        Income.SetValue(1);
        VoidCore.Reset();
        effect = GameContext.GetEffect("Linear");
        AllBiuldingsProfit = GameManager.Instance.Profit;
        // The flag keeps repeated restarts from subscribing UpdateEffect twice.
        if (!subscribe)
        {
            Value.OnChange += UpdateEffect;
            Power.OnChange += UpdateEffect;
            subscribe = true;
        }
    }

    public void SetDiminish(float d)
    {
        Diminish = d;
        UpdateEffect();
    }

    public void TurnOff()
    {
        Restart();
        // Restart may have just subscribed, so the handlers are removed afterwards; after TurnOff,
        // changes to the amount no longer touch profit.
        Value.OnChange -= UpdateEffect;
        Power.OnChange -= UpdateEffect;
        subscribe = false;
        off = true;
    }

    public void TurnOn()
    {
        Restart();
        off = false;
    }

    public void ResetValue()
    {
        Value.SetValue(0);
    }

    private void Update()
    {
        update();
    }

    private void update()
    {
        if (off)
        {
            return;
        }

        if (current_time > time_update)
        {
            // Catches up on long frames: 2.3 s accumulated runs two ticks and keeps 0.3 s.
            var ticks = (int)(current_time / time_update);
            current_time = current_time % time_update;
            for (int i = 0; i < ticks; i++)
            {
                if (BigNumber.Sign(Value.Value) == 1)
                {
                    var value = Value.Value.ToDouble();
                    // Example: 1000 void mana with 0.01 and 2.5 loses 12.5, leaving 987.5.
                    Decrease.SetValue(new BigNumber(value * DecreasePercent + DecreaseConstant));
                    var dec_value = Decrease.Value;
                    // An amount at or below the decrease is set to 0, so the value never goes
                    // negative.
                    if(Value.Value > dec_value)
                    {
                        Value.Change(-dec_value);
                    }
                    else
                    {
                        Value.SetValue(0);
                    }
                }
            }
        }
        current_time += Time.deltaTime;
    }

    private void UpdateEffect()
    {
        // The previous bonus is removed before the new one is applied, so only one bonus is in
        // effect.
        effect.delete(AllBiuldingsProfit, 0, prev, null, null);
        prev = GetBonus();
        effect.apply(AllBiuldingsProfit, 0, prev, null, null);
    }

    public BigNumber GetBonus()
    {
        BigNumber bonus;
        if(Diminish == 1)
        {
            bonus = 1 + Value.Value * Power.Value;
        }
        else
        {
            // With Diminish below 1, large products grow more slowly: 100 × 0.02 = 2 with Diminish
            // 0.5 gives 1 + 1.41 = 2.41 instead of 3.
            bonus = 1 + (Value.Value * Power.Value).Pow(Diminish);
        }
        return bonus;
    }

    void Collect(BigNumber value, int count = 1)
    {
        GameManager.Instance.VoidManaChange(value);
    }
}
