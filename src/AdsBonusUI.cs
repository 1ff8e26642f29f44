/*
 * Shows an ads reward's remaining time as a cooldown fill and an optional tip. Once timer passes
 * update_time, Update refreshes both every frame. When the fill is full it resets timer and hides
 * the object.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AdsBonusUI : MonoBehaviour
{
    public Text Tip;
    public Image CD;
    public AdsReward target;
    float timer;
    bool active_tip;
    public float update_time = 0.5f;

    void Update()
    {
        if (timer > update_time)
        {
            // The fill grows from 0 at activation to 1 when CurrentTime reaches 0; for example,
            // Duration 60 with 15 left gives 0.75.
            CD.fillAmount = (target.Duration - target.CurrentTime) / target.Duration;
            if (CD.fillAmount >= 1)
            {
                timer = 0;
                gameObject.SetActive(false);
            }
            if (active_tip)
            {
                update_tip();
            }
        }
        timer += Time.deltaTime;
    }

    public void ShowTip()
    {
        active_tip = true;
        update_tip();
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        active_tip = false;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    private void update_tip()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(target.Description);
        sb.AppendLine();
        sb.Append("Time left: ");

        // Splits whole seconds into hours, minutes and seconds and writes only the nonzero parts.
        // For example, 3725 gives "1h 2m 5s " and 3600 gives "1h ". Under one second, nothing
        // follows "Time left: ".
        int time = (int)target.CurrentTime;
        int s = 0;
        int m = 0;
        int h = 0;
        s = time % 60;
        time = time / 60;
        if (time > 0)
        {
            m = time % 60;
            time = time / 60;
            if (time > 0)
            {
                h = time;
            }
        }
        if (h > 0)
        {
            sb.Append(h);
            sb.Append("h ");
        }
        if (m > 0)
        {
            sb.Append(m);
            sb.Append("m ");
        }
        if (s > 0)
        {
            sb.Append(s);
            sb.Append("s ");
        }

        Tip.text = sb.ToString();
    }
}
