/*
 * A cell of the upgrade grid: shows one upgrade; a click buys it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeVisual : MonoBehaviour, IPointerClickHandler
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Cost;
    public Image Icon;

    Upgrade upgrade;

    /// <summary>
    /// Fills the cell from the upgrade and keeps it for the click. Resources.Load returns null for
    /// an unknown Sprite path, leaving the icon empty.
    /// </summary>
    public void SetUpgrade(Upgrade upgrade)
    {
        this.upgrade = upgrade;
        Name.text = upgrade.Name;
        Cost.text = upgrade.Cost.ToReadableString("F0");
        Icon.sprite = UnityEngine.Resources.Load<Sprite>(upgrade.Sprite);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only a left click buys. The bool from Buy is ignored, so an upgrade that is already
        // bought or cannot be paid for leaves the cell unchanged.
        if (eventData.button == PointerEventData.InputButton.Left)
            GameManager.Instance.UpgradeManager.Buy(upgrade);
    }
}
