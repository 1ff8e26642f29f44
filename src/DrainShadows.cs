/*
 * Drains shadow energy once per second while the spell runs. Apply caches the shadow energy
 * resource and restarts the timer. Update spends the cost each second, and it stops the spell
 * through its scroll when the energy runs out or the resource was never found.
 */
using UnityEngine;

public class DrainShadows : IEffect
{
    public Spells key;
    public BigNumber a;
    public BigNumber m;
    public Variable param;
    private float timer;
    private bool applied;
    private VariableBignumber shadows;

    public DrainShadows(Spells _key, BigNumber _a, BigNumber _m, Variable _param = null)
    {
        key = _key;
        a = _a;
        m = _m;
        param = _param;
        applied = false;
    }

    public void Apply()
    {
        if (shadows == null)
        {
            shadows = GameContext.GetResource("Shadow.ShadowEnergy") as VariableBignumber;
        }
        if (shadows == null)
        {
            return;
        }
        timer = 0;
        applied = true;
    }

    public void SetEfficiency(Variable eff = null)
    {
    }



    public void Delete()
    {
        applied = false;
    }



    public void Update()
    {
        if(shadows == null)
        {
            StopSpell();
            return;
        }

        // Only one tick fires per frame. Subtracting 1 instead of zeroing the timer keeps the
        // leftover fraction of a second.
        if(timer >= 1)
        {
            timer--;
            BigNumber valueToSpend = Cost();
            HeroSlot hero = GameManager.Instance.CurrentHero;
            // When there is too little energy, the remainder is drained and the spell stops, so
            // with a cost of 11 and 7 energy, 7 is drained. Only Umbramancer and Desolator heroes
            // turn drained energy into class bonus stacks.
            if (shadows.Value < valueToSpend)
            {
                BigNumber remaining = shadows.Value;
                shadows.Change(-remaining);
                if (hero.Hero.NameKey == HeroesNames.Umbramancer || hero.Hero.NameKey == HeroesNames.Desolator)
                {
                    hero.ClassBonusStacks.Change(remaining);
                }
               
                StopSpell();
            }
            else
            {
                shadows.Change(-valueToSpend);
                if (hero.Hero.NameKey == HeroesNames.Umbramancer || hero.Hero.NameKey == HeroesNames.Desolator)
                {
                    hero.ClassBonusStacks.Change(valueToSpend);
                }
            }
        }
        timer += Time.deltaTime;
    }

    public string Preview(string key = "") => Cost().ToReadableString("F2");

    /// <summary>
    /// Cost is a, plus m times param when param is set, so a=5, m=2 and param=3 give 11.
    /// </summary>
    BigNumber Cost()
    {
        var val = a;
        if (param != null)
        {
            val += m * param.Value;    
        }
        return val;
    }

    private void StopSpell()
    {
        var scroll = GameManager.Instance.Scrolls.Scrolls.Find(x => x.spell != null && x.spell.NameKey == key);
        if (scroll != null)
            scroll.StopAction();
    }
}
