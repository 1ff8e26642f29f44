/*
 * Extends the market menu tip with a notice when the market cannot be used: a guest notice when
 * UserID is 0, otherwise a challenge notice when the active challenge's rules disable the market.
 */
using UnityEngine;
using System.Text;

public class ShopTip : MenuTip
{
    public UIButton button;//чтоб ховать, ибо прикольно
    bool challenge_locked = false;//чтоб подсвечивать вниз

    void Update()
    {
        // Refreshed every frame; with no active challenge, the market is never challenge-locked.
        if(GameManager.Instance.ChallengeManager.ActiveChallenge != null)
        {
            challenge_locked = !GameManager.Instance.ChallengeManager.ActiveChallenge.Rules.Market;
        }else
        {
            challenge_locked = false;
        }
    }

    public override void Open(string text)
    {
        // The guest check comes first, so a guest in a locked challenge sees only the login
        // notice.
        if(GameManager.Instance.UserID == 0)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Not available to guest users.");
            sb.Append("Please log in!");

            text = text + sb;
        }else
        if(challenge_locked)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Not available in this challenge.");

            text = text + sb;
        }

        base.Open(text);
    }

}
