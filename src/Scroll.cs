/*
 * One of the scroll slots: the spell put in it, its charge progress, and a cast on click.
 */
using UnityEngine;

public class Scroll : MonoBehaviour
{
    public Spell spell;
    public bool active;

    public void Clear(bool flag)
    {
        // gap: issue 4
    }

    public void StopAction()
    {
        // gap: issue 4
    }

    public void AddProgressBuild(float v, bool flag = true, bool flag2 = true)
    {
        // gap: issue 4
    }

    public float TakeShards(float v)
    {
        // gap: issue 4
        return 0;
    }
}
