/*
 * Bundles what a challenge grants and what it restricts. A reward pairs an optional effect, an
 * attribute amount and a callback, and each part is applied by its own method that skips it when
 * it is null or zero. The rules object holds feature switches, a time limit and optional extra
 * actions for a challenge.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class ChallengeReward
{
    public IEffect effect;
    public int attributes;
    public Action action;

    public void AddAttributes()
    {
        // Zero means no attribute payout, so Earn is not called.
        if (this.attributes != 0)
            GameManager.Instance.AttributeManager.Earn(this.attributes);
    }

    public void ApplyAction()
    {
        if (action != null)
            action();
    }

    public void Apply()
    {
        if (this.effect != null)
            this.effect.Apply();
    }

    public void Update()
    {
        if (this.effect != null)
            this.effect.Update();
    }

    public void Delete()
    {
        if (this.effect != null)
            this.effect.Delete();
    }
}

public class ChallengeRulles
{
    public bool MysteriesPower;
    public bool ChangeHero;
    public bool ChangePet;
    public bool Market;
    public string OtherDescription;
    public Action Other;
    public Action Remove;

    public ulong TimeLimit;

    public bool Statistic = true;
    public bool Achieves = true;
    public bool Items = true;
    
    /// <summary>
    /// Constructor arguments replace the field initialisers, so Items ends up false unless
    /// equipment is passed; vip_available fills Market.
    /// </summary>
    public ChallengeRulles(bool myst = false, bool change_hero = false, bool change_pet = false, bool vip_available = false, Action other = null, bool statistic = true, bool achieves = true, bool equipment = false, string other_description = null)
    {
        this.MysteriesPower = myst;
        this.ChangeHero = change_hero;
        this.ChangePet = change_pet;
        this.Market = vip_available;
        this.Statistic = statistic;
        this.Achieves = achieves;
        this.Items = equipment;
        this.OtherDescription = other_description;
        this.Other = other;
    }
}
