/*
 * Builds the five effect formulas that SimpleEffect and the other callers fetch from GameContext by
 * EffectNames name. A formula turns add, mult and the parameter's value p into an addend A and a
 * multiplier M for Variable.Change(A, M):
 *   Linear  A = add * p                 M = 1 + mult * p
 *   Log10   A = add * log10(1 + p)      M = 1 + mult * log10(1 + p)
 *   Ln      A = add * ln(1 + p)         M = 1 + mult * ln(1 + p)
 *   Pow     A = 0                       M = (add + p)^mult
 *   PowA    A = (add + p)^mult          M = 1
 * Without a parameter every formula is the plain change A = add, M = mult. The efficiency factor
 * (1 when there is none) multiplies both A and M, as SimpleEffect's "t" preview shows it. Apply
 * changes the target by (A, M); delete, given the same inputs, takes M off first and then A, which
 * restores a VariableComplex exactly and also undoes (v + A) * M on a plain variable. Preview
 * gives display text such as "+0.45, +25.00%", or with detailed "A@M" as two plain numbers.
 */
using System;
using System.Collections.Generic;

public class EffectFactory
{
    public delegate void effect_action(Variable target, BigNumber add, BigNumber mult, Variable parameter, BigNumber eff);
    public delegate string effect_preview(BigNumber add, BigNumber mult, Variable parameter, Variable previewEff, bool detailed);

    /// <summary>
    /// Addend and multiplier of one formula for the parameter value p.
    /// </summary>
    delegate void Formula(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m);

    public static Dictionary<string, Effect> CreateAll()
    {
        Dictionary<string, Effect> effects = new Dictionary<string, Effect>();
        effects.Add(EffectNames.Linear.ToString(), Create(Linear));
        effects.Add(EffectNames.Pow.ToString(), Create(Pow));
        effects.Add(EffectNames.Log10.ToString(), Create(Log10));
        effects.Add(EffectNames.Ln.ToString(), Create(Ln));
        effects.Add(EffectNames.PowA.ToString(), Create(PowA));
        return effects;
    }

    static void Linear(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m)
    {
        a = add * p;
        m = 1 + mult * p;
    }

    static void Log10(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m)
    {
        double l = (1 + p).Log10();
        a = add * l;
        m = 1 + mult * l;
    }

    static void Ln(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m)
    {
        double l = (1 + p).Log10() * Math.Log(10);
        a = add * l;
        m = 1 + mult * l;
    }

    static void Pow(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m)
    {
        a = 0;
        m = (add + p).Pow(mult.ToDouble());
    }

    static void PowA(BigNumber add, BigNumber mult, BigNumber p, out BigNumber a, out BigNumber m)
    {
        a = (add + p).Pow(mult.ToDouble());
        m = 1;
    }

    static Effect Create(Formula f)
    {
        Effect effect = new Effect();
        effect.apply = (target, add, mult, parameter, eff) =>
        {
            BigNumber a, m;
            amounts(f, add, mult, parameter, eff, out a, out m);
            target.Change(a, m);
        };
        effect.delete = (target, add, mult, parameter, eff) =>
        {
            BigNumber a, m;
            amounts(f, add, mult, parameter, eff, out a, out m);
            // Change gives (v + A) * M, so the multiplier comes off before the addend.
            if (m != 1)
                target.Change(0, 1 / m);
            if (a != 0)
                target.Change(-a, 1);
        };
        effect.preview = (add, mult, parameter, previewEff, detailed) =>
        {
            BigNumber a, m;
            amounts(f, add, mult, parameter, previewEff == null ? null : previewEff.Value, out a, out m);
            if (detailed)
                return a.ToString() + "@" + m.ToString();
            return describe(a, m);
        };
        return effect;
    }

    static void amounts(Formula f, BigNumber add, BigNumber mult, Variable parameter, BigNumber eff, out BigNumber a, out BigNumber m)
    {
        if (parameter == null)
        {
            a = add;
            m = mult;
        }
        else
        {
            f(add, mult, parameter.Value, out a, out m);
        }
        if (eff != null && eff != 1)
        {
            a *= eff;
            m *= eff;
        }
    }

    /// <summary>
    /// "+0.45" for an addend, "+25.00%" for a multiplier of 1.25, both joined by ", ".
    /// </summary>
    static string describe(BigNumber a, BigNumber m)
    {
        string text = string.Empty;
        if (a != 0)
            text = signed(a);
        if (m != 1 || a == 0)
        {
            if (text.Length > 0)
                text += ", ";
            text += signed((m - 1) * 100) + "%";
        }
        return text;
    }

    static string signed(BigNumber x)
    {
        return (BigNumber.Sign(x) < 0 ? string.Empty : "+") + x.ToReadableString("F2");
    }
}
