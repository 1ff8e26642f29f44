/*
 * Keeps one numbered spell set. Save copies each scroll's spell into the shared sets list at this
 * set's index. Set clears any scroll holding a different spell, then fills empty, active scrolls
 * through the choose panel.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellSet : MonoBehaviour {
    public List<Image> icons;
    public List<Image> frame;
    public TextMeshProUGUI label;
    private int id;

    public void Init(int id) {
        this.id=id;
        label.text=(id+1).ToString();
        icons.ForEach(x => x.enabled=false);
        frame.ForEach(x => {
            x.sprite=GameManager.Instance.SpellBook.SetsPanel.unlocked;
            x.enabled=true;
        });
    }
    public void Save() {
        List<Spells> result;
        // Replaces any earlier list for this id, so entry i matches scroll i; an empty scroll is
        // stored as Spells.None.
        result=GameManager.Instance.SpellBook.SetsPanel.sets[id]=new List<Spells>();
        var scrolls = GameManager.Instance.Scrolls.Scrolls;
        for (int i=0; i<scrolls.Count; i++)
            result.Add(scrolls[i].spell==null ? Spells.None : scrolls[i].spell.NameKey);
        GameManager.Instance.SpellBook.SetsPanel.LoadVisualSet(id);
    }
    public void Set() {
        var set = GameManager.Instance.SpellBook.SetsPanel.sets[id];
        var scrolls = GameManager.Instance.Scrolls.Scrolls;
        if (set is null || set.Count==0) return;
        for (int i=0; i<scrolls.Count; i++) {
            // Only scrolls holding a different spell are cleared; matching ones keep their spell
            // and are skipped by the next loop.
            if (scrolls[i].spell!=null&&scrolls[i].spell.NameKey!=set[i]) scrolls[i].Clear(true);
        }
        var panel = GameManager.Instance.Scrolls.ChoosePanel;
        for (int i=0; i<scrolls.Count; i++) {
            if (scrolls[i].spell!=null||!scrolls[i].gameObject.activeInHierarchy) continue;
            if (GameManager.Instance.SpellBook.AvailableSpells.Any(x => x.NameKey==set[i])) {
                // Points the choose panel at this scroll before Choose is called on the matching
                // entry.
                panel.scroll=scrolls[i];
                var entry = GameManager.Instance.SpellBook.SpellChooses.Find(x => x.Spell.NameKey==set[i]);
                if (entry.Spell.AvailableToUse) entry.Choose();
            }
        }
    }
}
