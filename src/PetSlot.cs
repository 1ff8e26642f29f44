/*
 * The current companion (GameManager.CurrentPet): the companion chosen, its level, ability power
 * and played time, the companion list, the portrait and the ability bar. Awake creates the
 * Variables; Init registers them under the "Pet." keys and fills the list. Each frame the chosen
 * companion's update runs; each game second its played time grows. A blocked slot (a forced
 * companion or a challenge rule) refuses any change. Hovering the companion shows its tip and its
 * ability's progress.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PetSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Pet Pet;
    public PetPanel PetPanel;

    public VariableInt Level;
    public VariableComplex ExpBonus;
    public VariableComplex AbilityPower;
    public VariableComplex AbilityPowerT1;
    public VariableComplex AbilityPowerT2;
    public VariableComplex ChargeAbilityBoost;
    public VariableInt StartingLvl;
    public VariableBignumber MaxLevelAllTime;
    public VariableInt PlayedTime;
    public VariableInt SkipedPlayedTime;

    public bool AvailableToChange = true;

    public Image Portrait;
    public GameObject Ability;
    public Image AbilityFiller;
    public TextMeshProUGUI Tip;

    void Awake()
    {
        Level = new VariableInt(0);
        ExpBonus = new VariableComplex(1);
        AbilityPower = new VariableComplex(1);
        AbilityPowerT1 = new VariableComplex(1);
        AbilityPowerT2 = new VariableComplex(1);
        ChargeAbilityBoost = new VariableComplex(1);
        StartingLvl = new VariableInt(0);
        MaxLevelAllTime = new VariableBignumber(0);
        PlayedTime = new VariableInt(0);
        SkipedPlayedTime = new VariableInt(0);

        Tip.transform.parent.gameObject.SetActive(false);
    }

    public void Init()
    {
        register(ResourcePet.BonusExp, ExpBonus);
        register(ResourcePet.MaxLevelAllTime, MaxLevelAllTime);
        register(ResourcePet.Time, PlayedTime);
        register(ResourcePet.AbilityPower, AbilityPower);
        register(ResourcePet.AbilityPowerT1, AbilityPowerT1);
        register(ResourcePet.AbilityPowerT2, AbilityPowerT2);
        register(ResourcePet.StartingLvl, StartingLvl);
        register(ResourcePet.Level, Level);
        register(ResourcePet.ChargeAbility, ChargeAbilityBoost);

        Ability.SetActive(false);
        PetPanel.Init();
        Statistic.TimeSession.OnChange += second;
    }

    private void register(ResourcePet key, Variable value)
    {
        GameContext.ContextAddResource(ResourceType.Pet + "." + key, value);
    }

    void Update()
    {
        if (Pet == null)
            return;

        Pet.update();
    }

    private void second()
    {
        if (Pet != null)
            PlayedTime.Change(1);
    }

    /// <summary>Takes the old companion's effects away and applies the new one's.</summary>
    public void SetPet(PetNames key)
    {
        if (!AvailableToChange)
            return;

        PetChoose choose = PetPanel.Pets.Find(x => x.Pet.NameKey == key);
        if (choose.Pet == Pet)
            return;

        if (Pet != null)
            Pet.DisableAll();

        Pet = choose.Pet;
        Portrait.sprite = choose.Portrait;
        Level.SetValue(Pet.Level.ValueInt);
        Pet.ApplyEffects();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Pet == null)
            return;
        Tip.text = Pet.Tips_text() + "\n" + Pet.Progress_Text();
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    public void Block()
    {
        AvailableToChange = false;
    }

    public void Unblock()
    {
        AvailableToChange = true;
    }

    /// <summary>The exile: every companion loses its experience.</summary>
    public void Restart()
    {
        foreach (PetChoose choose in PetPanel.Pets)
            choose.Pet.ResetExp();
    }
}
