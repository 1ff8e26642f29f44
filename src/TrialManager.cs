/*
 * The trials (GameManager.Trials): the runes that start them and their regeneration, the
 * completed count, the running trial, rewards and the confirmation window. Its object is the
 * journal's trial page. A rune comes back TimerWin seconds after a completed trial and TimerFail
 * seconds after a failed one, and then every TimerWin seconds, while the runes are below maxRunes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrialManager : MonoBehaviour
{
    public VariableInt Completed = new VariableInt(0);
    public VariableInt Keys = new VariableInt(0);
    public int tries;
    /// <summary>The running trial's index in the list, -1 when none runs.</summary>
    public int active = -1;

    public VariableComplex RewardSize = new VariableComplex(1);
    public VariableComplex TimerWin = new VariableComplex(43200);
    public VariableComplex TimerFail = new VariableComplex(28800);
    public VariableComplex maxRunes = new VariableComplex(5);
    /// <summary>Percent of the time to the next attribute point that a completed trial skips.</summary>
    public VariableComplex apTimeReduction = new VariableComplex(0);

    public TrialConfirmation TrialConfirm;
    public TrialRewardList RewardList;
    public PromoShowResult RewardResult;
    public PromoShowResult SkinResult;
    public Button StartButton;
    public TextMeshProUGUI Label;

    private List<Trial> trials;
    private TrialBonuses bonuses;
    private TrialRewards rewards;
    private TrialSkinDrop skinDrop;
    /// <summary>Seconds to the next rune.</summary>
    private float timer;

    public void Init()
    {
        trials = new List<Trial> { new TrialChallenge(0) };
        bonuses = new TrialBonuses();
        bonuses.Init();
        rewards = new TrialRewards(GameManager.Instance.Craft.window.gambling.sprites, RewardResult);
        rewards.Init();
        skinDrop = new TrialSkinDrop();
        timer = TimerWin.ValueFloat;
        GameManager.Instance.GameTick += t => regenerate(t);
    }

    private void Update()
    {
        Label.text = "Runes: " + Keys.ValueInt + " / " + maxRunes.ValueInt + "\nNext rune in: " + Statistic.time_to_string((int)timer, true) + "\nTrials completed: " + Completed.ValueInt;
    }

    private void regenerate(float seconds)
    {
        while (Keys.ValueInt < maxRunes.ValueInt && seconds >= timer)
        {
            seconds -= timer;
            timer = TimerWin.ValueFloat;
            Keys.Change(1);
        }
        if (Keys.ValueInt < maxRunes.ValueInt)
            timer -= seconds;
    }

    /// <summary>Starts a trial when a rune is there and none runs.</summary>
    public void StartTrial()
    {
        if (Keys.ValueInt > 0 && active == -1)
            trials[0].Start();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        RewardList.Recheck();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Offline(int seconds)
    {
        regenerate(seconds);
    }

    /// <summary>The running trial, the runes, the counts, the time to the next rune and the rewards' pacers, for the save.</summary>
    public TrialSave Save()
    {
        var save = new TrialSave { active = active, completed = Completed.ValueInt, tries = tries, timer = timer, keys = Keys.ValueInt };
        save.Add(DustGambling.DropType.Relic, rewards.relicDrop.tries, rewards.relicDrop.good);
        save.Add(DustGambling.DropType.Coin, rewards.coinsDrop.tries, rewards.coinsDrop.good);
        return save;
    }

    public void Load(TrialSave save)
    {
        Completed.SetValue(save.completed);
        tries = save.tries;
        timer = save.timer;
        Keys.SetValue(save.keys);
        rewards.relicDrop.Load(save.Get(DustGambling.DropType.Relic));
        rewards.coinsDrop.Load(save.Get(DustGambling.DropType.Coin));
        active = save.active;
        if (active != -1)
            trials[active].Load();
    }

    public void CompleteTrial()
    {
        active = -1;
        Completed.Change(1);
        rewards.GetReward();
        Sprite sprite;
        string text;
        skinDrop.CheckDrop(out sprite, out text);
        if (text != string.Empty)
            SkinResult.Show("Reward:", sprite, text);
        AttributeManager attributes = GameManager.Instance.AttributeManager;
        attributes.RecalculateNeed();
        attributes.Offline((attributes.need * apTimeReduction.Value / 100).ToInt(), attributes.progress);
        bonuses.UpdateList();
        tries++;
        timer = TimerWin.ValueFloat;
    }

    public void ExitTrial()
    {
        active = -1;
        tries++;
        timer = TimerFail.ValueFloat;
    }
}
