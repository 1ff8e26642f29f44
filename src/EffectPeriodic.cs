/*
 * Spell effects that push build progress or adjust resource caps. The periodic effect turns
 * elapsed frame time into whole ticks and adds a share of Furious Strike's full build on each
 * tick. The persistent effect subscribes to the scroll cast event and splits a share across
 * evocation scrolls whenever an alchemy spell is cast. Ornaments adds a charge-cap bonus once and
 * removes exactly that amount on delete, radiance quality clamps void mana to a ceiling, and
 * SEEffect adds collected items and drains charges.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class EffectTemperTheSteelPeriodic : EffectInstant // + 1% of efficiency of "Furious Strike" progress per second
{
    public float Frequency;
    public float timer;
    private Spell furiousStrike;

    public EffectTemperTheSteelPeriodic(float frequency, float t, float A, float M, Variable W, float diminish)
    {
        Frequency = frequency;
        time = t;
        a = A;
        m = M;
        w = W; diminishing = diminish; pow_diminishing = 1f;
    }

    public override void Apply()
    {
        // Resetting here keeps time left over from an earlier run from producing a burst of ticks.
        timer = 0f;
        // Update dereferences furiousStrike, so Apply must run before the first Update.
        if (furiousStrike == null)
            furiousStrike = GameManager.Instance.SpellBook.SpellList.Find((Spell x) => x.NameKey == Spells.FuriousStrike);
    }

    public override void Update()
    {
        // A zero frequency would make the period 1f / Frequency divide by zero, so the effect
        // stays idle.
        if (Frequency == 0)
            return;
        timer += Time.deltaTime;
        if (timer > 1f / Frequency)
        {
            // Example: with Frequency 2 and timer 1.3, times is 2 and timer later drops to 0.3;
            // the increment is computed once, so every tick in one frame adds the same amount.
            int times = (int)(timer * Frequency);
            float increment = furiousStrike.FullBuild * getProgress();

            for (int i = 0; i < times; i++)
            {
                furiousStrike.AddProgressBuild(increment);
            }
            // Only the consumed whole periods are removed, so the fractional remainder carries
            // into the next frame.
            timer -= times / Frequency;
        }
    }

    private float getProgress()
    {
        // Base 1%, plus a scaled by w, plus 1.5% per power of ten of efficiency; an efficiency of
        // 100 adds 3%.
        return 0.01f + (a * w.Value).ToFloat() + 0.015f * (float)efficiency.Value.Log10();
    }

    public override string Preview(string key)
    {
        return (getProgress() * 100f).ToString("F2") + "%";
    }
}

public class EffectTemperTheSteelPersistent : IEffect //Same efficiency on all evocation spells
{
    /// <summary>
    /// Guards Apply and Delete so the cast handler is subscribed at most once and unsubscribed only
    /// when subscribed.
    /// </summary>
    private bool applyed = false;
    private VariableComplex w;

    public EffectTemperTheSteelPersistent()
    {
        w = GameManager.Instance.SpellBook.GetSpell(Spells.TemperTheSteel).Use;
    }

    public void Apply()
    {
        if (applyed)
            return;
        applyed = true;
        GameManager.Instance.Scrolls.OnCast += OnCast;
    }

    public void SetEfficiency(Variable eff = null)
    {
    }

    public void Update()
    {
    }

    public void Delete()
    {
        if (!applyed)
            return;
        applyed = false;
        GameManager.Instance.Scrolls.OnCast -= OnCast;
    }

    private void OnCast(Spell s)
    {
        if (s.Type == SpellTypeGroup.Evocation)
        {
            List<Scroll> scrolls = GameManager.Instance.Scrolls.Scrolls.FindAll(x => x.spell != null && x.spell.Type == SpellTypeGroup.Evocation);
            int count = scrolls.Count;
            if (count > 0)
            {
                // The total share is split evenly: 2% with four evocation scrolls gives each 0.5%
                // of its own FullBuild.
                float increment = getProgress();
                increment /= count;
                for (int i = 0; i < count; i++)
                {
                    scrolls[i].AddProgressBuild(increment * scrolls[i].spell.FullBuild, false, false);
                }
            }
        }
    }

    private float getProgress()
    {
        // With w at 1 this gives 0.5 * (0.01 + 0.01) = 1%; with w at 0 it gives 0.5%.
        return 0.5f* (w.Value.Pow(0.338f).ToFloat() * 0.01f + 0.01f);
    }

    public string Preview(string key = "")
    {
        return (getProgress() * 100f).ToString("F2") + "%";
    }
}

public class EffectOrnaments : EffectDiminishing
{
    private int bonus;
    private bool applyed = false;
    private Variable maxCharges;

    public EffectOrnaments() {
    }

    public override void Apply()
    {
        if (applyed)
            return;
        // Looked up here: the spell book builds its effects before the Exorcist registers it.
        maxCharges = GameContext.GetResource("Exorcist.MaxCharges");
        // The bonus is stored so Delete subtracts the same amount even if the exponents change
        // while the effect is applied.
        bonus = getBonus();
        maxCharges.Change(bonus, 1);
        applyed = true;
    }

    public override void Delete()
    {
        if (!applyed)
            return;
        maxCharges.Change(-bonus, 1);
        applyed = false;
    }

    private int getBonus()
    {
        return GameManager.Instance.VoidMana.Value.Exponent + GameManager.Instance.Scrolls.IncantationEfficiency.Value.Exponent;
    }

    public override string Preview(string key = "")
    {
        // While applied, shows the bonus actually granted rather than the current value.
        if (applyed)
            return bonus.ToString();
        return getBonus().ToString();
    }
}

public class EffectRadianceQuality : IEffect
{
    private VoidMana voidMana;

    public EffectRadianceQuality() { }
    public void Apply()
    {
        if (voidMana == null)
            voidMana = GameManager.Instance.VoidManaManager;
        // Clamps immediately on Apply instead of waiting for the next Update.
        Update();
    }

    public void Delete() { }

    public string Preview(string key = "")
    {
        return getValue().ToReadableString("F2");
    }

    public void SetEfficiency(Variable eff) { }

    public void Update() //Gain at max void mana from radiance level
    {
        BigNumber ceiling = getValue();
        // Only lowers void mana to the ceiling and never raises it.
        if (voidMana.Value.Value > ceiling)
            voidMana.Value.SetValue(ceiling);
    }

    private BigNumber getValue()
    {
        // The ceiling is radiance profit divided by the Decrease modifier applied to 0.01.
        return GameManager.Instance.SpellBook.getRadianceProfit() / GameManager.Instance.VoidManaManager.Decrease.ApplyModOnVar(0.01f);
    }
}

public class SEEffect : EffectInstant //Cast one time per second with 2 ids
{
    private Spell spell;

    public SEEffect()
    {
        time = 1;
        diminishing = 2;
    }

    public override void Apply()
    {
        if (spell == null)
            spell = GameManager.Instance.SpellBook.GetSpell(Spells.SyntheticEntity);
        add_collect();
    }

    public int GetCollected()
    {
        return Convert.ToInt32(Math.Floor(ApplyW(time).ToDouble()));
    }

    private void add_collect() //X = floor(w) | Y = floor(w)*(1+F) | F = floor(Id/50)
    {
        // Example: 120 charges gives additional 2; with 3 collected, 9 items are added and charges
        // drop to 118.
        int additional = (int)(spell.chargeCount / 50);
        GameManager.Instance.BonusSpawner.AddItems(GetCollected() * (1 + additional));
        if (additional > 0)
        {
            if (spell.chargeCount > (ulong)(additional + 1))
                spell.chargeCount -= (ulong)additional;
            else
                spell.chargeCount = 1;
        }
    }

    public override string Preview(string key = "")
    {
        if (spell == null)
            spell = GameManager.Instance.SpellBook.GetSpell(Spells.SyntheticEntity);
        // Mirrors the add_collect formula without adding items or consuming charges.
        return (GetCollected() * (1 + (int)(spell.chargeCount / 50))).ToString();
    }
}
