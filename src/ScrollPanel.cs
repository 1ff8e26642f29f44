/*
 * The scrolls (GameManager.Scrolls): the slots, the cast events, the efficiency and progress
 * Variables of the spell groups, the shards pool and the spell choose panel. The first ScrollCount
 * scrolls are unlocked (active). The manual-click shards pool fills by PoolProgress a second, up to
 * MaxPoolTime seconds of it; a manual click takes it with the click's own shards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollPanel : MonoBehaviour
{
    public List<Scroll> Scrolls;
    public SpellChoosePanel ChoosePanel;

    public Action<Spell> OnPreCast, OnCast, OnPostCast, OnCastEnd;

    public VariableComplex EvocationEfficiency;
    public VariableComplex SummoningEfficiency;
    public VariableComplex IncantationEfficiency;
    public VariableComplex IncantationDuration;
    /// <summary>Shards a second into each shards-building scroll.</summary>
    public VariableComplex BaseProgress;
    /// <summary>Shards a manual click throws.</summary>
    public VariableComplex ClickProgress;
    public VariableComplex PoolProgress;
    public VariableComplex MaxPoolTime;
    public VariableInt MaxCharge;
    public VariableInt ScrollCount;

    public float ManualClickShardsPool;

    void Awake()
    {
        EvocationEfficiency = new VariableComplex(1);
        SummoningEfficiency = new VariableComplex(1);
        IncantationEfficiency = new VariableComplex(1);
        IncantationDuration = new VariableComplex(1);
        BaseProgress = new VariableComplex(1);
        ClickProgress = new VariableComplex(1);
        PoolProgress = new VariableComplex(1);
        MaxPoolTime = new VariableComplex(60);
        MaxCharge = new VariableInt(3);
        ScrollCount = new VariableInt(3);
    }

    public void Init()
    {
        add(ResourceSpell.EvocationEfficiency, EvocationEfficiency);
        add(ResourceSpell.SummoningEfficiency, SummoningEfficiency);
        add(ResourceSpell.IncantationEfficiency, IncantationEfficiency);
        add(ResourceSpell.IncantationDuration, IncantationDuration);
        add(ResourceSpell.BaseProgress, BaseProgress);
        add(ResourceSpell.ClickProgress, ClickProgress);
        add(ResourceSpell.PoolProgress, PoolProgress);
        add(ResourceSpell.MaxPoolTime, MaxPoolTime);
        add(ResourceSpell.MaxCharge, MaxCharge);
        add(ResourceSpell.ScrollCount, ScrollCount);
        ScrollCount.OnChange += unlock;
        unlock();
    }

    private static void add(ResourceSpell key, Variable variable)
    {
        GameContext.ContextAddResource(ResourceType.Spell + "." + key, variable);
    }

    private void unlock()
    {
        for (int i = 0; i < Scrolls.Count; i++)
        {
            if (i >= ScrollCount.ValueInt) Scrolls[i].Clear(true);
            Scrolls[i].gameObject.SetActive(i < ScrollCount.ValueInt);
        }
    }

    void Update()
    {
        ManualClickShardsPool = Mathf.Min(ManualClickShardsPool + PoolProgress.ValueFloat * Time.deltaTime, PoolProgress.ValueFloat * MaxPoolTime.ValueFloat);
    }

    /// <summary>The group's efficiency, which the spell's effects get.</summary>
    public Variable Efficiency(SpellTypeGroup type)
    {
        if (type == SpellTypeGroup.Evocation) return EvocationEfficiency;
        if (type == SpellTypeGroup.Summoning) return SummoningEfficiency;
        return IncantationEfficiency;
    }

    /// <summary>
    /// Takes out the spells the current hero cannot use (now), and offers in the choose panel only
    /// those it can.
    /// </summary>
    public void RecheckSpells()
    {
        SpellBook book = GameManager.Instance.SpellBook;
        foreach (Scroll s in Scrolls)
            if (s.spell != null && !(s.spell.AvailableToUse && book.AvailableSpells.Contains(s.spell))) s.Clear(false);
        foreach (SpellChoose c in book.SpellChooses)
            c.gameObject.SetActive(c.Spell.AvailableToUse && book.AvailableSpells.Contains(c.Spell));
    }

    /// <summary>Gives v shards to each unlocked shards-building scroll; with split they share v.</summary>
    public void FillScrolls(float v, bool split)
    {
        List<Scroll> list = Scrolls.FindAll(x => x.gameObject.activeSelf && x.spell != null && x.spell.ShardsBuilding);
        if (split && list.Count > 0) v /= list.Count;
        foreach (Scroll s in list) s.AddProgressBuild(v);
    }

    /// <summary>Gives v shards to one random unlocked shards-building scroll whose spell is not in except.</summary>
    public void AddShardsRandom(float v, List<Spells> except)
    {
        List<Scroll> list = Scrolls.FindAll(x => x.gameObject.activeSelf && x.spell != null && x.spell.ShardsBuilding && (except == null || !except.Contains(x.spell.NameKey)));
        if (list.Count > 0) list[UnityEngine.Random.Range(0, list.Count)].AddProgressBuild(v);
    }

    public float GetPoolFillPercent()
    {
        float max = PoolProgress.ValueFloat * MaxPoolTime.ValueFloat;
        return max > 0 ? ManualClickShardsPool / max : 0;
    }
}
