/*
 * Clicks the orb by itself Frequency times a second (companions, summoning spells, weapons, the
 * VIP auto-click), with its own or the orb's crits, companion experience and shards per click.
 */
using System;

public class EffectAutoClick : EffectDiminishing
{
    public float Frequency;
    public bool PetClick;
    public float PetExp;
    public float ShardDrop;
    public float profit_mod;
    public BigNumber bonusProfit;
    public Action onClick;

    public EffectAutoClick(float frequency, float profit, float critChance, float critProfit, bool ownCrit = false, bool claimPool = false, float diminish = 1f, Variable w = null)
    {
        // gap: issue 4
        Frequency = frequency;
    }
}
