/*
 * The scrolls (GameManager.Scrolls): the slots, the cast events, the efficiency and progress
 * Variables of the spell groups, the shards pool and the spell choose panel.
 */
using System;
using System.Collections.Generic;

public class ScrollPanel
{
    public List<Scroll> Scrolls;
    public SpellChoosePanel ChoosePanel;

    public Action<Spell> OnPreCast, OnCast, OnPostCast, OnCastEnd;

    public VariableComplex EvocationEfficiency;
    public VariableComplex SummoningEfficiency;
    public VariableComplex IncantationEfficiency;
    public VariableComplex IncantationDuration;
    public VariableComplex BaseProgress;
    public VariableComplex ClickProgress;
    public VariableComplex PoolProgress;
    public VariableInt ScrollCount;

    public float ManualClickShardsPool;

    public void RecheckSpells()
    {
        // gap: issue 4
    }

    public void FillScrolls(float v, bool flag)
    {
        // gap: issue 4
    }

    public void AddShardsRandom(float v, List<Spells> except)
    {
        // gap: issue 4
    }

    public float GetPoolFillPercent()
    {
        // gap: issue 4
        return 0;
    }
}
