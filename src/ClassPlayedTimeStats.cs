/*
 * Fills one stats row for a hero class with its icon, its name, its played time and its share of
 * all played time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClassPlayedTimeStats : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Time;
    public TextMeshProUGUI Part;

    public void UpdateVaues(HeroesNames key, ulong totalTime)
    {
        var choose = GameManager.Instance.CurrentHero.HeroPanel.Heroes.Find(x => x.HeroName == key);
        Icon.sprite = choose.ClassIcon;
        Name.text = choose.Hero.Name;

        var time = Statistic.GetClassPlayedTime(choose.HeroName);
        Time.text = Statistic.time_to_string(time, false);
        // Share in percent: 30 of 120 units shows 25.00%.
        Part.text = (((double)time) / totalTime * 100).ToString("F2") + "%";
    }
}
