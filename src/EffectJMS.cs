/*
 * Each Update adds a computed number of uses to one random scroll whose spell resets uses, and
 * counts them as cast spells. Apply does nothing.
 */
using UnityEngine;

public class EffectJMS : EffectDiminishing
{
    public Effect e;
    public float c;
    public float a;
    public float m;
    public float k;
    private Variable param;

    public EffectJMS(float _a, float _m, float _c, float _k)
        : base()
    {
        a = _a;
        m = _m;
        c = _c;
        k = _k;
        param = GameManager.Instance.SpellBook.GetSpell(Spells.JAMissileStorm).Use;
    }

    public override void Apply()
    {
    }

    public override void Update()
    {
        var possable_scrolls = GameManager.Instance.Scrolls.Scrolls.FindAll(x=> x.spell != null && x.spell.ResetUses);
        if (possable_scrolls.Count > 0)
        {
            int uses = (int)GetChargeProgress();
            Statistic.Change(Statistic.CastSpellTotal, uses);
            Statistic.CastSpell.Change(uses);
            var scroll = possable_scrolls[Random.Range(0, possable_scrolls.Count)];
            scroll.spell.Use.ChangeValue(uses, 1);
        }
    }

    public override string Preview(string key = "")
    {
        return ((BigNumber)GetChargeProgress()).ToReadableString("F0");
    }
    /// <summary>
    /// Returns c + k*(a*p)^m, where p is the JAMissileStorm spell's Use value after
    /// ApplyEfficiency. With a=1, m=1, c=2, k=3 and p=4 it is 14, and Update truncates it to an
    /// int.
    /// </summary>
    float GetChargeProgress()
    {
        var param_value = ApplyEfficiency(param.Value);
        return c + k * (a * param_value).Pow(m).ToFloat();
    }
}
