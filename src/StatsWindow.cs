/*
 * The stats window (GameManager.StatsWindow): a row for each class with its played time and its
 * share of all classes' played time. Open fills the rows and shows it; Escape closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsWindow : MonoBehaviour
{
    public List<ClassPlayedTimeStats> Rows;

    public void Open()
    {
        var heroes = GameManager.Instance.CurrentHero.HeroPanel.Heroes;
        ulong total = 0;
        foreach (var hero in heroes) total += Statistic.GetClassPlayedTime(hero.HeroName);

        for (int i = 0; i < heroes.Count; i++)
        {
            if (i == Rows.Count)
            {
                var row = new GameObject(heroes[i].HeroName.ToString()).AddComponent<ClassPlayedTimeStats>();
                row.transform.SetParent(transform);
                Rows.Add(row);
            }
            Rows[i].UpdateVaues(heroes[i].HeroName, total);
        }
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }
}
