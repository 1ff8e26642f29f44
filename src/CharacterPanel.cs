/*
 * Fills a character summary panel from the game manager each time it opens: button availability
 * from paragon unlocks, hero and pet portraits, paragon level, attribute levels, equipped items
 * and crafting resources. Links to the pet, journal and equipment panels call Close first. Close
 * also closes the hero and attribute panels, so the links to those two panels only deactivate this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CharacterPanel : MonoBehaviour
{
    public Button HeroButton;
    public Button PetButton;
    public Button Journal;
    public Button AttributePanel;
    public Button Equipment;

    public PortraitFrame Hero;
    public Image Pet;

    public TextMeshProUGUI Paragon;
    public TextMeshProUGUI Attributes;

    public List<ItemSlot> Slots;
    public List<TextMeshProUGUI> ResourceLabels;

    public GameObject FadeAttributes;
    public GameObject FadeEquipment;

    public DisableCanvas canvas;

    void Update()
    {
        // Escape closes the panel on any frame it is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public void UpdateShow()
    {
        GameManager g = GameManager.Instance;

        HeroButton.interactable = g.CurrentHero.HeroPanel.isAvailableToOpen();

        PetButton.interactable = g.CurrentPet.AvailableToChange;

        AttributePanel.interactable = g.Paragon.AttributesIsAvailable;
        // Each fade overlay shows exactly when its matching button is disabled.
        FadeAttributes.SetActive(!AttributePanel.interactable);

        Equipment.interactable = g.Paragon.ItemsIsAvailable;
        FadeEquipment.SetActive(!Equipment.interactable);

        Hero.UpdateFrame(GameManager.Instance.CurrentHero.Portrait.Portrait);
        Pet.enabled = (g.CurrentPet.Pet != null);
        Pet.sprite = g.CurrentPet.Portrait.sprite;

        // Level 0 is shown as a dash instead of a number.
        if (g.Paragon.Level == 0)
        {
            Paragon.text = "Paragon Level: -";
        }
        else
        {
            Paragon.text = "Paragon Level: " + g.Paragon.Level;
        }

        var sb = new System.Text.StringBuilder();
        //значения амт происходят отсюда. 
        sb.AppendLine(g.AttributeManager.Panel.intelligence.parameter.Level.ValueInt.ToString());
        // One level per line in this fixed order, so the lines of Attributes.text follow this
        // sequence.
        sb.AppendLine(g.AttributeManager.Panel.insight.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.spellcraft.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.wisdom.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.dominance.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.patience.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.mastery.parameter.Level.ValueInt.ToString());
        sb.AppendLine(g.AttributeManager.Panel.empathy.parameter.Level.ValueInt.ToString());

        Attributes.text = sb.ToString();

        //Если Category имеет слоты - ищем их в панели
        //Если Category не имеет слотов - оставляем слоты неактивными

        var doll = g.Craft.window.doll;
        var avaliables = doll.Slots;

        // Every slot is cleared first, so a slot with no matching doll entry stays empty.
        foreach (ItemSlot s in Slots)
        {

            s.ClearVisual();
        }

        foreach (var pair in avaliables)
        {
            //Визуал присваивается только доступным слотам
            var slot = Slots.Find(x => x.Key == pair.Key);
            // Slots that the doll marks unavailable are hidden rather than filled.
            if (!doll.SlotIsAvailable(slot.Key))
            {
                slot.gameObject.SetActive(false);
                continue;
            }
            else
            {
                slot.ShowItem(pair.Item);
            }
        }

        // Without the matching paragon unlock, the labels show 0 instead of the stored amounts.
        if (GameManager.Instance.Paragon.ItemsIsAvailable)
        {
            ResourceLabels[0].text = g.Craft.Red.Value.ToReadableString("F2");
            ResourceLabels[1].text = g.Craft.Green.Value.ToReadableString("F2");
            ResourceLabels[2].text = g.Craft.Blue.Value.ToReadableString("F2");
            ResourceLabels[3].text = g.Craft.Yellow.Value.ToReadableString("F2");
        }
        else
        {
            ResourceLabels[0].text = 0.ToString();
            ResourceLabels[1].text = 0.ToString();
            ResourceLabels[2].text = 0.ToString();
            ResourceLabels[3].text = 0.ToString();
        }

        if (g.Paragon.EnchantingIsAvailable)
        {
            ResourceLabels[4].text = g.Craft.EnchantingDust.Value.ToReadableString("F2");
        }else
        {
            ResourceLabels[4].text = 0.ToString();
        }
    }

    public void Open()
    {
        GameManager.Instance.CurrentHero.HeroPanel.Close();
        GameManager.Instance.AttributeManager.Panel.Close();
        // Refreshes before showing, so the panel never appears with values from its last opening.
        UpdateShow();
        gameObject.SetActive(true);

        canvas.On();
    }

    public void Close()
    {
        gameObject.SetActive(false);

        GameManager.Instance.CurrentHero.HeroPanel.Close();
        GameManager.Instance.AttributeManager.Panel.Close();
    }

    public void OpenChangeClass()
    {
        GameManager.Instance.CurrentHero.HeroPanel.Open();
        // Deactivates only this object, because Close would also close the hero panel just opened.
        gameObject.SetActive(false);
    }

    public void OpenChangePet()
    {
        Close();
        GameManager.Instance.CurrentPet.PetPanel.Open();
    }

    public void OpenAttributes()
    {
        GameManager.Instance.AttributeManager.Panel.Open();
        // Deactivates only this object, because Close would also close the attribute panel just
        // opened.
        gameObject.SetActive(false);
    }

    public void OpenJournal()
    {
        Close();
        GameManager.Instance.ChallengeManager.journal.Open();
    }

    public void OpenEquipment()
    {
        // When the craft window is not available, this panel stays open.
        if (!GameManager.Instance.Craft.window.CheckAvailable())
        {
            return;
        }

        Close();
        GameManager.Instance.Craft.window.Open();
    }
}
