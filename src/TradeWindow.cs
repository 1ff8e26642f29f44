/*
 * Owns the amount and rate that both frames share. Init creates the rate of 3, registers it in the
 * game context and hands it to both frames; Open gives each frame the craft manager before showing
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TradeWindow : MonoBehaviour
{
    public TradeFrame left;
    public TradeFrame right;
    public Sprite[] icons;
    public Button AcceptButton;

    public int amount = 1;
    private VariableInt tradeRate;

    public void Init()
    {
        tradeRate = new VariableInt(3);
        GameContext.ContextAddResource("TradeRate", tradeRate);
        left.tradeRate = tradeRate;
        right.tradeRate = tradeRate;
    }

    public void Open()
    {
        left.manager = GameManager.Instance.Craft;
        right.manager = GameManager.Instance.Craft;
        this.gameObject.SetActive(true);
    }

    public void Accept()
    {
        // Accept takes rate times amount from the left resource and adds amount to the right one.
        GameManager.Instance.Craft.map[left.key].Change(-tradeRate.ValueInt * amount);
        GameManager.Instance.Craft.map[right.key].Change(amount);
        GameManager.Instance.Craft.window.UpdateLabels();
        // The amount resets to 1 before the frames refresh, so their labels and buttons reflect
        // the new stock.
        amount = 1;
        left.UpdateLabel();
        right.UpdateLabel();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
