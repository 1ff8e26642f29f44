/*
 * Multiplies profit by a bonus that grows with the hero's experience, the pet's level and ability
 * power. ApplyEffects subscribes the recalculation to hero experience changes, and DisableAll
 * removes that subscription. While applied, update grants experience once per whole elapsed second
 * based on upgrades bought, and OfflineWork grants the same rate for offline seconds.
 */
using System;
using System.Text;
using UnityEngine;

public class Golem : Pet
{
    SimpleEffect effect;

    BigNumber bonus = 1;
    bool applied;

    float timer;
    ulong time_update = 1;

    public Golem() { }

    public override void Init()
    {
        base.Init();

        Name = "Golem";
        NameKey = PetNames.Golem;
        LevelReq = 20;
        Feature = "Profits increase with character experience.";
        ExpDescription = "Experience gained per second depends on number of upgrades bought.";
        Description = "Powerful servant, brought to life by magic. Increases profits based on character's experience.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalUpgrades", "60", "Reach bought upgrades "));

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.add = 0;
        effect.mult = 1;
    }

    public override void update()
    {
        if (!applied)
            return;

        if (timer >= time_update)
        {
            // time_update is 1, so subtracting count removes whole seconds and the fraction
            // carries into the next frame.
            int count = (int)timer / (int)time_update;
            timer -= count;
            // Example: 100 bought upgrades give 100^0.45 ≈ 7.94, halved to about 3.97 experience
            // per second before ExpBonus.
            AddExpConst(ExpBonus.ApplyModOnVar(Math.Pow(Statistic.BoughtUpgrades.ValueInt, 0.45f) / 2)
                        * count);
        }
        timer += Time.deltaTime;
    }

    public override void ApplyEffects()
    {
        UpdateEffect();
        effect.Apply();

        applied = true;
        // This subscription keeps the profit bonus current as hero experience changes. DisableAll
        // must remove it, or UpdateEffect keeps running after the pet is gone.
        GameManager.Instance.CurrentHero.HeroExp.OnChange += UpdateEffect;
        SubscribeAP();
        timer = 0;
    }

    //обновить данные
    public override void UpdateEffect()
    {
        // Example: hero experience 1e6 gives (1e6)^0.32 ≈ 83.2, times 0.0065 ≈ 0.54. At pet level
        // 10 with ability power 1, that makes the bonus about 6.4x.
        bonus = 1 + 0.0065f * GameManager.Instance.CurrentHero.HeroExp.Value.Pow(0.32) * Level.ValueInt
                    * GetAbilityPower();
        effect.mult = bonus;
        effect.Update();
    }

    public override void DisableAll()
    {
        effect.Delete();
        GameManager.Instance.CurrentHero.HeroExp.OnChange -= UpdateEffect;
        UnsubscribeAP();
        applied = false;
    }

    public override void OfflineWork(int sec)
    {
        AddExpConst(ExpBonus.ApplyModOnVar(Math.Pow(Statistic.BoughtUpgrades.ValueInt, 0.45f) / 2)
                                            * sec);
    }

    public override string Tips_text()
    {
        StringBuilder tip = new StringBuilder();
        tip.Append(base.Tips_text());

        tip.Append("Profits increase by ");
        tip.Append(GetBonusMult(bonus));
        tip.AppendLine(". Increases with character experience and is multiplied by pet's level.");
        tip.AppendLine("Experience gained per second depends on number of upgrades bought.");

        tip.Append(AdditionalDescription());
        return tip.ToString();
    }
}
