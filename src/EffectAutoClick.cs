/*
 * Clicks the orb by itself Frequency times a second (companions, summoning spells, weapons, the
 * VIP auto-click), with its own or the orb's crits, companion experience and shards per click.
 * A click is worth the orb's autoclick profit times profit_mod, bonusProfit and w (when given),
 * through the efficiency. Its crit chance is in percent: its own with ownCrit, else a share of the
 * orb's, and likewise its crit profit. It counts as an autoclick and raises the orb's OnAutoClick,
 * then onClick. ShardDrop shares of a click's shards go to the scrolls; with claimPool it also
 * takes the manual-click shards pool. A PetClick gives the companion PetExp experience.
 */
using System;
using UnityEngine;

public class EffectAutoClick : EffectDiminishing
{
    public float Frequency;
    public bool PetClick;
    public float PetExp = 1;
    public float ShardDrop;
    public float profit_mod;
    public BigNumber bonusProfit = 1;
    public Action onClick;

    private float critChance;
    private float critProfit;
    private bool ownCrit;
    private bool claimPool;
    private Variable w;
    private bool applied;
    private float timer;

    public EffectAutoClick(float frequency, float profit, float critChance, float critProfit, bool ownCrit = false, bool claimPool = false, float diminish = 1f, Variable w = null)
    {
        Frequency = frequency;
        profit_mod = profit;
        this.critChance = critChance;
        this.critProfit = critProfit;
        this.ownCrit = ownCrit;
        this.claimPool = claimPool;
        diminishing = diminish;
        this.w = w;
    }

    public override void Apply()
    {
        applied = true;
        timer = 0;
    }

    public override void Delete()
    {
        applied = false;
    }

    public override void Update()
    {
        if (!applied) return;
        timer += Time.deltaTime * Frequency;
        while (timer >= 1)
        {
            timer -= 1;
            click();
        }
    }

    private void click()
    {
        GameManager gm = GameManager.Instance;
        Orb orb = gm.Orb;
        BigNumber profit = orb.autoclick_profit.Value * profit_mod * bonusProfit;
        if (w != null) profit *= w.Value;
        profit = ApplyEfficiency(profit);
        BigNumber chance = ownCrit ? critChance : critChance * orb.crit_chance.Value;
        if (UnityEngine.Random.Range(0f, 100f) < chance)
            profit *= 1 + (ownCrit ? critProfit : critProfit * orb.crit_profit.Value);
        gm.ManaChange(profit);
        Statistic.AutoClicks.Change(1);
        Statistic.Change(Statistic.AutoClicksTotal, 1);

        ScrollPanel scrolls = gm.Scrolls;
        float shards = scrolls.ClickProgress.ValueFloat * ShardDrop;
        if (claimPool)
        {
            shards += scrolls.ManualClickShardsPool;
            scrolls.ManualClickShardsPool = 0;
        }
        if (shards > 0) scrolls.FillScrolls(shards, false);
        if (PetClick && PetExp != 0 && gm.CurrentPet.Pet != null) gm.CurrentPet.Pet.AddExp(PetExp);

        if (orb.OnAutoClick != null) orb.OnAutoClick();
        if (onClick != null) onClick();
    }
}
