/*
 * The mana orb in the middle of the screen. A manual click breaks idle mode, adds the click profit
 * (a crit, rolled against crit_chance in percent, multiplies it by 1 + crit_profit) plus its share
 * of income, counts the click, throws the click's shards with those of the shards pool, shows the
 * gain as flying text and raises OnManualClick. While the Exorcist or the Heretic holds Hallowed
 * Click charges (mega), a click spends them instead: it yields megaProfit times the charges spent
 * (all of them, raised to superPower, when Super) and keeps idle mode. Autoclicks come
 * autoclickPerSec times a second, each worth autoclick_profit.
 */
using System;
using UnityEngine;

public class Orb : MonoBehaviour
{
    public VariableComplex click_profit;
    public VariableComplex autoclick_profit;
    public VariableComplex crit_chance;
    public VariableComplex crit_profit;
    public VariableComplex percent_pps;
    public float autoclickPerSec;

    public ParticleSystem[] Passive;
    public GameObject Custom;

    public Action OnManualClick, OnAutoClick;

    // Hallowed clicks of the Exorcist and the Heretic
    public MegaClick mega;
    public Action OnMega;

    // Shards thrown by manual clicks
    public AnimatedShards AnimatedShards;

    private float autoclick_timer;

    void Awake()
    {
        click_profit = new VariableComplex(1);
        autoclick_profit = new VariableComplex(1);
        crit_chance = new VariableComplex(0);
        crit_profit = new VariableComplex(1);
        percent_pps = new VariableComplex(0);
    }

    public void Register()
    {
        GameContext.ContextAddResource(ResourceType.Click + "." + ResourceClick.Profit, click_profit);
        GameContext.ContextAddResource(ResourceType.Click + "." + ResourceClick.AutoClickProfit, autoclick_profit);
        GameContext.ContextAddResource(ResourceType.Click + "." + ResourceClick.CritChance, crit_chance);
        GameContext.ContextAddResource(ResourceType.Click + "." + ResourceClick.CritProfit, crit_profit);
        GameContext.ContextAddResource(ResourceType.Click + "." + ResourceClick.PercentPPS, percent_pps);
    }

    void OnMouseDown()
    {
        ManualClick();
    }

    public void ManualClick()
    {
        bool hallowed = mega != null && mega.megaCharges.ValueInt > 0;
        if (!hallowed) GameManager.Instance.Idle.OnClickOrb();

        BigNumber profit = click_profit.Value + GameManager.Instance.PPS.Value * percent_pps.Value;
        bool crit = UnityEngine.Random.Range(0f, 100f) < crit_chance.Value.ToFloat();
        if (crit)
        {
            profit *= 1 + crit_profit.Value;
        }
        if (hallowed)
        {
            profit *= mega.megaProfit.Value * (mega.Super ? mega.megaCharges.Value.Pow(mega.superPower) : mega.GetHC());
            mega.onMega(mega.Super);
            if (OnMega != null) OnMega();
        }
        GameManager.Instance.ManaChange(profit);
        Statistic.Clicks.Change(1);

        ScrollPanel scrolls = GameManager.Instance.Scrolls;
        AnimatedShards.ThrowShard(scrolls.ClickProgress.ValueFloat + scrolls.ManualClickShardsPool);
        scrolls.ManualClickShardsPool = 0;

        GameManager.Instance.AnimatedText.TextUp("+" + profit.ToReadableString("F0"), transform.position, crit ? Color.red : Color.white);

        if (OnManualClick != null) OnManualClick();
    }

    void Update()
    {
        if (autoclickPerSec <= 0) return;
        autoclick_timer += Time.deltaTime * autoclickPerSec;
        while (autoclick_timer >= 1)
        {
            autoclick_timer -= 1;
            GameManager.Instance.ManaChange(autoclick_profit.Value);
            Statistic.AutoClicks.Change(1);
            Statistic.Change(Statistic.AutoClicksTotal, 1);
            if (OnAutoClick != null) OnAutoClick();
        }
    }
}
