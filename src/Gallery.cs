/*
 * Builds per-hero lists of portrait skins from GlobalData.Portraits, lets the player view, buy and
 * pick one active portrait per hero, and saves and loads that state. Init has to run before the
 * other members, since they all read Classes. An active ID below 10 names a portrait of the hero's
 * own key, and a larger one encodes a portrait borrowed from another key as key*10 + ID.
 * GalleryToSave keeps, per hero key stored as an int, the active ID and the unlocked IDs of that
 * key's own portraits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Gallery : MonoBehaviour
{
    public SpriteAtlas Atlas;
    public Dictionary<HeroesNames, PortraitList> Classes;
    public List<GalleryBlock> Blocks;
    public GalleryFrame Frame;

    public TextMeshProUGUI Label;
    public TextMeshProUGUI Coins;

    public GalleryPreview Preview;

    public HeroesNames OpenedKey;

    public void Init()
    {
        var portraits = GlobalData.Portraits;
        Classes = new Dictionary<HeroesNames, PortraitList>();
        var creator = new PortraitCreator();
        for (var i = 0; i < portraits.Count; i++)
        {
            var res = creator.Create(portraits[i]);
            if (!Classes.ContainsKey(res.Key)) Classes.Add(res.Key, new PortraitList());
            // Appends the count of portraits already under this key, so with two already there a
            // portrait named Gold becomes Gold2; PortraitFrame compares these names to skip
            // rebuilding.
            res.Frame.name = res.Name + Classes[res.Key].List.Count;
            Classes[res.Key].List.Add(res);
        }

        var heroMap = GameManager.Instance.CurrentHero.HeroPanel.HeroMap;
        // Index i is cast to a hero key, so keys 0 to Classes.Count - 1 must all be in heroMap,
        // and each required class and hero key must already be in Classes.
        for (var i = 0; i < Classes.Count; i++)
        {
            var h = heroMap[(HeroesNames)i];
            // Heroes above tier 1 borrow every portrait of their required classes that costs 50 or
            // more or is special; the same HeroPortrait instance is added, so unlocking it under
            // its own key unlocks it here too.
            if (h.Tier != 1)
                for (var j = 0; j < h.RequedClasses.Count; j++)
                {
                    var list = Classes[h.RequedClasses[j]].List;
                    var good = false;
                    for (var k = 0; k < list.Count; k++)
                        if (list[k].Cost >= 50 || list[k].IsSpecial())
                        {
                            Classes[h.NameKey].List.Add(list[k]);
                            good = true;
                        }

                    // Re-sorted by cost, then ID, after each required class that added portraits.
                    if (good) Classes[h.NameKey].List.Sort(CompareItemByCost);
                }
        }

        for (var i = 0; i < Blocks.Count; i++)
        {
            var key = Blocks[i].Key;
            for (var j = 0; j < Classes[key].List.Count; j++) Blocks[i].Add(Classes[key].List[j], Frame);
            // Applying the current active ID highlights its frame in the newly filled block.
            Activate(key, Classes[key].Active);
        }
    }

    public void Update()
    {
        Coins.text = GameManager.Instance.Coins.ValueInt.ToString();
    }

    public void Open(HeroesNames key)
    {
        OpenedKey = key;
        Label.text = GameManager.Instance.CurrentHero.HeroPanel.HeroMap[key].Name;
        for (var i = 0; i < Blocks.Count; i++) Blocks[i].Open(Blocks[i].Key == key);
    }

    public void Unlock(HeroesNames key, int id)
    {
        Classes[key].List.Find(x => x.ID == id).Unlock();
    }

    private int GetActiveID(HeroesNames key)
    {
        return Classes[key].Active;
    }

    private void SetActiveID(HeroesNames key, int id)
    {
        Classes[key].Active = id;
        var block = Blocks.Find(x => x.Key == key);
        // Decodes a borrowed ID before matching frames: 23 becomes key 2 and ID 3, while Active
        // keeps the raw 23.
        if (id > 10)
        {
            key = (HeroesNames)(id / 10);
            id %= 10;
        }
        for (var i = 0; i < block.Frames.Count; i++)
        {
            var f = block.Frames[i];
            f.UpdateColor(f.Portrait.Key == key && f.Portrait.ID == id);
        }
    }

    public void Set(HeroesNames key, int id)
    {
        // Previews id on the current hero's frame, because Activate refreshes it while Active is
        // id, then puts Active and the highlight back to the previous choice.
        var previousId = GetActiveID(key);
        Activate(key, id);
        SetActiveID(key, previousId);
    }

    public void RefreshFrame()
    {
        GameManager.Instance.CurrentHero.Portrait.UpdateFrame();
    }

    public void Activate(HeroesNames key, int id)
    {
        SetActiveID(key, id);
        // Only the frame of the hero currently shown is refreshed, and only when a hero is set.
        if (GameManager.Instance.CurrentHero.Hero != null && GameManager.Instance.CurrentHero.Hero.NameKey == key)
            RefreshFrame();
    }

    public GalleryToSave Save()
    {
        var save=new GalleryToSave();
        foreach(var it in Classes){
            var list = it.Value.List;
            var unlocked = new List<int>();
            for (var i = 0; i < list.Count; i++)
            {
                // Free portraits and borrowed ones, whose key differs, are left out; a borrowed
                // one is saved under its own key instead.
                if (!list[i].IsFree() && list[i].Unlocked && list[i].Key == it.Key) unlocked.Add(list[i].ID);
            }
            // Keys still at defaults are omitted, and GetActive and GetUnlocked then return 0 and
            // an empty list for them.
            if (it.Value.Active != 0 || unlocked.Count != 0)
            {
                save.AddActive(it.Key, it.Value.Active);
                save.AddUnlocked(it.Key, unlocked);
            }
        }
        return save;
    }

    public void Load(GalleryToSave save)
    {
        // A null save loads as empty: every non-free own portrait is locked and each active ID
        // becomes 0.
        if (save==null) save = new GalleryToSave();
        foreach(var it in Classes)
        {
            var list = it.Value.List;
            var unlocked = save.GetUnlocked(it.Key);
            for (var i = 0; i < list.Count; i++)
            {
                // Borrowed entries are skipped, so their state comes from their own key's pass;
                // Lock keeps free portraits unlocked.
                if (list[i].Key == it.Key && unlocked.Contains(list[i].ID)) list[i].Unlock();
                else if (list[i].Key == it.Key) list[i].Lock();
            }
            Activate(it.Key, save.GetActive(it.Key));
        }
    }

    private int CompareItemByCost(Portrait x, Portrait y)
    {
        // Clamp maps the difference to -1, 0 or 1, e.g. costs 50 and 120 give -1; equal costs fall
        // back to ID order.
        if (x.Cost == y.Cost) return Mathf.Clamp(x.ID - y.ID, -1, 1);
        return Mathf.Clamp(x.Cost - y.Cost, -1, 1);
    }

    public class PortraitList
    {
        public int Active;
        public List<HeroPortrait> List;

        public PortraitList()
        {
            Active = 0;
            List = new List<HeroPortrait>();
        }

        public GameObject GetFrame()
        {
            HeroPortrait res;
            // Decodes Active as SetActiveID does, e.g. 23 looks for key 2 and ID 3. If nothing
            // matches, Active resets to 0 and the first entry is used, so the list must not be
            // empty.
            if (Active < 10) res = List.Find(x => x.ID == Active);
            else
            {
                var key = (HeroesNames)(Active/10);
                var id = Active % 10;
                res = List.Find(x => x.Key==key && x.ID == id);
            }
            if (res == null)
            {
                Active = 0;
                res = List[0];
            }
            return res.Frame;
        }
    }
}

public class GalleryToSave
{
    /// <summary>
    /// Keyed by hero key as int; A holds the active ID and IDs the unlocked IDs.
    /// </summary>
    public Dictionary<int, Data> Save;

    public GalleryToSave()
    {
        Save = new Dictionary<int, Data>();
    }

    public void AddActive(HeroesNames key, int id)
    {
        if (!Save.ContainsKey((int)key)) Save.Add((int)key, new Data());
        Save[(int)key].A = id;
    }

    public void AddUnlocked(HeroesNames key, int id)
    {
        if (!Save.ContainsKey((int)key)) Save.Add((int)key, new Data());
        Save[(int)key].IDs.Add(id);
    }

    public void AddUnlocked(HeroesNames key, List<int> ids)
    {
        if (!Save.ContainsKey((int)key)) Save.Add((int)key, new Data());
        // Replaces the stored list with the given one instead of appending to it.
        Save[(int)key].IDs = ids;
    }

    public int GetActive(HeroesNames key)
    {
        if (Save.ContainsKey((int)key)) return Save[(int)key].A;
        return 0;
    }

    public List<int> GetUnlocked(HeroesNames key)
    {
        if (Save.ContainsKey((int)key)) return Save[(int)key].IDs;
        // An unknown key gets a fresh empty list, so Load can call Contains on it.
        return new List<int>();
    }

    public class Data
    {
        public int A;
        public List<int> IDs;

        public Data()
        {
            A = 0;
            IDs = new List<int>();
        }
    }
}
