/*
 * Applies a linear change to a target Variable from an additive and a multiplicative amount,
 * optionally scaled by a parameter Variable, through the effect fetched from GameContext. Apply
 * snapshots add, mult and the parameter's value and passes them to effect.apply. Delete passes the
 * same snapshots to effect.delete, so the change is undone with the values it was made with. The
 * applyed flag pairs each Apply with one Delete. Update redoes the pair when inputs or efficiency
 * have moved, and Preview builds display text from the effect's preview or from mult.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleEffect : EffectDiminishing
{
    public Effect effect;

    public Variable target;
    public BigNumber add;
    public BigNumber mult;
    public Variable parameter;

    /// <summary>
    /// Values actually in force, kept so Delete reverses exactly what Apply did even if add or mult
    /// are edited in between.
    /// </summary>
    protected BigNumber applied_add;
    protected BigNumber applied_mult;
    /// <summary>
    /// Holds the parameter's value as it was at apply time; delete receives this copy rather than
    /// the live parameter.
    /// </summary>
    VariableBignumber prev_w;
    bool applyed = false; 
    public SimpleEffect() 
    {
        effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        target = parameter = null;
        add = 0;
        mult = 1;
        diminishing = 1f;
    }

    public SimpleEffect(Variable t)
    {
        effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        target = t;
        parameter = null;
        add = 0;
        mult = 1;
        diminishing = 1f;
    }
    
    public SimpleEffect(Variable t, BigNumber a, BigNumber m)
    {
        effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        target = t;
        parameter = null;
        add = a;
        mult = m;
        diminishing = 1f;
    }

    public override void Apply()
    {
        // Repeated Apply calls would otherwise stack the change on the target.
        if (applyed) 
            return;
        // Returns without setting applyed, so a later Apply can still succeed once a target is
        // set.
        if (target == null) 
        {
            Debug.Log("target is null");
            Debug.Log(add);
            Debug.Log(mult);
            Debug.Log(parameter);
            return; 
        }
        
        if (parameter != null) 
        {
            // One VariableBignumber is created and then reused across apply cycles.
            if (prev_w == null) 
            {
                prev_w = new VariableBignumber(parameter.Value);
            }
            else 
            {
                prev_w.SetValue(parameter.Value);
            }
        }

        applied_add = add;
        applied_mult = mult;

        RecalculateEff();
        
        if (effect == null) Debug.Log("effect null");
        effect.apply(target, applied_add, applied_mult, parameter, prev_e);
        applyed = true;
    }
    
    public override void Delete() 
    {
        if (!applyed) 
            return;
        effect.delete(target, applied_add, applied_mult, prev_w, prev_e);
        applyed = false;
    }

    public override void Update()
    {
        if (!applyed) 
            return;
        // If nothing that fed the last application has changed, the current change stays;
        // otherwise it is undone and redone with the new values.
        if (prev_e == GetEfficiency() && prev_w == parameter && applied_add == add && applied_mult == mult)
            return;

        Delete();
        Apply();
    }

    public override string Preview(string key = "")
    {
        string result = string.Empty;
        var e = GetEfficiency();
        if (key == string.Empty)
        {
            result = effect.preview(add, mult, parameter, preview_eff, false);
        }
        else switch (key)
        {
            case "t":
            {
                // Percent gain from mult and preview_eff, e.g. mult 1.5 with preview_eff 1 gives
                // (1.5 - 1) * 100 = 50.00%.
                result = (((mult * preview_eff.Value) - 1) * 100).ToReadableString("F2") + "%";
                break;
            }
            case "k":
            {
                // The detailed preview is split on '@', with the add part first and the mult part
                // second.
                string[] res = effect.preview(add, mult, parameter, preview_eff, true).Split('@');
                result = (new BigNumber(res[0]) * 100).ToReadableString("F2") + "%";
                break;
            }
            default:
            {
                // Keys other than "a" and "m" leave result empty.
                string[] res = effect.preview(add, mult, parameter, preview_eff, true).Split('@');
                if (key == "a")
                {
                    result = new BigNumber(res[0]).ToReadableString("F2");
                }

                if (key == "m")
                {
                    result = ((new BigNumber(res[1]) - 1) * 100).ToReadableString("F2");
                }

                break;
            }
        }
        return result;
    }
}
