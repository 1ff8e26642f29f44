/*
 * One of the scroll slots: the spell put in it, its charge progress, and a cast on click. A click
 * on an empty scroll, or a right click, opens the choose panel for it. Each frame the spell builds
 * up (from shards per second, or from time when it is not shards-building), autocasts when marked
 * (reckless at one charge, careful at MaxCharge), and while it runs its effects update and its
 * duration counts down. A cast spends a charge, counts the uses, then raises OnPreCast, applies
 * the effects, raises OnCast and OnPostCast; an instant spell ends at once, with OnCastEnd.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scroll : MonoBehaviour, IPointerClickHandler
{
    public Spell spell;
    public TextMeshProUGUI Label;
    public TextMeshProUGUI Charges;
    public Image Filler;
    private float time_left;

    /// <summary>The spell in this scroll is running.</summary>
    public bool active
    {
        get { return spell != null && spell.active; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (spell == null || eventData.button == PointerEventData.InputButton.Right)
            GameManager.Instance.Scrolls.ChoosePanel.Open(this);
        else
            Cast();
    }

    /// <summary>Puts a spell in this scroll, taking it out of any other scroll first.</summary>
    public void Set(Spell s)
    {
        foreach (Scroll other in GameManager.Instance.Scrolls.Scrolls)
            if (other.spell == s) other.Clear(true);
        if (spell != null) Clear(true);
        spell = s;
    }

    /// <summary>Empties the scroll, stopping its spell; without keepProgress the spell loses its progress and charges.</summary>
    public void Clear(bool keepProgress)
    {
        if (spell == null) return;
        StopAction();
        if (!keepProgress)
        {
            spell.progress = 0;
            spell.chargeCount = 0;
        }
        spell = null;
    }

    public void Cast()
    {
        if (spell == null || spell.chargeCount == 0 || spell.active) return;
        ScrollPanel panel = GameManager.Instance.Scrolls;
        spell.Spend();
        spell.Use.Change(1);
        spell.UseThisRun.Change(1);
        Statistic.CastSpell.Change(1);
        Statistic.Change(Statistic.CastSpellTotal, 1);
        if (panel.OnPreCast != null) panel.OnPreCast(spell);
        foreach (IEffect e in spell.effects) e.Apply();
        if (panel.OnCast != null) panel.OnCast(spell);
        if (panel.OnPostCast != null) panel.OnPostCast(spell);
        time_left = spell.Duration.ValueFloat;
        if (spell.Type == SpellTypeGroup.Incantation) time_left *= panel.IncantationDuration.ValueFloat;
        spell.active = true;
        if (time_left <= 0) StopAction();
    }

    /// <summary>Ends the running spell: its effects come off and OnCastEnd fires.</summary>
    public void StopAction()
    {
        if (!active) return;
        spell.Delete();
        if (GameManager.Instance.Scrolls.OnCastEnd != null) GameManager.Instance.Scrolls.OnCastEnd(spell);
    }

    /// <summary>Adds v to the spell's progress, counted as shards when shards is set; flag2 changes nothing.</summary>
    public void AddProgressBuild(float v, bool shards = true, bool flag2 = true)
    {
        if (spell != null) spell.AddProgressBuild(v, shards);
    }

    /// <summary>Takes up to v shards of the spell's progress and gives what was taken.</summary>
    public float TakeShards(float v)
    {
        if (spell == null) return 0;
        float taken = Mathf.Min(v, spell.progress);
        spell.progress -= taken;
        return taken;
    }

    void Update()
    {
        if (spell == null)
        {
            Label.text = Charges.text = string.Empty;
            Filler.fillAmount = 0;
            return;
        }
        Label.text = spell.Name;
        Charges.text = spell.chargeCount.ToString();
        Filler.fillAmount = spell.progress / spell.FullBuild;

        float dt = Time.deltaTime;
        if (spell.ShardsBuilding) spell.AddProgressBuild(GameManager.Instance.Scrolls.BaseProgress.ValueFloat * dt);
        else spell.AddProgressBuild(dt, false);

        if (spell.active)
        {
            foreach (IEffect e in spell.effects) e.Update();
            time_left -= dt;
            if (time_left <= 0) StopAction();
        }
        else if ((spell.autocast == AutocastModes.Mode.careless && spell.chargeCount > 0)
            || (spell.autocast == AutocastModes.Mode.careful && spell.chargeCount >= (ulong)GameManager.Instance.Scrolls.MaxCharge.ValueInt))
            Cast();
    }
}
