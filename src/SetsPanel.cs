/*
 * Creates five spell-set views under content and a matching empty spell list for each, then shows
 * only as many views as availableSets allows, starting with three. Init must run before OnEnable,
 * since changeShow reads spellSets. SaveSet and ActivateSet take 1-based ids and act only on
 * unlocked sets, then redraw icons and frames from the stored spell lists.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SetsPanel : MonoBehaviour {
    public SpellSet prefab;
    public Transform content;
    public Sprite locked;
    public Sprite unlocked;
    public VariableInt availableSets;

    public List<List< Spells>> sets;
    private List<SpellSet> spellSets;
    private int maxSets = 5;
    void OnEnable() {
        changeShow();
    }


    public void Init() {
        availableSets = new VariableInt(3);
        availableSets.OnChange += changeShow;
        spellSets = new List<SpellSet>();
        sets = new List<List<Spells>>();
        for (int i = 0; i < maxSets; i++) {
            SpellSet set = Instantiate(prefab, content);
            set.Init(i);
            spellSets.Add(set);
            sets.Add(new List<Spells>());
        }
    }

    public void LoadSets() {
        for (int i = 0; i < sets.Count; i++) {
            LoadVisualSet(i);
        }
    }
    public void SaveSet(int id) {
        // Ids are 1-based: SaveSet(1) uses index 0, and with three sets available, id 4 (index 3)
        // is ignored.
        id--;
        if (id < availableSets.ValueInt) {
            spellSets[id].Save();
            LoadVisualSet(id);
        }
    }
    public void ActivateSet(int id) {
        id--;
        if (id < availableSets.ValueInt) {
            spellSets[id].Set();
        }
    }
    public void LoadVisualSet(int id) {
        // Only a list of exactly six slots is drawn, so the empty lists made in Init are skipped.
        if (sets[id] == null|| sets[id].Count != 6) {
            return;
        }
        SpellSet set = spellSets[id];
        for (int i = 0; i < 6; i++) {
            // A filled slot shows the icon of the SpellChooses entry whose NameKey matches and
            // gets the locked frame; a None slot hides its icon and gets the unlocked frame.
            if (sets[id][i] != Spells.None) {
                set.icons[i].enabled = true;
                set.icons[i].sprite = GameManager.Instance.SpellBook.SpellChooses.Find(x => x.Spell.NameKey == sets[id][i]).Icon.sprite;
                set.frame[i].sprite = locked;
            } else {
                set.icons[i].enabled = false;
                set.frame[i].sprite = unlocked;
            }
        }
    }
    void changeShow() {
        for (int i = 0; i < maxSets; i++) {
            // With Value 3, views 0 to 2 are shown and views 3 and 4 are hidden.
            spellSets[i].gameObject.SetActive(i < availableSets.Value);
        }
    }


}
