/*
 * Implements a hero whose bonus rests on offline production and on stacks of spent Liquid Shadow.
 * Init builds the spell list, creates the shadow energy object once and aims a SimpleEffect at
 * offline production. ApplyEffects shuts off void mana, resets the stacks and hooks update_effect
 * and UpdateOffline to the values they depend on. Polling update() then passes the stored offline
 * value to Profit.Change while idle mode is off, and its reciprocal when idle mode turns on.
 * DisableAll reverses these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text;
using Newtonsoft.Json;

public class Umbramancer : Hero
{
    /// <summary>
    /// offline holds the exact value last passed to Profit.Change, and appliedOffline says whether
    /// that value is currently in effect. RemoveOffline relies on both.
    /// </summary>
    SimpleEffect effect;
    BigNumber bonus_mult;
    bool appliedOffline;
    public ShadowEnergyManager shadowEnergy;
    BigNumber offline;

    public Umbramancer() : base()
    {

    }
    #region inits
    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Umbramancer;
        Name = NameKey.ToString();

        RequedClasses.Add(HeroesNames.Apprentice);

        LevelReq = 65;
        Feature = "Replaces Void Mana with Liquid Shadow. While Idle Mode is off, all profits receive Offline bonus. Increases Offline bonus depending on amount of Liquid Shadow spent";
        Description = "Umbramancer is a fusion of mortal spellcaster and a dark desert spirit. He controls the shadows as his own body, and can manipulate, alter and command them any way he wishes. The most common way an umbramancer utilizes shadows is 'liquify' them, turning them semi-alive and accumulate said Liquid Shadows to utilize for more complex and powerful rituals later. Their second, and way destructive talent, is a form of Pyromancy, summoning of tendril-like purplish flames, which cast no shadow. Fueled by the shadow gathered prior, these flames burn, spread and explode with terrifying power. The only drawback of the Umbramancer's mightly arsenal is the time and effort he requires to gather and renew his reserves of energy and fuel.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.OfflineTimeTotal", "86400", "Reach total offline time 1 day", false));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "1800", "Time spent with active idle mode less than 30min", false,0,true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.1.Level", "2750", "Reach amount of Mana Gems ", true));



        SpellList = new List<Spells>();
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.MagicalWeapon);
        SpellList.Add(Spells.Empower);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.ConjureManabeast);
        SpellList.Add(Spells.FlashFire);
        SpellList.Add(Spells.CriticalMass);
        SpellList.Add(Spells.CondensingShadows);
        SpellList.Add(Spells.OnyxHound);
        SpellList.Add(Spells.DayIntoNight);
        
        SpellList.Add(Spells.DancingFlame);
        SpellList.Add(Spells.SeetheInShadows);
        SpellList.Add(Spells.UmbralRage);
        SpellList.Add(Spells.Eclipse);
        SpellList.Add(Spells.ShadowsOfTheVoid);

        if(shadowEnergy == null)
        {
            // The shadow prefab is instantiated only on the first Init, and later calls reuse it.
            // It sits under the hero at a fixed local offset and stays hidden until ApplyEffects
            // activates it.
            shadowEnergy = GameObject.Instantiate<ShadowEnergyManager>(Resources.Load<ShadowEnergyManager>("shadow"));
            shadowEnergy.transform.SetParent(GameManager.Instance.CurrentHero.transform);
            shadowEnergy.transform.localPosition = new Vector3(-40, -110, 0);
            shadowEnergy.transform.localScale = Vector3.one;
            shadowEnergy.gameObject.SetActive(false);
        }
        shadowEnergy.Init();
        // A new effect aimed at offline production is built on every Init. appliedOffline is
        // cleared because nothing has yet been pushed into profit.
        effect = new SimpleEffect(GameManager.Instance.OfflineProduction);
        appliedOffline = false;
    }
    #endregion
    #region Updates

    public override void update()
    {
        // Acts only on transitions. Nothing happens while idle mode stays off with the value
        // applied, or stays on with it removed.
        if (!GameManager.Instance.Idle.IdleActive)
        {
            if (!appliedOffline)
            {
                ApplyOffline();
            }
        }
        else if (GameManager.Instance.Idle.IdleActive)
        {
            if (appliedOffline)
            {
                RemoveOffline();
            }
        }
        
    }
    private void ApplyOffline()
    {
        offline = GameManager.Instance.OfflineProduction.Value;
        GameManager.Instance.Profit.Change(0, offline);
        appliedOffline = true;
    }
    
    private void RemoveOffline()
    {
        // Passes the reciprocal of the stored value rather than of the current offline production,
        // so exactly what ApplyOffline applied is undone even if production has changed since.
        // With offline at 4, this passes 0.25.
        GameManager.Instance.Profit.Change(0, 1f / offline);
        appliedOffline = false;
    }
    private void UpdateOffline()
    {
        // Swaps the old offline value for the new one only while it is applied. Otherwise, the
        // next ApplyOffline reads the fresh value itself.
        if (appliedOffline)   
        {
            RemoveOffline();
            ApplyOffline();
        }
    }
    protected override void RecalculateExp(double starting_exp, double boost)
    {
        // Experience is a product of factors that each equal 1 when their statistic is 0. The
        // factors come from buildings scaled by ExpManaSources, clicks plus autoclicks, spell
        // casts, session mana, and clickable collects plus a thousandth of the stacks, with boost
        // scaling the counts inside the logarithms. With every statistic at 0, the building term
        // is 1 + 100 = 101, so the result equals starting_exp.
        experience.SetValue((starting_exp - 101 + ((Statistic.TotalBuildings.ValueInt * GameManager.Instance.CurrentHero.ExpManaSources.Value + 1).Pow(0.855) + 100) * (Math.Log10((Statistic.Clicks.ValueInt + Statistic.AutoClicks.ValueInt) * boost + 1) + 1) * (Math.Log(Statistic.CastSpell.ValueInt * boost + 1) / 4 + 1) * ((Statistic.ManaSession.Value + 1).Log10() + 1) * (Math.Log(((float)Statistic.ClickableCollect.ValueInt + (float)GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToUlong() / 1000) * boost + 1) / 2 + 1)));
        
    }
    #endregion
    #region Apply

    public override void ApplyEffects()
    {
        update_effect();
        UpdateOffline();
        effect.Apply();
        // Spent Liquid Shadow restarts at zero each time the class is applied. Void mana is shut
        // off: spawn rate, income and the current amount all go to zero.
        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0f);
        GameManager.Instance.BonusSpawner.DisableAll();
        GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 0;
        GameManager.Instance.VoidManaManager.Income.SetValue(0);
        GameManager.Instance.VoidMana.SetValue(0f);
        // update_effect reruns when stacks, ability power or level change, and UpdateOffline
        // reruns when offline production changes. DisableAll removes the same four handlers.
        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange += update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
        GameManager.Instance.CurrentHero.Level.OnChange += update_effect;
        GameManager.Instance.OfflineProduction.OnChange += UpdateOffline;
        shadowEnergy.Activate();
        if(quotes == null)
        {
            quotes = new UmbramancerQS();
        }
        quotes.Apply();
        GameManager.Instance.BuildCreator.SetBuilding(1, "Shadow Coal");
        // Cleared last so that the next update() call decides, from the current idle state,
        // whether to apply the offline value.
        appliedOffline = false;
    }
    public override void DisableAll()
    {
        // Void mana spawn rate and income go back to 1. Any applied offline value is divided back
        // out of profit before the stacks are cleared.
        GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 1;
        GameManager.Instance.VoidManaManager.Income.SetValue(1);
        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.Level.OnChange -= update_effect;
        GameManager.Instance.OfflineProduction.OnChange -= UpdateOffline;
        effect.Delete();
        quotes.Disable();
        shadowEnergy.Deactivate();
        GameManager.Instance.BuildCreator.SetBuilding(1, "Mana Gem");
        if (appliedOffline)
        {
            RemoveOffline();
        }
        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0f);
    }
    #endregion
    #region Update effects

    public void update_effect()
    {
        // Negative stacks are clamped to zero so the power below never receives a negative base.
        if (BigNumber.Sign(GameManager.Instance.CurrentHero.ClassBonusStacks.Value) == -1)
        {
            GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);
        }

        // Example with APSpeed 1 and GetBonusMult() at 1: 0 stacks give 1 + 1 = 2. 1000 stacks
        // give 1000^0.89 ≈ 467, times 0.025 ≈ 11.7, so bonus_mult ≈ 1 + 12.7 = 13.7.
        bonus_mult = 1 +  (1+0.0250f*(GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value).Pow(0.89f))
                            *GetBonusMult();
        effect.mult = bonus_mult;
        effect.Update();

    }
    #endregion
    #region text
    

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());

        sb.Append("Offline profits increase by ");
        sb.Append(GetBonusMult(bonus_mult));
        sb.AppendLine(". Depends on amount of Liquid Shadow spent.");
        sb.AppendLine();
        sb.Append("Liquid Shadow spent: ");
        sb.AppendLine(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString());

        sb.Append(AdditionalDescription());

        return sb.ToString();
    }

    public override string Description_text()
    {

        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.Append("</b>");
        sb.AppendLine();
        sb.AppendLine();


        sb.AppendLine("Requires: ");

        if (RequedClasses.Count > 0)
        {
            sb.Append("Class ");
            foreach (HeroesNames heroName in RequedClasses)
            {
                sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(heroName).Hero.Name);
                sb.Append(" ");
            }
        }
        sb.AppendLine();
        sb.Append("Level ");
        sb.AppendLine(LevelReq.ToString());

        if (!Unlocked)
        {
            foreach (ConditionUnlock c in Conditions2Unlock)
            {
                sb.AppendLine(c.Preview());
            }
        }
        sb.AppendLine();
        sb.AppendLine("Increase profits with Liquid Shadow spent.");
        sb.AppendLine();
        sb.Append(Description);

        return sb.ToString();
    }
    #endregion
}
