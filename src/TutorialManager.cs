/*
 * Reveals the main interface in four steps as the player makes first progress. Stage 1 hides the
 * top panel, the building list and the menu pages. Later stages show them again on the first
 * all-time mana, on session mana above 5, and on the first building or exile. Stage 4 then
 * disables the object, and enabling it again always restarts at stage 1.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public Animator buildings;
    public Animator top_panel;

    public Animator[] pages;
    public GameObject[] menu_pages;
    bool init;
    int stage;

    private void OnEnable()
    {
        init = true;
        stage_1();
    }

    private void Update()
    {
        if (!init) return;

        // Players with more than one mystery skip straight to the end, firing every reveal trigger
        // in the same frame.
        if(Reborn.Souls.Value > 1)
        {
            stage_2();
            stage_3();
            stage_4();
            off();

            return;
        }

        // At most one stage advances per frame, and stage 4 ends the tutorial on the frame after
        // it is reached.
        switch (stage)
        {
            case 1:
                if (Statistic.ManaAllTime.Value > 0)
                {
                    stage_2();
                }
                break;
            case 2:
                if (Statistic.ManaSession.Value > 5)
                {
                    stage_3();
                }
                break;
            case 3:
                if (Statistic.TotalBuildings.ValueInt > 0 || Reborn.Souls.Value > 0)//first exile
                {
                    stage_4();
                }
                break;
            case 4:
                off();
                break;
        }
    }

    void stage_1()
    {
        buildings.SetTrigger("off");
        top_panel.SetTrigger("off");

        foreach (var item in menu_pages)
        {
            item.SetActive(false);
        }

        foreach (var item in pages)
        {
            item.SetTrigger("off");
        }

        // A fresh game with no buildings forces the buy amount to single purchases.
        if (Statistic.TotalBuildings.ValueInt == 0)
        {
            GameManager.Instance.BuyPack = 1;
            GameManager.Instance.MultyBuy.SetState(GameManager.Instance.BuyPack);
        }

        stage = 1;
    }

    void stage_2()
    {
        top_panel.SetTrigger("on");
        stage = 2;
    }
    void stage_3()
    {
        buildings.SetTrigger("on");
        stage = 3;
    }
    void stage_4()
    {
        foreach (var item in menu_pages)
        {
            item.SetActive(true);
        }

        foreach (var item in pages)
        {
            item.SetTrigger("on");
        }
        stage = 4;
    }

    void off()
    {
        init = false;
        gameObject.SetActive(false);
    }
}
