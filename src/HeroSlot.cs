/*
 * The current hero (GameManager.CurrentHero): the class chosen, its level, experience, ability
 * power and played time, the class list, the portrait, the tip and quote labels, and the
 * selection events. Each game second counts the played time (of this class in this run, and of
 * each class in all, "Time.<class>"), recounts experience and level, and unlocks the classes
 * whose required classes are unlocked and whose conditions hold; every frame runs the class's
 * update. Pointing at the hero shows the class's tip.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class HeroSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Hero Hero;
    public HeroPanel HeroPanel;

    public VariableInt Level;
    public VariableBignumber HeroExp;
    public VariableBignumber ClassBonusStacks;
    public VariableComplex AbilityPower;
    public VariableComplex APSpeed;
    public VariableComplex ExpBoost;
    public VariableComplex ExpManaSources;
    public VariableComplex StartingLevel;
    public VariableInt PlayedTime;
    public VariableInt SkipedPlayedTime;

    public Action OnPreSelect, OnSelect;

    public TextMeshProUGUI Tip;
    public TextMeshProUGUI Quote;
    public TextMeshProUGUI ClassLabel;
    public PortraitFrame Portrait;

    private Dictionary<HeroesNames, VariableInt> class_time;

    void Awake()
    {
        Level = new VariableInt(1);
        HeroExp = new VariableBignumber(0);
        ClassBonusStacks = new VariableBignumber(0);
        AbilityPower = new VariableComplex(1);
        APSpeed = new VariableComplex(1);
        ExpBoost = new VariableComplex(1);
        ExpManaSources = new VariableComplex(1);
        StartingLevel = new VariableComplex(1);
        PlayedTime = new VariableInt(0);
        SkipedPlayedTime = new VariableInt(0);

        add(ResourceHero.Level, Level);
        add(ResourceHero.Exp, HeroExp);
        add(ResourceHero.Time, PlayedTime);
        add(ResourceHero.AbilityPower, AbilityPower);
        add(ResourceHero.StackBonus, ClassBonusStacks);
        add(ResourceHero.ExpBoost, ExpBoost);
        add(ResourceHero.ExpMS, ExpManaSources);
        add(ResourceHero.APSpeed, APSpeed);

        class_time = new Dictionary<HeroesNames, VariableInt>();
        foreach (HeroesNames key in Enum.GetValues(typeof(HeroesNames)))
        {
            if (key == HeroesNames.None) continue;
            class_time[key] = new VariableInt(0);
            GameContext.ContextAddResource("Time." + key, class_time[key]);
        }

        Tip.transform.parent.gameObject.SetActive(false);
        Quote.transform.parent.gameObject.SetActive(false);
    }

    private void add(ResourceHero key, Variable variable)
    {
        GameContext.ContextAddResource(ResourceType.Hero + "." + key, variable);
    }

    /// <summary>
    /// Creates the classes and starts as the Apprentice. The second's count comes before the
    /// classes' own handlers, so their bonuses see this second's time and level.
    /// </summary>
    public void Init()
    {
        HeroPanel.Init();
        Statistic.TimeSession.OnChange += second;
        SetHero(HeroesNames.Apprentice);
    }

    /// <summary>
    /// Makes the class given the current one: the old class's effects go, the played time of this
    /// class starts again, the new class's effects apply, with its orb and spells.
    /// </summary>
    public void SetHero(HeroesNames key)
    {
        if (Hero != null)
        {
            if (OnPreSelect != null) OnPreSelect();
            Hero.DisableAll();
        }

        Hero = HeroPanel.HeroMap[key];
        PlayedTime.SetValue(0);
        SkipedPlayedTime.SetValue(0);
        Hero.ApplyEffects();

        Orb orb = GameManager.Instance.Orb;
        if (orb.Custom != null) orb.Custom.SetActive(false);
        MonoBehaviour custom = HeroPanel.Find(key).Orb;
        orb.Custom = custom == null ? null : custom.gameObject;
        if (orb.Custom != null) orb.Custom.SetActive(true);

        GameManager.Instance.SpellBook.ChangeSpellSet();
        show();

        if (OnSelect != null) OnSelect();
    }

    void Update()
    {
        if (Hero != null) Hero.update();
    }

    private void second()
    {
        PlayedTime.Change(1);
        class_time[Hero.NameKey].Change(1);

        int level = Level.ValueInt;
        Hero.UpdateExp();
        if (Level.ValueInt > level)
        {
            if (Level.Value > Statistic.HeroMaxLevelAllTime.Value) Statistic.HeroMaxLevelAllTime.SetValue(Level.Value);
            Hero.quotes.onLevelUp();
        }

        HeroPanel.CheckUnlock();
        show();
    }

    private void show()
    {
        ClassLabel.text = Hero.Name + ", level " + Level.ValueInt;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Tip.text = Hero.Tips_text();
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>Levels mana sources through upOne for the time given, one each period().</summary>
    public void UpBuilding(float time, Func<int> period, Func<bool> upOne)
    {
        if (period == null)
        {
            upOne();
            return;
        }
        for (int p = period(); time >= p; p = period())
        {
            if (!upOne()) return;
            time -= p;
        }
    }
}
