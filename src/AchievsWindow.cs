/*
 * Runs the achievements window. Open caches the manager, shows the window and its canvas and
 * starts on the full list. Each tab method picks a list, turns its own switcher on and the others
 * off, then pushes the list to the scroll grid and rewrites the counter label. The showUnlocked
 * toggle decides whether unlocked entries reach the grid. Close, or Escape, hides the window,
 * turns page sorting back on and closes the shared tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class AchievsWindow : MonoBehaviour
{
    public Text Label;
    public Switcher all;
    public Switcher common;
    public Switcher souces;
    public Switcher hero;
    public Switcher pet;
    public Switcher secret;

    public DisableCanvas canvas;
    public UpgradeListAnimation page;

    [SerializeField] public AchievementScrollController scroll;
    [SerializeField] Toggle showUnlocked;
    List<Achievement> achieves;
    AchievementManager manager;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
            page.sorting.On();
        }
    }

    public void Open()
    {
        // The manager is cached on the first Open, and every tab method reads it, so Open must run
        // before any tab is chosen.
        if (manager == null)
        {
            manager = GameManager.Instance.AchievManager;
        }
        gameObject.SetActive(true);
        canvas.On();
        OpenAll();
    }

    public void Close()
    {
        canvas.Off();
        gameObject.SetActive(false);
        page.sorting.On();
        GameManager.Instance.AchievManager.Tip.Close();
    }

    public void OpenAll()
    {
        achieves = manager.AllAchievs;
        all.On();
        common.Off();
        souces.Off();
        hero.Off();
        pet.Off();
        secret.Off();
        UpdateData();
        update_label();
    }

    public void OpenCommon()
    {
        achieves = getList(AchievementGroup.Common);
        all.Off();
        common.On();
        souces.Off();
        hero.Off();
        pet.Off();
        secret.Off();
        UpdateData();
        update_label();
    }

    public void OpenSources()
    {
        achieves = getList(AchievementGroup.Sources);
        all.Off();
        common.Off();
        souces.On();
        hero.Off();
        pet.Off();
        secret.Off();
        UpdateData();
        update_label();
    }

    public void OpenClasses()
    {
        achieves = getList(AchievementGroup.Classes);
        all.Off();
        common.Off();
        souces.Off();
        hero.On();
        pet.Off();
        secret.Off();
        UpdateData();
        update_label();
    }

    public void OpenPets()
    {
        achieves = getList(AchievementGroup.Pets);
        all.Off();
        common.Off();
        souces.Off();
        hero.Off();
        pet.On();
        secret.Off();
        UpdateData();
        update_label();
    }

    public void OpenSecrest()
    {
        achieves = getList(AchievementGroup.Secrets);
        all.Off();
        common.Off();
        souces.Off();
        hero.Off();
        pet.Off();
        secret.On();
        UpdateData();
        update_label();
    }

    public void UpdateData()
    {
        if(showUnlocked.isOn)
        {
            scroll.SetData(achieves);
        }
        else
        {
            // With the toggle off, only the locked achievements are passed. FindAll builds a new
            // list, so the chosen tab list keeps all entries for the label.
            scroll.SetData(achieves.FindAll(x => x.Unlocked == false));
        }
    }

    void update_label()
    {
        // Counts over the whole tab list, not the filtered grid. For example, 4 unlocked of 10
        // reads "Unlocked 4 / 10" even while only the 6 locked ones are shown.
        int count = achieves.FindAll(x => x.Unlocked == true).Count;
        StringBuilder sb = new StringBuilder();
        sb.Append("Unlocked ");
        sb.Append(count);
        sb.Append(" / ");
        sb.Append(achieves.Count);
        Label.text = sb.ToString();
    }


    List<Achievement> getList(AchievementGroup group)
    {
        // Flattens every category in the group into one list, in category order and then row
        // order. A group with no categories gives an empty list and the label "Unlocked 0 / 0".
        var categories = manager.AchievList.FindAll(x => x.Group == group);
        var res = new List<Achievement>();

        for(int i=0; i<categories.Count; i++)
        {
            for (int n = 0; n < categories[i].Row.Count; n++)
            {
                res.Add(categories[i].Row[n]);
            }
        }

        return res;
    }
}
