/*
 * The buffs (GameManager.BuffManager): grants a random one for a time, lists those not running,
 * and turns them all off and back on around a challenge. Init makes the five buffs, one for each
 * ResourcesGame Buff member (its ID), each doubling the Variable it names in GameContext.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    public List<Buff> buffs;

    public void Init()
    {
        add(ResourcesGame.BuffProfit, "Base.AllBuildingsProfit", "Production doubled.");
        add(ResourcesGame.BuffAttribute, "Char.Rate", "Attribute points come twice as fast.");
        add(ResourcesGame.BuffClick, "Click.Profit", "Click profit doubled.");
        add(ResourcesGame.BuffVoid, "VoidMana.Power", "Void mana power doubled.");
        add(ResourcesGame.BuffShard, "Spell.BaseProgress", "Shards a second doubled.");
    }

    private void add(ResourcesGame id, string target, string description)
    {
        Buff buff = new GameObject(id.ToString()).AddComponent<Buff>();
        buff.transform.SetParent(transform);
        buff.Description = description;
        GameManager.JoinTip(buff, buff.ShowTip, buff.HideTip);
        buff.effect.Add(new SimpleEffect(GameContext.GetResource(target), 0, 2));
        buff.Init((int)id, 0);
        buff.gameObject.SetActive(false);
        buffs.Add(buff);
    }

    /// <summary>Turns on a random buff (one not running, when there is one and notActive asks) for the seconds given; gives its ID.</summary>
    public int GainRandom(float seconds, bool notActive)
    {
        List<Buff> list = notActive ? GetAllNonActive() : buffs;
        if (list.Count == 0) list = buffs;
        Buff buff = list[Random.Range(0, list.Count)];
        buff.Activate(seconds);
        return buff.ID;
    }

    public List<Buff> GetAllNonActive()
    {
        return buffs.FindAll(x => !x.Active);
    }

    public void OffBuffs()
    {
        foreach (Buff buff in buffs) buff.OffOnReset();
    }

    public void OnBuffs()
    {
        foreach (Buff buff in buffs) buff.OnOnReset();
    }
}
