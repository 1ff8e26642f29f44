/*
 * Shows one paragon entry (name, requirement text, description, and a ribbon marking it unlocked)
 * and applies or removes an optional effect. Init fills it, Preview writes the requirement text,
 * CheckUnlock sets Unlocked from the conditions, and Activation and Deactivation toggle the
 * effect.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ParagonUI : MonoBehaviour
{
    public TextMeshProUGUI name_label;
    public TextMeshProUGUI req_label;
    public TextMeshProUGUI des_label;
    public Image ribbon;

    public bool Unlocked = false;

    public List<ConditionUnlock> reqs2unlock;
    public IEffect effect;
    /// <summary>
    /// Guards the effect so Apply and Delete alternate: repeated Activation or Deactivation calls
    /// do nothing.
    /// </summary>
    bool activated = false;

    public void Init(string _name, List<ConditionUnlock> unlock, string description, IEffect e = null)
    {
        name_label.text = _name;
        reqs2unlock = unlock;
        des_label.text = description;
        effect = e;
        ribbon.enabled = false;
    }

    public void Preview()
    {
        if (reqs2unlock.Count > 1)
        {
            StringBuilder s = new StringBuilder();
            foreach (ConditionUnlock c in reqs2unlock)
                s.Append(c.Preview());
            req_label.text = s.ToString();
        }
        else
            req_label.text = reqs2unlock[0].Preview();
    }

    public void CheckUnlock()
    {
        // Unlocked only if every condition passes. The loop stops at the first failure, and an
        // empty list counts as unlocked.
        bool unlock = true;
        foreach (ConditionUnlock c in reqs2unlock)
        {
            if (c.Check() == false)
            {
                unlock = false;
                break;
            }
        }
        Unlocked = unlock;
        ribbon.enabled = Unlocked;
    }

    public void Reset()
    {
        ribbon.enabled = false;
        Unlocked = false;
        // Deactivation removes the effect if it was applied, so Reset also undoes the bonus.
        Deactivation();
    }

    public void Activation()
    {
        if (activated || effect == null)
            return;

        activated = true;
        if (effect != null)
            effect.Apply();
    }

    public void Deactivation()
    {
        if (!activated || effect == null)
            return;

        activated = false;
        if (effect != null)
            effect.Delete();
    }
}
