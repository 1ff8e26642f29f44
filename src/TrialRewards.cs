/*
 * Grants one reward per completed trial and shows it through PromoShowResult. Init must run before
 * GetReward because it fills the drop table. GetReward first tries the relic and coin special
 * drops by completed count. Otherwise a roll seeded by that count picks crafting materials,
 * enchanting dust or a buff. Each drop class applies its reward to game state and returns a Result
 * whose type and id select the sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using DropType = DustGambling.DropType;
using IDrop = DustGambling.IDrop;
using RelicDrop = DustGambling.RelicDrop;
using Result = DustGambling.Result;
using SpecialDrop = DustGambling.SpecialDrop;
using SpriteMap = DustGambling.SpriteMap;

public class TrialRewards {
	private List<SpriteMap> sprites;
    private PromoShowResult showResult;

    public SpecialDrop relicDrop;
    public SpecialDrop coinsDrop;

    private Dictionary<DropType, IDrop> drops;

    public TrialRewards(List<SpriteMap> sprites, PromoShowResult showResult) {
        this.sprites = sprites;
        this.showResult = showResult;
    }

    public void Init() {
        relicDrop = new SpecialDrop(8, 38);
        coinsDrop = new SpecialDrop(7, 17);

        drops = new Dictionary<DropType, IDrop>();
        drops.Add(DropType.Relic, new RelicDrop());
        drops.Add(DropType.Buff, new BuffDrop());
        drops.Add(DropType.EnchantingDust, new EnchantingDrop());
        drops.Add(DropType.Coin, new CoinsDrop());
        drops.Add(DropType.Resourses, new CraftDrop());
    }

    public void GetReward() {
        Result result;

        if (relicDrop.GetTry(GameManager.Instance.Trials.Completed.ValueInt)) {
            result = drops[DropType.Relic].GetDrop();
        } else if (coinsDrop.GetTry(GameManager.Instance.Trials.Completed.ValueInt)) {
            result = drops[DropType.Coin].GetDrop();
        } else {
            // The thresholds are cumulative: below 0.65 gives crafting, below 0.85 gives
            // enchanting, and the rest gives a buff. A locked feature passes its share down. With
            // items locked, a roll of 0.5 gives enchanting dust; with both locked, every roll
            // gives a buff.
            float rnd = RandomSeed.Get(GameManager.Instance.Trials.Completed.ValueInt, 0, 1f);
            if (GameManager.Instance.Paragon.ItemsIsAvailable && rnd < .65f) {
                result = drops[DropType.Resourses].GetDrop(); //craft
            } else if (GameManager.Instance.Paragon.EnchantingIsAvailable && rnd < .85f) {
                result = drops[DropType.EnchantingDust].GetDrop(); //ench dust
            } else {
                result = drops[DropType.Buff].GetDrop(); //buff
            }
        }
        
        // The sprite shown is the first SpriteMap entry whose type and id both match the result.
        showResult.Show(
            "Reward:",
            sprites.Find(x => x.type == result.type && x.id == result.id).sprite,
            result.text
        );
    }

    public class CoinsDrop : IDrop {
        public Result GetDrop() {
            Result result = new Result();
            result.type = DropType.Coin;
            result.id = 0;
            // Amounts are seeded by tries, not completions. The int Range excludes its upper
            // bound, so base coins run from 1 to 5 before scaling and truncation.
            int amount = (int)(RandomSeed.Get(GameManager.Instance.Trials.tries, 1, 6) * GameManager.Instance.Trials.RewardSize.ValueFloat);
            GameManager.Instance.Coins.Change(amount);
            result.text = " + " + amount;
            return result;
        }
    }

    public class BuffDrop : IDrop {
        public Result GetDrop() {
            Result result = new Result();
            result.type = DropType.Buff;

            int amount = (int)(RandomSeed.Get(GameManager.Instance.Trials.tries, 6, 13) * GameManager.Instance.Trials.RewardSize.ValueFloat);
            // The duration is passed in seconds, and GainRandom's return value becomes the id used
            // to find the buff sprite. Example: a roll of 7 with size 1.5 gives 10 hours, which is
            // 36000 seconds.
            result.id = GameManager.Instance.BuffManager.GainRandom(amount * 3600, true);
            result.text = " + " + amount + " hours";

            return result;
        }
    }

    public class EnchantingDrop : IDrop {
        public Result GetDrop() {
            Result result = new Result();
            result.type = DropType.EnchantingDust;
            result.id = 0;

            int amount = (int)(RandomSeed.Get(GameManager.Instance.Trials.tries, 200, 301) * GameManager.Instance.Trials.RewardSize.ValueFloat);
            GameManager.Instance.Craft.GiveEnchantingDust(amount);
            result.text = " + " + amount;

            return result;
        }
    }

    public class CraftDrop : IDrop {
        public Result GetDrop() {
            Result result = new Result();
            result.type = DropType.Resourses;
            result.id = 0;

            // The same amount goes to all four crafting colours and to their statistics, so the
            // total statistic grows by four times that amount.
            int amount = (int)(RandomSeed.Get(GameManager.Instance.Trials.tries, 300, 501) * GameManager.Instance.Trials.RewardSize.ValueFloat * GameManager.Instance.Resources.JarsEff.GetInternalValue.ToFloat());
            GameManager.Instance.Craft.Red.Change(amount);
            GameManager.Instance.Craft.Blue.Change(amount);
            GameManager.Instance.Craft.Green.Change(amount);
            GameManager.Instance.Craft.Yellow.Change(amount);
            Statistic.ResourcesCollected[0].Change(amount);
            Statistic.ResourcesCollected[1].Change(amount);
            Statistic.ResourcesCollected[2].Change(amount);
            Statistic.ResourcesCollected[3].Change(amount);
            Statistic.TotalResourcesCollected.Change(amount * 4);
            result.text = "each + " + amount;

            return result;
        }
    }
}
