/*
 * Decides whether finishing a trial unlocks one still-locked hero portrait from a fixed pool.
 * CheckDrop rolls against chance with a seed taken from the completed-trial count. On success it
 * rebuilds the locked subset and picks one skin weighted by portrait cost. GetAllList and
 * GetAvailableList format the pools as text, and the latter needs BuildAvailable to have filled
 * availablePool first.
 */
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TrialSkinDrop {
    private List<Skin> allPool;
    private List<Skin> availablePool;

    private float chance = 0.08f;

    public class Skin {
        public int id;
        public HeroesNames hero;
        public HeroPortrait portrait;

        public Skin(int _id, HeroesNames _hero, int _key) {
            id = _id;
            hero = _hero;
            // Finds the portrait by matching _key against portrait IDs in the hero's gallery list;
            // the first argument only sets id.
            portrait = GameManager.Instance.Gallery.Classes[_hero].List.Find(x => x.ID == _key);
        }
    }

    public TrialSkinDrop() {
        allPool = new List<Skin>();
        allPool.Add(new Skin(0, HeroesNames.Druid, 3));
        allPool.Add(new Skin(2, HeroesNames.Demonologist, 5));
        allPool.Add(new Skin(3, HeroesNames.Necromancer, 2));
        allPool.Add(new Skin(4, HeroesNames.Arcanist, 6));
        allPool.Add(new Skin(5, HeroesNames.Prodigy, 4));
        allPool.Add(new Skin(6, HeroesNames.Voidmancer, 6));
        allPool.Add(new Skin(7, HeroesNames.Exorcist, 5));
        allPool.Add(new Skin(8, HeroesNames.Chronomancer, 6));
        allPool.Add(new Skin(9, HeroesNames.Umbramancer, 2));
        allPool.Add(new Skin(10, HeroesNames.Alchemist, 5));
        allPool.Add(new Skin(11, HeroesNames.Ironsoul, 5));
        allPool.Add(new Skin(12, HeroesNames.Abolisher, 5));
    }

    public string GetAllList() {
        StringBuilder sb = new StringBuilder();
        foreach(Skin skin in allPool) {
            sb.Append("- ");
            sb.Append(skin.portrait.Name);
            sb.Append(" ");
            sb.AppendLine(skin.hero.ToString());
        }
        return sb.ToString();
    }

    /// <summary>
    /// Rebuilt on every successful roll, so skins unlocked since the last call drop out of the
    /// pool.
    /// </summary>
    public void BuildAvailable() {
        availablePool = new List<Skin>();

        foreach(Skin skin in allPool) {
            if (!skin.portrait.Unlocked) {
                availablePool.Add(skin);
            }
        }
    }

    public string GetAvailableList() {
        StringBuilder sb = new StringBuilder();
        foreach(Skin skin in availablePool) {
            sb.Append("- ");
            sb.AppendLine(skin.portrait.Name);
        }
        return sb.ToString();
    }

    public void CheckDrop(out Sprite _sprite, out string _text) {
        // The seed is the completed count mod 100. For a given player the outcome repeats every
        // 100 completions and is the same each time that count is checked.
        int dropSeed = GameManager.Instance.Trials.Completed.ValueInt % 100;
        bool _drop = RandomSeed.Get(dropSeed, 0, 1f) < chance;
        if (_drop) {
            BuildAvailable();
            if (availablePool.Count > 0) {
                Skin skin = getRandomSkin(dropSeed);
                skin.portrait.Unlock();
                _sprite = skin.portrait.Frame.GetComponentInChildren<Image>().sprite;
                _text = "Skin " + skin.portrait.Name + " " + skin.hero + " unlocked.";
                return;
            }
        }
        // Reached when the roll fails or every pooled skin is already unlocked; the caller gets a
        // null sprite and empty text.
        _sprite = null;
        _text = string.Empty;
    }

    /// <summary>
    /// Weights each skin by 100 / Cost with integer division, so cheaper portraits are likelier.
    /// Example: costs 20 and 50 give weights 5 and 2, so summ is 7. A roll of 6 leaves 1 after the
    /// first skin and -1 after the second, which picks index 1; a roll of 0 picks index 0.
    /// </summary>
    public Skin getRandomSkin(int seed) {
        int index = 0;
        int summ = 0;
        for(int i = 0; i < availablePool.Count; i++) {
            summ += 100 / availablePool[i].portrait.Cost;
        }
        int roll = (int)RandomSeed.Get(seed * seed, 0f, summ);
        for(int i = 0; i < availablePool.Count; i++) {
            roll -= 100 / availablePool[i].portrait.Cost;
            if (roll <= 0) {
                index = i;
                break;
            }
        }
        return availablePool[index];
    }
}
