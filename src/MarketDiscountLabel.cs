/*
 * Lists every discounted item with its percentage and counts down the remaining sale time once per
 * real second. The label text is built when the widget is enabled.
 */
using UnityEngine;
using TMPro;
using System.Linq;
using System.Text;

public class MarketDiscountLabel : MonoBehaviour {

    public TextMeshProUGUI timeLeft;

    public TextMeshProUGUI stuff;

    public Discounts discounts;

    public float timer;

    void OnEnable()
    {
        if (discounts.current == null)
            return;
        StringBuilder sb = new StringBuilder();
        foreach (var item in discounts.current.items)
        {
            sb.Append(item.name);
            sb.Append(" -");
            sb.Append(item.discount);
            sb.Append("%     ");
        }
        stuff.text = sb.ToString();
        UpdateTime();
    }

    void Update()
    {
        // Dividing by timeScale undoes game-speed scaling, so deltaTime 0.04 at speed 2 adds 0.02.
        // Subtracting 1 keeps the leftover fraction, and a frame counts at most one second.
        timer += Time.timeScale == 0 ? Time.deltaTime : Time.deltaTime / Time.timeScale; 
        if (timer > 1)
        {
            timer--;
            discounts.current.seconds_left--;
            UpdateTime();
        }
    }

    void UpdateTime()
    {
        timeLeft.text =  Statistic.time_to_string(discounts.current.seconds_left, true);
    }
}
