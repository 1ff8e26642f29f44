/*
 * On click or Unlock, unlocks the first row entry of the category matching Key, only if still
 * locked.
 */
using UnityEngine;

public class DirectUnlock : MonoBehaviour
{
    public AchievementKey Key;
    Achievement achieve;

    private void Start()
    {
        achieve = GameManager.Instance.AchievManager.AchievList.Find(x => x.Key == Key).Row[0];
    }

    public void Unlock()
    {
        if(!achieve.Unlocked)
        {
            achieve.Unlock();
        }
    }

    private void OnMouseDown()
    {
        Unlock();
    }
}
