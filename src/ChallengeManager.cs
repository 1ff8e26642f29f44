/*
 * The challenges (GameManager.ChallengeManager): the list, the chosen and the running challenge,
 * starting, completing and escaping one, the completed count, and the checks other parts ask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeManager : MonoBehaviour
{
    public List<Challenge> Challenges;
    public Challenge ActiveChallenge;
    public Challenge SelectedChallenge;
    public Button Start;
    public Journal journal;

    public VariableInt CompletedChallenges;
    public VariableBignumber Target;

    public Action afterComplete, afterEscape;

    public void Open()
    {
        // gap: issue 8
    }

    public void StartChallenge(Action onStart, Action onDecline)
    {
        // gap: issue 8
    }

    public void CompleteChallenge(Challenge challenge)
    {
        // gap: issue 8
    }

    public void UpdateText(Challenge challenge)
    {
        // gap: issue 8
    }

    public bool StatsIsOn()
    {
        return ActiveChallenge == null || ActiveChallenge.Rules.Statistic;
    }

    public bool GeodeRecheck()
    {
        // gap: issue 8
        return false;
    }
}
