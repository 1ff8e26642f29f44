/*
 * Shows the current hero's active gallery portrait by placing a copy of its frame object under
 * Content at 1.78 scale, replacing any earlier copy.
 */
using UnityEngine;

public class PortraitFrame : MonoBehaviour
{
    public GameObject Portrait;
    public Transform Content;

    public void UpdateFrame()
    {
        if (!GameManager.Instance.Gallery.Classes.ContainsKey(GameManager.Instance.CurrentHero.Hero.NameKey)) return;
        var frame = GameManager.Instance.Gallery.Classes[GameManager.Instance.CurrentHero.Hero.NameKey].GetFrame();
        UpdateFrame(frame);
    }

    public void UpdateFrame(GameObject portrait)
    {
        if (Portrait != null)
        {
            // Equal names mean the same frame is already shown, so rebuilding is skipped;
            // Gallery.Init makes names distinct within a key.
            if (Portrait.name == portrait.name) return;
            Destroy(Portrait);
        }
        Portrait = Instantiate(portrait,Content);
        Portrait.transform.localPosition = Vector3.zero;
        Portrait.transform.localScale = Vector3.one * 1.78f;
    }
}
