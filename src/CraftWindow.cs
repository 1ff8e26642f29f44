/*
 * The equipment window (CraftManager.window): the doll, the dust experiments, the resource labels,
 * the tier names and the tip. It opens from paragon level 8, when no challenge forbids items;
 * the doll shows the slots open at this paragon level, the experiments show from level 22.
 */
using TMPro;
using UnityEngine;

public class CraftWindow : MonoBehaviour
{
    public string[] TierNames = { "Common", "Uncommon", "Rare", "Epic", "Legendary" };
    public ItemsDoll doll;
    public DustGambling gambling;
    public CreateNew create;
    public ItemGridController grid;
    public TradeWindow trade;
    public FlexTip tip;

    public TextMeshProUGUI red;
    public TextMeshProUGUI green;
    public TextMeshProUGUI blue;
    public TextMeshProUGUI yellow;
    public TextMeshProUGUI dust;

    private Vector2 offset = new Vector2(1.5f, 0);

    public void Open()
    {
        if (!CheckAvailable())
            return;
        foreach (ItemSlot slot in doll.Slots)
            slot.gameObject.SetActive(doll.SlotIsAvailable(slot.Key));
        gambling.gameObject.SetActive(GameManager.Instance.Paragon.EnchantingIsAvailable);
        UpdateLabels();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        CloseTip();
        gameObject.SetActive(false);
    }

    public bool CheckAvailable()
    {
        Challenge challenge = GameManager.Instance.ChallengeManager.ActiveChallenge;
        return GameManager.Instance.Paragon.ItemsIsAvailable && (challenge == null || challenge.Rules.Items);
    }

    public void UpdateLabels()
    {
        CraftManager craft = GameManager.Instance.Craft;
        red.text = craft.Red.ValueInt.ToString();
        green.text = craft.Green.ValueInt.ToString();
        blue.text = craft.Blue.ValueInt.ToString();
        yellow.text = craft.Yellow.ValueInt.ToString();
        dust.text = craft.EnchantingDust.Value.ToReadableString("F0");
        create.UpdateLabels();
    }

    public void OpenTip(string text, Transform target, Vector2 offset, float width)
    {
        tip.SetText(text, target, new Vector3(offset.x, offset.y, 0), width);
    }

    /// <summary>An item's tip: its preview, and a weapon's ability with its charges.</summary>
    public void OpenTip(Item item, Transform target)
    {
        string text = item.Preview();
        if (item is Weapon)
            text += "\n" + (item as Weapon).GetDescription();
        OpenTip(text, target, offset, 400);
    }

    public void CloseTip()
    {
        tip.Close();
    }
}
