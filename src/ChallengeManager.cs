/*
 * The challenges (GameManager.ChallengeManager): the list, the chosen and the running challenge,
 * starting, completing and escaping one, the completed count, and the checks other parts ask.
 * Its object is the journal's challenge page, with a row for each challenge. A challenge starts the
 * run anew (the exile's reset, without mysteries) under its rules; it fails when all its fail
 * conditions hold or its time limit is reached, and it can be left through the exile page's home.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour
{
    public List<Challenge> Challenges;
    public Challenge ActiveChallenge;
    public Challenge SelectedChallenge;
    public Button Start;
    public Journal journal;
    /// <summary>The chosen challenge's description.</summary>
    public TextMeshProUGUI Label;
    public Blind Blind;
    public ChallengeMessage Message;
    public ChallengeSounds Sounds;
    /// <summary>The exile page: its challenge label shows the running challenge's progress.</summary>
    public ExilePage Page;

    public VariableInt CompletedChallenges = new VariableInt(0);
    /// <summary>Set to 1 when the alchemist's secret recipe is brewed (SecretRecipe).</summary>
    public VariableBignumber Target = new VariableBignumber(0);

    public Action afterComplete, afterEscape;

    private List<ChallengeChoose> rows = new List<ChallengeChoose>();

    public void Init()
    {
        Challenges = new List<Challenge>();
        Challenge challenge = new Challenge("Powerless", 1);
        challenge.Rules = new ChallengeRulles();
        challenge.Rules.TimeLimit = 3600;
        challenge.Conditions2Fail = new List<ConditionUnlock> { new ConditionUnlockVariable(Statistic.Clicks, "1", "Fails when you click the orb: ") };
        challenge.Objectives.Add(new ConditionUnlockVariable(Statistic.ManaSession, "1e9", "Earn mana "));
        challenge.Reward = new ChallengeReward { attributes = 5 };
        challenge.RewardDescription = "5 attribute points.";
        Challenges.Add(challenge);
        challenge = new Challenge("Secret recipe", 121);
        challenge.Rules = new ChallengeRulles(myst: true, change_hero: true);
        challenge.Objectives.Add(new ConditionUnlockVariable(Target, "1", "Brew the alchemist's secret recipe.", false));
        challenge.Reward = new ChallengeReward { attributes = 10 };
        challenge.RewardDescription = "10 attribute points.";
        Challenges.Add(challenge);

        foreach (Challenge c in Challenges)
        {
            c.manager = this;
            ChallengeChoose row = new GameObject(c.Name).AddComponent<ChallengeChoose>();
            row.transform.SetParent(transform);
            row.manager = this;
            row.Init(Label, c);
            row.gameObject.AddComponent<Button>().onClick.AddListener(row.Choose);
            rows.Add(row);
        }
        Start.gameObject.SetActive(false);
        GameManager.Instance.GameTick += t => checkFail();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        foreach (ChallengeChoose row in rows)
            row.Check();
    }

    /// <summary>Asks, then starts the selected challenge; onDecline runs when the player declines.</summary>
    public void StartChallenge(Action onStart, Action onDecline)
    {
        Challenge challenge = SelectedChallenge;
        GameManager.Instance.ConfirmWindow.Open("Start the challenge " + challenge.Name + "? Your progress of this exile will be lost.", () => begin(challenge, onStart));
        GameManager.Instance.ConfirmWindow.OnDecline = onDecline;
    }

    private void begin(Challenge challenge, Action onStart)
    {
        if (ActiveChallenge != null)
            Escape();
        Target.SetValue(0);
        // The rules come first, so that the run starts with the starting mana they leave.
        run(challenge);
        GameManager.Instance.Ascend();
        if (onStart != null)
            onStart();
        UpdateText(challenge);
    }

    /// <summary>Sets the challenge of the ID given (a save's running one) going again; none for another ID.</summary>
    public void Load(int id)
    {
        Challenge challenge = Challenges.Find(x => x.ID == id);
        if (challenge == null)
            return;
        run(challenge);
        UpdateText(challenge);
    }

    /// <summary>The challenge runs: its rules, its checks and the blind.</summary>
    private void run(Challenge challenge)
    {
        ActiveChallenge = challenge;
        challenge.ApplyRules();
        challenge.Subcribe();
        Blind.StartShowText(challenge.Rules.TimeLimit != 0);
        if (challenge.Rules.TimeLimit != 0)
            Blind.StartBlind(challenge.Rules.TimeLimit);
    }

    /// <summary>The reward comes with the first completion; every completion counts.</summary>
    public void CompleteChallenge(Challenge challenge)
    {
        end(challenge);
        Message.Open(challenge, true);
        Sounds.Success();
        if (!challenge.Completed)
        {
            challenge.Completed = true;
            challenge.Reward.Apply();
            challenge.Reward.AddAttributes();
            challenge.Reward.ApplyAction();
        }
        CompletedChallenges.Change(1);
        if (afterComplete != null)
            afterComplete();
    }

    /// <summary>Ends the running challenge as failed: by its fail conditions, its time limit or home.</summary>
    public void Escape()
    {
        Challenge challenge = ActiveChallenge;
        if (challenge == null)
            return;
        end(challenge);
        Message.Open(challenge, false);
        Sounds.Fail();
        if (afterEscape != null)
            afterEscape();
    }

    /// <summary>Ends the running challenge with no failure, as a save loads over it; the trial's handlers go with it.</summary>
    public void Stop()
    {
        if (ActiveChallenge != null)
            end(ActiveChallenge);
        afterComplete = afterEscape = null;
    }

    private void end(Challenge challenge)
    {
        ActiveChallenge = null;
        challenge.RemoveRules();
        challenge.OffSubscribe();
        Blind.StopBlind();
    }

    private void checkFail()
    {
        Challenge challenge = ActiveChallenge;
        if (challenge == null)
            return;
        if (challenge.Conditions2Fail != null && challenge.CheckConditions2Fail() || challenge.Rules.TimeLimit != 0 && Statistic.TimeSession.ValueInt >= challenge.Rules.TimeLimit)
            Escape();
    }

    public void UpdateText(Challenge challenge)
    {
        Page.challenge_label.text = challenge.GetProgressDescription();
    }

    public bool StatsIsOn()
    {
        return ActiveChallenge == null || ActiveChallenge.Rules.Statistic;
    }

    /// <summary>The spells a companion's level reduction allowed are checked again when it goes.</summary>
    public bool GeodeRecheck()
    {
        return true;
    }
}
