/*
 * A timed buff: Update counts its whole-second CurrentTime down, On applies the effect list, and
 * Off removes it when time hits zero. SetTime replaces the time, Activate adds to it and turns the
 * buff on, and AddTime only extends it. Each resets Duration to the new total, so the cooldown
 * fill starts over at empty. OffOnReset and OnOnReset remove and restore the effects without
 * changing the remaining time.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Text;
using UnityEngine.UI;

public class Buff : MonoBehaviour
{
    public int ID;
    public bool Active;
    public float Duration;
    public int CurrentTime;
    public List<SimpleEffect> effect;
    public string Description;
    public TextMeshProUGUI Tip;
    public Image CD;
    float timer;
    bool active_tip;
    float counter;
    public float update_time = 0.5f;

    public void Init(int id, float time = -1)
    {
        ID = id;
        Active = false;
        // Stores the time without applying anything. The default -1 leaves CurrentTime negative,
        // which the next Update treats as expired.
        CurrentTime = (int)time;
        Duration = CurrentTime;
    }

    void On()
    {
        if (!Active)
        {
            gameObject.SetActive(true);
            Active = true;
            foreach (var e in effect)
            {
                e.Apply();
            }
            counter = 0;
        }
    }

    void Off()
    {
        if (Active)
        {
            Active = false;
            foreach (var e in effect)
            {
                e.Delete();
            }
            gameObject.SetActive(false);
        }
        if (active_tip)
        {
            HideTip();
        }
    }

    public void OffOnReset()
    {
        if (Active)
        {
            foreach (var e in effect)
            {
                e.Delete();
            }
            gameObject.SetActive(false);
            Active = false;
        }
        if (active_tip)
        {
            HideTip();
        }
    }

    public void OnOnReset()
    {
        // Only a buff with time left comes back, so one that expired before the reset stays off.
        if (!Active && CurrentTime > 0)
        {
            foreach (var e in effect)
            {
                e.Apply();
            }
            gameObject.SetActive(true);
            Active = true;
        }
    }

    public void SetTime(float time)
    {
        CurrentTime = (int)time;
        Duration = CurrentTime;
        if (CurrentTime > 0)
        {
            On();
        }
        else
        {
            Off();
        }
    }

    public void Activate(float time)
    {
        // Time stacks: 30 left plus 20 gives 50, and Duration becomes 50, so the fill restarts.
        CurrentTime += (int)time;
        Duration = CurrentTime;
        if (CurrentTime > 0)
        {
            On();
        }
    }

    public void AddTime(float time)
    {
        CurrentTime += (int)time;
        Duration = CurrentTime;
    }

    void Update()
    {
        if (Time.timeScale == 0) return;

        // Dividing by timeScale measures unscaled seconds, and the early return above freezes the
        // buff while the game is paused.
        float deltaTime = Time.deltaTime / Time.timeScale;
        counter += deltaTime;

        if (CurrentTime > 0)
        {
            // The counter keeps the leftover fraction, so at most one second is taken per frame.
            // Any extra from a long frame is used up on later frames.
            if (counter >= 1)
            {
                CurrentTime--;
                counter--;
            }
        }
        else
        {
            Off();
        }

        if (timer > update_time)
        {
            // Duration is a float, so this is float division: Duration 50 with 20 left gives 0.6.
            CD.fillAmount = (Duration - CurrentTime) / Duration;
            if (CD.fillAmount >= 1)
            {
                timer = 0;
            }
            if (active_tip)
            {
                update_tip();
            }
        }
        timer += deltaTime;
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
        sb.AppendLine(Description);
        sb.AppendLine();
        sb.Append("Time left: ");
        sb.Append(Statistic.time_to_string(CurrentTime, true));

        Tip.text = sb.ToString();
    }
}
