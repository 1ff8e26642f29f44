/*
 * Polls the manager every frame, so the button is clickable only while CanBuy returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAllButton : MonoBehaviour
{
    public Button button;
    public UpgradeManager manager;

    void Update()
    {
        button.interactable = manager.CanBuy();
    }
}
