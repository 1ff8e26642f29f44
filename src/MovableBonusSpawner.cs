/*
 * Spawns the moving bonus on a timer and chooses its reward. The timer shortens when unspent time
 * has built up, for example after offline time. On collect, a chain of paced special drops is
 * tried first, then a random reward tier; each reward applies itself through an IDrop handler.
 * Save and Load persist the time backlog and the special-drop counters. Init must run first, since
 * it creates the counters, handlers and collect hook used by everything else.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MovableBonusSpawner : MonoBehaviour {

    public MovableBonus bonus;
    public float minimumDelay;
    public float averagePeriod;
    public float timer;
    public float timeToNext;
    public float time = 1;
    private int maxTime = 28800;

    [SerializeField] SpriteRenderer image;
    [SerializeField] TextMeshPro text;
    public List<SpriteMap> sprites;
    SpecialDrop specialRelicDrop;
    SpecialDrop specialResuorceDrop;
    SpecialDrop specialCoinsDrop;
    SpecialDrop specialRunesDrop;

    Dictionary<DropType, IDrop> drops;

    public bool isChallenge;

    public Action onCollect;

    public VariableFloat SpawnRate;
    public VariableFloat RareDrop;
    bool Secret;
    bool NYDrop;

    public void Init() {
        // The hook is wired before the counters and drop handlers are built. SpawnRate and
        // RareDrop are published to the game context under named keys so other systems can change
        // them.
        bonus.OnCollect = OnCollect;
        specialRelicDrop = new SpecialDrop(40, 200);
        specialResuorceDrop = new SpecialDrop(60, 120);
        specialCoinsDrop = new SpecialDrop(100, 300);
        specialRunesDrop = new SpecialDrop(20, 90);
        SpawnRate = new VariableFloat(1);
        RareDrop = new VariableFloat(0);
        GameContext.ContextAddResource("Bats.SpawnRate", SpawnRate);
        GameContext.ContextAddResource("Bats.RareDrop", RareDrop);
        drops = new Dictionary<DropType, IDrop>();
        drops.Add(DropType.Mana, new ManaDrop());
        drops.Add(DropType.Shards, new ShardDrop());
        drops.Add(DropType.Vmana, new VoidDrop());
        drops.Add(DropType.PetExp, new PetExpDrop());
        drops.Add(DropType.Source, new SourceDrop());
        drops.Add(DropType.Resources, new ResourceDrop());
        drops.Add(DropType.AttributeTimer, new AttributeTimeDrop());
        drops.Add(DropType.Buff, new BuffDrop());
        drops.Add(DropType.Enchanting, new EnchantingDustDrop());
        drops.Add(DropType.Coins, new CoinsDrop());
        drops.Add(DropType.Key, new KeyDrop());
        drops.Add(DropType.Relic, new RelicDrop());
        InitTimer();
        NYDrop = DateTime.Now < new DateTime(2019, 1, 16);
    }

    public void Offline(int sec) {
        // The backlog is clamped to between 1 and 28800 seconds, the same value Load uses by
        // default. The timer is then recomputed.
        time = Mathf.Clamp(time + sec, 1, maxTime);
        InitTimer();
    }

    public DropToSave Save() {
        DropToSave save = new DropToSave();
        save.time = time;
        // The order is resource, coins, runes, then relic only when NYDrop is set. Load reads back
        // the same indices.
        save.param = new List<int>();
        save.param.Add(specialResuorceDrop.tries);
        save.param.Add(specialResuorceDrop.good);
        save.param.Add(specialCoinsDrop.tries);
        save.param.Add(specialCoinsDrop.good);
        save.param.Add(specialRunesDrop.tries);
        save.param.Add(specialRunesDrop.good);
        if (NYDrop) {
            save.param.Add(specialRelicDrop.tries);
            save.param.Add(specialRelicDrop.good);
        }
        return save;
    }

    public void Load(DropToSave save) {
        // A missing save means a full 28800-second backlog and zeroed counters.
        if(save == null) {
            save = new DropToSave();
            save.time = 60 * 60 * 8;
            save.param = new List<int>();
        }

        // Zeros pad the list so indices 0 to 7 always exist, even for shorter saves.
        for (int i = save.param.Count; i <= 8; i++) {
            save.param.Add(0);
        }

        time = save.time;
        specialResuorceDrop.tries = save.param[0];
        specialResuorceDrop.good = save.param[1];
        specialCoinsDrop.tries = save.param[2];
        specialCoinsDrop.good = save.param[3];
        specialRunesDrop.tries = save.param[4];
        specialRunesDrop.good = save.param[5];
        if (NYDrop) {
            specialRelicDrop.tries = save.param[6];
            specialRelicDrop.good = save.param[7];
        }
        InitTimer();
    }

    /// <summary>
    /// Paces a rare drop so at most max successes happen per cycle. The chance rises as the cycle
    /// goes on.
    /// </summary>
    public class SpecialDrop {
        public int tries;
        public int good;
        int minLength = 60;
        int maxLength = 120;
        int max = 1;
        public SpecialDrop(int minLength, int maxLength) {
            this.minLength = minLength;
            this.maxLength = maxLength;
        }
        public bool GetTry() {
            tries++;
            // After a success, every call returns false until tries reaches minLength. Then both
            // counters reset. Tries are not reset on success, so the cooldown counts from the
            // start of the cycle.
            if (good >= max) {
                if (tries >= minLength) {
                    good = 0;
                    tries = 0;
                }
                return false;
            }
            // The chance is the remaining successes divided by the tries left before maxLength.
            // For (100, 300): tries 1 gives 1/299, and tries 200 gives 1/100.
            float chanse = (float)(max - good) / (maxLength - tries);
            bool result = UnityEngine.Random.Range(0f, 1f) < chanse;
            if(result) {
                // A higher RareDrop adds extra to good on success.
                good += 1 + (int)GameManager.Instance.MBSpawner.RareDrop.ValueFloat;
            }
            return result;
        }
    }

    void Update() {
        if (Time.timeScale == 0) // paused
            return;

        float dt = Time.deltaTime / Time.timeScale;

        // The spawn timer runs only while no bonus is flying.
        if (!bonus.activated) {
            if (timer >= timeToNext) {
                // There is a 2.5% chance of a Secret spawn, but only if the calendar has a
                // character. Secret stays set until a Secret collect clears it.
                if (GameManager.Instance.Calendar.GetCharacterS() != null && UnityEngine.Random.Range(0f, 1f) < 0.025f) {
                    Secret = true;
                }
                bonus.Spawn(UnityEngine.Random.Range(0f, 1f) > 0.5f, 0, Secret);

                // Each spawn spends one averagePeriod of backlog, with a floor of 1.
                time -= averagePeriod;
                if (time <= 0) {
                    time = 1;
                }
                InitTimer();
            }
            timer += dt * SpawnRate.ValueFloat;
        }
        // The backlog grows with every unpaused unscaled frame, including while a bonus is flying.
        time += dt;
    }

    public void OnCollect() {
        // A Secret collect shows calendar text, with a 9% chance of the hint instead. Otherwise
        // the special drops are tried in order: coins, resources, then keys. Because of
        // short-circuiting, the resource and rune counters advance only when their feature is
        // available.
        if (!isChallenge) {
            Statistic.Bats.Change(1);
            Statistic.BatsInExile.Change(1);
            if(Secret) {
                if(UnityEngine.Random.Range(0f, 1f) < 0.09f) {
                    text.text = "<b>" + GameManager.Instance.Calendar.GetCharacterSHint() + "</b>";
                } else {
                    text.text = "<b>" + GameManager.Instance.Calendar.GetCharacterS() + "</b>";
                }
                image.enabled = false;
                Secret = false;
                GameManager.Instance.Calendar.LoadCharacter();
            } else if (specialCoinsDrop.GetTry()) {
                GetReward(0, DropType.Coins);
            } else if (GameManager.Instance.Paragon.ItemsIsAvailable && specialResuorceDrop.GetTry()) {
                GetReward(5, DropType.Resources);
            } else if (GameManager.Instance.Paragon.TrialsIsAvailable && specialRunesDrop.GetTry()) {
                GetReward(0, DropType.Key);
            } else {
                // The roll is drawn from 0 to 2 + RareDrop inclusive. 0 picks the base list, 1 the
                // advanced list, and anything higher the master list. With RareDrop 0 each list
                // has a 1/3 chance; with RareDrop 2 the master list has a 3/5 chance.
                int boost = UnityEngine.Random.Range(0, 3 + (int)RareDrop.ValueFloat);
                DropType type;
                List<DropType> list;
                if (boost == 0) {
                    list = BaseList();
                } else
                if (boost == 1) {
                    list = AdvancedList();
                } else {
                    list = MasterList();
                }
                type = list[UnityEngine.Random.Range(0, list.Count)];
                if(type == DropType.Resources) {
                    // For resources, boost is rerolled to 1 to 4 and used as the resource index.
                    boost = UnityEngine.Random.Range(1, 5);
                }
                GetReward(boost, type);
            }
        } else {
            // In challenge mode only base rewards are given, at a random quality from 0 to 2. The
            // achievement unlocks when GlobalSpeed is above 1 and the bat's speed is at least
            // GlobalSpeed.
            List<DropType> list = BaseList();
            DropType dropType = list[UnityEngine.Random.Range(0, list.Count)];
            int quality = UnityEngine.Random.Range(0, 3);
            GetReward(quality, dropType);
            if (bonus.GlobalSpeed > 1 && bonus.speed >= bonus.GlobalSpeed) {
                Achievement ach = GameManager.Instance.AchievManager.AchievList.Find(x => x.Key == AchievementKey.Secret_ch_13).Row[0];
                if (!ach.Unlocked) {
                    ach.Unlock();
                }
            }
        }
        if (onCollect != null)
            onCollect();
    }

    /// <summary>
    /// Mana and Shards are always included. Vmana is left out for two heroes, and PetExp needs a
    /// current pet.
    /// </summary>
    List<DropType> BaseList() {
        List<DropType> list = new List<DropType>();
        list.Add(DropType.Mana);
        list.Add(DropType.Shards);
        HeroesNames hero = GameManager.Instance.CurrentHero.Hero.NameKey;
        if (hero != HeroesNames.Exorcist && hero != HeroesNames.Umbramancer) {
            list.Add(DropType.Vmana);
        }

        if (GameManager.Instance.CurrentPet.Pet != null) {
            list.Add(DropType.PetExp);
        }
        return list;
    }

    /// <summary>
    /// The advanced list is the base list plus Source, and AttributeTimer when attributes are
    /// available.
    /// </summary>
    List<DropType> AdvancedList() {
        List<DropType> list = BaseList();
        list.Add(DropType.Source);
        if (GameManager.Instance.Paragon.AttributesIsAvailable)
            list.Add(DropType.AttributeTimer);
        return list;
    }

    /// <summary>
    /// The master list extends the advanced list. Buff needs attributes and at least one inactive
    /// buff.
    /// </summary>
    List<DropType> MasterList() {
        List<DropType> list = AdvancedList();
        if (GameManager.Instance.Paragon.AttributesIsAvailable && GameManager.Instance.BuffManager.GetAllNonActive().Count > 0) {
            list.Add(DropType.Buff);
        }
        if (GameManager.Instance.Paragon.ItemsIsAvailable) {
            list.Add(DropType.Resources);
        }
        if (GameManager.Instance.Paragon.EnchantingIsAvailable) {
            list.Add(DropType.Enchanting);
        }
        return list;
    }

    /// <summary>
    /// With a backlog above 2.4 periods, the wait scales down by 2.4·period/time but never below
    /// minimumDelay. For period 100 and time 480, the wait is 100·240/480 = 50. A result within
    /// 0.01 of the period restores the full period and resets the backlog to 1.
    /// </summary>
    void InitTimer() {
        timer = 0;
        timeToNext = averagePeriod;
        if (averagePeriod * 2.4f < time) {
            timeToNext *= (averagePeriod * 2.4f) / time;
            if (timeToNext < minimumDelay) {
                timeToNext = minimumDelay;
            } else
            if (averagePeriod - timeToNext < 0.01f) {
                timeToNext = averagePeriod;
                time = 1;
            }
        }
    }

    public enum DropType {
        Relic = 0,
        Mana = 1,
        Shards = 2,
        Vmana = 3,
        PetExp = 4,
        Source = 5,
        Resources = 6,
        AttributeTimer = 7,
        Buff = 8,
        Enchanting = 9,
        Coins = 10,
        Key = 11,
    }


    [Serializable]
    public class SpriteMap {
        public DropType type;
        public int id;
        public Sprite sprite;
    }

    /// <summary>
    /// Quality is passed by reference because the Resources and Buff handlers rewrite it. Their
    /// sprite lookup then uses the updated id. Some types are shown at half scale, and the image is
    /// hidden when no sprite is set.
    /// </summary>
    private void GetReward(int quality, DropType type) {
        text.text = drops[type].GetDrop(ref quality);
        image.transform.localScale = Vector3.one;
        if (type == DropType.Resources || type == DropType.Buff) {
            image.sprite = sprites.Find(x => x.type == type && x.id == quality).sprite;
        } else {
            image.sprite = sprites.Find(x => x.type == type).sprite;
        }
        if (type == DropType.Resources || type == DropType.Buff || type == DropType.Enchanting || type == DropType.Coins || type == DropType.Key) {
            image.transform.localScale = Vector3.one / 2;
        }
        image.enabled = image.sprite != null;
    }

    public interface IDrop
    {
        string GetDrop(ref int quality);
    }

    public class ManaDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // Quality 0, 1 and 2 grant 5%, 10% and 20% of the current mana. If the new total would
            // pass ManaAllTime, the grant is cut to a tenth. For example, mana 1000 at quality 2
            // gives 200; if 1200 exceeds the all-time value, it becomes 20.
            float v = 0.05f;
            if (quality == 1) {
                v = 0.1f;
            } else
            if (quality == 2) {
                v = 0.2f;
            }
            BigNumber bonus = GameManager.Instance.Mana.Value * v;
            if (GameManager.Instance.Mana.Value + bonus > Statistic.ManaAllTime.Value)
                bonus *= 0.1f;
            GameManager.Instance.ManaChange(bonus);
            return "+ " + bonus.ToReadableString("F2");
        }
    }
    public class ShardDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // Quality 0, 1 and 2 pass 10, 60 and 180 to ShardsOffline. The text shows BaseProgress
            // times that amount.
            int v = 10;
            if (quality == 1) {
                v *= 6;
            } else
            if (quality == 2) {
                v *= 18;
            }
            GameManager.Instance.SaveData.ShardsOffline(v);
            return "+ " + (GameManager.Instance.Scrolls.BaseProgress.Value * v).ToReadableString("F2");
        }
    }
    public class VoidDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // The grant is 1, 2 or 3 times the void core's BonusProfit.
            int v = 1;
            if (quality == 1) {
                v *= 2;
            } else if (quality == 2) {
                v *= 3;
            }
            BigNumber bonus = v * GameManager.Instance.VoidManaManager.VoidCore.BonusProfit.Value;

            GameManager.Instance.VoidManaChange(bonus);
            return "+ " + bonus.ToReadableString("F2");
        }
    }

    public class PetExpDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // The grant is 500 × coefficient^pet level. At level 10 and quality 0 that is 500 ×
            // 1.11^10, about 1420.
            BigNumber count = 500;
            BigNumber perLevelCof = 1.11f;
            if (quality == 1) {
                perLevelCof = 1.12f;
            } else if (quality == 2) {
                perLevelCof = 1.13f;
            }
            count *= perLevelCof.Pow(GameManager.Instance.CurrentPet.Pet.Level.ValueInt);
            GameManager.Instance.CurrentPet.Pet.AddExpConst(count);
            return "Pet Exp \n+ " + count.ToReadableString("F2");
        }
    }
    public class AttributeTimeDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            int v = 1;
            if (quality == 1) {
                v = 2;
            } else if (quality == 2) {
                v = 3;
            }
            // The grant is 1%, 2% or 3% of need. Beyond 7200 the excess is square-rooted, so 7300
            // becomes 7200 + 10 = 7210.
            BigNumber bonus = GameManager.Instance.AttributeManager.need * 0.01f * v;
            if (bonus> 60 * 60 * 2) {
                bonus = 60 * 60 * 2 + (bonus - 60 * 60 * 2).Pow(0.5f);
            }
            GameManager.Instance.AttributeManager.Offline(bonus.ToInt(), GameManager.Instance.AttributeManager.progress);
            return "+ " + Statistic.time_to_string(bonus.ToInt(), true);
        }
    }
    public class SourceDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // Quality 1 grants one level; any other quality grants three.
            int v = quality == 1 ? 1 : 3;
            List<BuildingVisual> list = GameManager.Instance.Buildings.FindAll(x => x.IsAvailable() && x.building.Level.ValueInt > 0);
            BuildingVisual source;
            // The target is a random available building with a level above 0. If there is none, a
            // tier-1 building is used instead.
            if (list.Count == 0) {
                source = GameManager.Instance.Buildings.Find(x => x.Tier == 1);
            }
            else {
                source = list[UnityEngine.Random.Range(0, list.Count)];
            }
            source.building.Level.Change(v);
            Statistic.TotalBuildings.Change(v);
            return source.building.Name + " \n+ " + v;
        }
    }
    public class ResourceDrop : IDrop
    {
        public string GetDrop(ref int resource)
        {
            int v = 50;
            // Below 5, the value is a resource index paid 50. At 5 or above, 500 goes to whichever
            // of indices 1 to 4 has the lowest count; ties keep the earlier index.
            if (resource >= 5) {
                v = 500;
                int m = GameManager.Instance.Craft.map[CraftResource.Red].ValueInt;
                resource = 1;

                for (int i = 1; i <= 4; i++) {
                    if (GameManager.Instance.Craft.map[(CraftResource)i].ValueInt < m) {
                        m = GameManager.Instance.Craft.map[(CraftResource)i].ValueInt;
                        resource = i;
                    }
                }
            }
            // The amount is scaled by JarsEff and truncated to an integer before it is added.
            v = (int)(v * GameManager.Instance.Resources.JarsEff.Value.ToFloat());
            GameManager.Instance.Resources.AddResource((CraftResource)resource, v);
            return " + " + v;
        }
    }
    public class BuffDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // The buff manager returns the buff id it granted, which becomes the quality used to
            // pick the sprite.
            quality = GameManager.Instance.BuffManager.GainRandom(300f, true);
            return " + 5 min";
        }
    }
    public class EnchantingDustDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            // Grants 10, 20 or 30 dust.
            int dustAmount = UnityEngine.Random.Range(1, 4) * 10;
            GameManager.Instance.Craft.GiveEnchantingDust(dustAmount);
            return " + " + dustAmount;
        }
    }
    public class CoinsDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            GameManager.Instance.Coins.Change(1);
            return " + " + 1;
        }
    }
    public class KeyDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            GameManager.Instance.Trials.Keys.Change(1);
            return " + " + 1;
        }
    }
    public class RelicDrop : IDrop
    {
        public string GetDrop(ref int quality)
        {
            GameManager.Instance.Rubies.Change(1);
            return " + " + 1;
        }
    }
}
