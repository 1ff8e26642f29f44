/*
 * Drives one attribute row of the points panel. It mirrors a CharacterAttribute's level into a
 * label, a fill bar and perk fade icons, and spends free points from the shared AttributeManager
 * pool when the buy button is clicked. Modifier keys choose how many points a click buys, and
 * check_available2buy trims each amount to the free points and the room left under MaxValue. Init
 * must run first, since it subscribes update to Level changes; every later level change then
 * refreshes the bar and re-evaluates which perks are active. Equipped items' requirements set a
 * cap, shown on reqBar, that Fill can invest up to.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AttributeBar : MonoBehaviour
{
    /// <summary>
    /// Level is what is displayed and what unlocks perks, while TrueLevel counts only points
    /// invested here, and the MaxValue limit on buying is checked against TrueLevel.
    /// </summary>
    public CharacterAttribute parameter;

    public TextMeshProUGUI Label;
    public TextMeshProUGUI LevelLabel;
    public Image filler;
    public Image reqBar;
    public List<Image> PerkFades;
    public Button buy;
    /// <summary>
    /// Highest requirement that equipped items place on this attribute, set by SetCap; Fill invests
    /// toward it.
    /// </summary>
    public int cap = 0;
    public TextMeshProUGUI Tip;
    

    /// <summary>
    /// Called when the panel is enabled, so button states and the requirement cap reflect changes
    /// made while it was hidden.
    /// </summary>
    public void CheckEnable()
    {
        UpdateButton();
        UpdateReqs();
    }

    public void Init()
    {
        Label.text = parameter.Key.ToString();
        parameter.Level.OnChange += update;
        update();
        // Spaces perk icons 87.45 units apart, the first at -166.05 (i=0: 87.45 - 253.5), and
        // keeps each icon's own y.
        for (int i=0;i<PerkFades.Count;i++)
        {
            PerkFades[i].transform.parent.localPosition = new Vector3(87.45f * (i + 1) - 253.5f, PerkFades[i].transform.parent.localPosition.y, 0);
        }
    }

    private void update()
    {
        LevelLabel.text = parameter.Level.ValueInt.ToString();
        // The float cast avoids integer division; e.g. level 40 of MaxValue 100 gives 0.4, and a
        // Level above MaxValue is clamped to a full bar.
        filler.fillAmount = Mathf.Clamp01(parameter.Level.ValueInt / (float)GameManager.Instance.AttributeManager.MaxValue);
        RecheckPerks();
    }

    private static float size = 310;


    public void Buy()
    {
        // A plain click buys one point; Ctrl+Shift asks for MaxValue, Shift for 25 and Ctrl for 5,
        // each trimmed by check_available2buy.
        int points = 1;
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                points = check_available2buy(GameManager.Instance.AttributeManager.MaxValue);
            }
            else
            {
                points = check_available2buy(25);
            }
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            points = check_available2buy(5);
        }
        Invest(points);
        UpdateReqs();
        update_tip();
    }

    /// <summary>
    /// Moves the points from the shared Free pool into both Level and TrueLevel, then refreshes every
    /// bar's button, since the pool changed for all of them.
    /// </summary>
    private void Invest(int points)
    {
        parameter.Level.Change(points);
        parameter.TrueLevel.Change(points);
        GameManager.Instance.AttributeManager.Free.Change(-points);
        UpdateButton();
    }

    public void ShowTip()
    {
        update_tip();
        Tip.transform.parent.position = transform.position + new Vector3(-4.8f, -0.312f, 0f);
        Tip.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns how many points a click may invest: perClick when the pool holds that many and
    /// the attribute has room, otherwise the smaller of the free points and MaxValue minus
    /// TrueLevel. Example: with MaxValue 100, Free 30, TrueLevel 90 and perClick 25, points becomes 25
    /// first and then min(30, 10) = 10.
    /// </summary>
    private int check_available2buy(int perClick= -1)
    {
        if (perClick==-1)
        {
            perClick = GameManager.Instance.AttributeManager.MaxValue;
        }
        int points = 1;
        if (GameManager.Instance.AttributeManager.Free.ValueInt >= perClick)
        {
            points = perClick;
        }
        if (GameManager.Instance.AttributeManager.Free.ValueInt < perClick
           || parameter.TrueLevel.ValueInt > (GameManager.Instance.AttributeManager.MaxValue - perClick))
        {
            points = Mathf.Min(GameManager.Instance.AttributeManager.Free.ValueInt, 
                GameManager.Instance.AttributeManager.MaxValue - parameter.TrueLevel.ValueInt);
        }
        return points;
    }

    private void update_tip()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(parameter.Key.ToString());
        sb.Append("</b>  ");
        sb.AppendLine(parameter.Level.ValueInt.ToString());
        sb.AppendLine();
        sb.AppendLine(parameter.GetDescription());
        sb.AppendLine();
        sb.Append("Total: ");
        sb.AppendLine(parameter.Preview());
        sb.AppendLine();
        // The default argument means MaxValue, so this is the Ctrl+Shift amount.
        int maxPoints = check_available2buy();
        if (maxPoints > 0)
            sb.AppendLine("Click '+' to invest 1 point.");
        sb.Append("Ctrl+Shift-click to invest ");
        sb.Append(maxPoints);
        sb.AppendLine(" point.");
        sb.Append("Shift-click to invest ");
        sb.Append(check_available2buy(25)); 
        sb.AppendLine(" point.");
        sb.Append("Ctrl-click to invest ");
        sb.Append(check_available2buy(5));
        sb.AppendLine(" point.");
        Tip.text = sb.ToString();
    }

    public void ShowPerkTip(int i)
    {
        StringBuilder sb = new StringBuilder();
        // Perk index i is 1-based here, matching PerkFades[i - 1] below; the requirement line only
        // appears while the perk is still locked.
        if (parameter.Level.ValueInt < parameter.perks[i - 1].Level)
        {
            sb.Append("Required ");
            sb.Append(parameter.Key.ToString());
            sb.Append(" ");
            sb.AppendLine(parameter.perks[i-1].Level.ToString());
            sb.AppendLine();
        }
        sb.Append(parameter.perks[i - 1].GetDescription());
        Tip.text = sb.ToString();
        Tip.transform.parent.position = PerkFades[i - 1].transform.position + new Vector3(0.78f, -0.312f, 0f);
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each bar refreshes all eight buttons, because one purchase changes the Free pool that every
    /// bar depends on; the local cap here is MaxValue, not the requirement cap field.
    /// </summary>
    public void UpdateButton()
    {
        int cap = GameManager.Instance.AttributeManager.MaxValue;
        AttributePanel panel = GameManager.Instance.AttributeManager.Panel;
        panel.intelligence.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.intelligence.parameter.TrueLevel.ValueInt < cap;
        panel.insight.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.insight.parameter.TrueLevel.ValueInt < cap;
        panel.spellcraft.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.spellcraft.parameter.TrueLevel.ValueInt < cap;
        panel.wisdom.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.wisdom.parameter.TrueLevel.ValueInt < cap;
        panel.dominance.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.dominance.parameter.TrueLevel.ValueInt < cap;
        panel.patience.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.patience.parameter.TrueLevel.ValueInt < cap;
        panel.mastery.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.mastery.parameter.TrueLevel.ValueInt < cap;
        panel.empathy.buy.interactable = GameManager.Instance.AttributeManager.Free.ValueInt > 0
            && panel.empathy.parameter.TrueLevel.ValueInt < cap;
        GameManager.Instance.AttributeManager.CheckButon();
    }

    /// <summary>
    /// Runs on every level change through update. Activate and Deactivate ignore repeat calls, so
    /// unchanged perks are not reapplied. PerkFades needs at least as many entries as perks.
    /// </summary>
    public void RecheckPerks()
    {
        for (int i = 0; i < parameter.perks.Count; i++)
        {
            if (parameter.Level.ValueInt >= parameter.perks[i].Level)
            {
                parameter.perks[i].Activate();
                PerkFades[i].enabled = false;
            }
            else
            {
                parameter.perks[i].Deactivate();
                PerkFades[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Removes the main effect and all perks without touching levels or the fade icons.
    /// </summary>
    public void OffPerks()
    {
        parameter.main_effect.Delete();
        foreach(CharacterAttribute.Perk p in parameter.perks)
        {
            p.Deactivate();
        }
    }

    public void SetCap(int cap)
    {
        this.cap = cap;
        // Shows the requirement as a fraction of MaxValue; e.g. cap 30 of 100 fills 0.3. This
        // method only switches the panel's Fill button on, and the panel's Fill is what hides it
        // again.
        reqBar.fillAmount = (float)cap / GameManager.Instance.AttributeManager.MaxValue;
        if (cap > parameter.Level.ValueInt)
            GameManager.Instance.AttributeManager.Panel.FillButton.gameObject.SetActive(true);
    }

    public void Fill()
    {
        if (cap > parameter.Level.ValueInt)
        {
            // The gap is measured from Level, including any non-invested part, while
            // check_available2buy still limits it by free points and by room left under TrueLevel.
            Invest(check_available2buy(cap - parameter.Level.ValueInt));
        }
    }

    public void UpdateReqs()
    {
        // Only occupied equipment slots are scanned; the cap becomes the highest requirement any
        // equipped item places on this attribute, or 0 when nothing is equipped.
        List<ItemSlot> slots = GameManager.Instance.Craft.window.doll.Slots.FindAll(x => x.Item != null);
        int current = 0;
        int req = 0;
        for (int i=0;i<slots.Count;i++)
        {
            req = slots[i].Item.GetReq(parameter.Level);
            if (req > current)
                current = req;
        }
        SetCap(current);
    }
}
