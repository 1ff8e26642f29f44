/*
 * A button that walks the building list and buys each building in turn, one per frame, either top
 * to bottom or in reverse. A left click or the matching arrow key starts a pass, and calling
 * Activate while a pass runs stops it. A right click toggles an automatic mode, available from VIP
 * tier 5, that starts a pass every real-time second. Turning that mode on also switches off the
 * paired instance in another, so only one direction runs automatically.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AutoBuyMode : MonoBehaviour, IPointerClickHandler
{
    MultipleBuy multi;
    List<BuildingVisual> buildings;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Image on;
    [SerializeField]
    public AutoBuyMode another;

    /// <summary>
    /// The running pass, or null when idle; the coroutines set it back to null when they finish.
    /// </summary>
    System.Collections.IEnumerator buy;
    bool isAuto;
    float timer;
    public bool TopToBottom = true;

    private void Awake()
    {
        multi = GameManager.Instance.MultyBuy;
        buildings = GameManager.Instance.Buildings;
    }

    public void Activate()
    {
        if (buy != null)
        {
            StopAllCoroutines();
            buy = null;
            return;
        }

        if (TopToBottom)
        {
            buy = buying(buildings);
        }
        else
        {
            buy = buyingReversed(buildings);
        }
        StartCoroutine(buy);
    }

    public void Auto()
    {
        if (GameManager.Instance.Shop.VipTier < 5) return;
        
        isAuto = !isAuto;
        on.enabled = isAuto;
        // Setting the timer to 1 makes the first automatic pass start on the next frame.
        timer = 1;
        if (isAuto && another.isAuto)
        {
            another.Auto();
        }
    }

    private void Update()
    {
        if(buy == null && TopToBottom && Input.GetKey(KeyCode.DownArrow))
        {
            Activate();
        }

        if (buy == null && !TopToBottom && Input.GetKey(KeyCode.UpArrow))
        {
            Activate();
        }

        if (!isAuto || Time.timeScale == 0) return;

        // Dividing by timeScale counts real seconds, so speed-ups do not make passes more
        // frequent. If a pass is still running when the second elapses, this call stops it
        // instead.
        timer += Time.deltaTime / Time.timeScale;
        if (timer >= 1)
        {
            Activate();
            timer = 0;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Activate();
        }
        else if(eventData.button == PointerEventData.InputButton.Right)
        {
            Auto();
        }
    }

    IEnumerator<YieldInstruction> buying(List<BuildingVisual> list)
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            var item = buildings[i];
            item.Buy();
            // Waiting a frame between buys spreads the purchases over several frames.
            yield return null;
        }
        buy = null;
    }

    IEnumerator<YieldInstruction> buyingReversed(List<BuildingVisual> list)
    {
        for (int i = buildings.Count - 1; i >= 0; i--)
        {
            var item = buildings[i];
            item.Buy();
            yield return null;
        }
        buy = null;
    }

    /// <summary>
    /// Sorts by ascending Cost; the reverse comparer below sorts by descending cost_current.
    /// </summary>
    int CompareItemByCost(BuildingVisual x, BuildingVisual y)
    {
        if (x.building.Cost == y.building.Cost)
        {
            return 0;
        }
        else if (x.building.Cost > y.building.Cost)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    int CompareItemByCostRevert(BuildingVisual x, BuildingVisual y)
    {
        if (x.building.cost_current == y.building.cost_current)
        {
            return 0;
        }
        else if (x.building.cost_current > y.building.cost_current)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
