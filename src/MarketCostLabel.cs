/*
 * Shows a good's price each time the label is enabled. The label shows the plain cost when no sale
 * is running or the good is not listed in it. Otherwise it shows the discounted price in color
 * next to the struck-through original.
 */
using UnityEngine;
using TMPro;
using System.Linq;

public class MarketCostLabel : MonoBehaviour {

    public TextMeshProUGUI label;
    public int cost;
    public GoodsManager.Goods key;

    void OnEnable()
    {
        var d = GameManager.Instance.Shop.discounts;
        if (d.current == null)
        {
            label.text = cost.ToString();
            return;
        }
        var item = d.current.items.FirstOrDefault(x => x.name == key.ToString());
        if(item != null)
        {
            label.text = "<color=#ffa500ff>" + GameManager.Instance.Shop.Price(key).ToString() + "</color> (<s> " + cost + " </s>)";
        }
        else
            label.text = cost.ToString();
    }
}
