/*
 * Resets game speed to 1 and gives the wrapped effect a parameter equal to the square of the speed
 * it replaced.
 */
using UnityEngine;

public class EffectStabilizeTheFlow: IEffect
{
    private SimpleEffect e;
    private VariableBignumber squaredSpeed;
    private Variable efficiency;
    public EffectStabilizeTheFlow(SimpleEffect effect)
    {
        e = effect;
        squaredSpeed = new VariableBignumber();
    }

    public void Apply()
    {
        e.SetEfficiency(efficiency);
        // The square is taken before timeScale is reset, because reversing the order would always
        // give 1. A timeScale of 3 gives 9.
        squaredSpeed.SetValue(Time.timeScale * Time.timeScale);
        Time.timeScale = 1;
        e.parameter = squaredSpeed;
        e.Apply();
    }

    public void SetEfficiency(Variable eff = null)
    {
        efficiency = eff;
    }

    public void Delete()
    {
        e.Delete();
        squaredSpeed.SetValue(0);
    }

    public void Update()
    {
    }

    public string Preview(string key = "")
    {
        e.SetEfficiency(efficiency);
        // A zero squaredSpeed means there is no active cast, so the preview uses the current speed.
        if (squaredSpeed.Value == 0)
        {
            e.parameter = new VariableBignumber(Time.timeScale * Time.timeScale);
        }
        return e.Preview(key);
    }
}
