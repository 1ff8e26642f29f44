/*
 * Shows frames per second, averaged over about one real second, and the object starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    public Text label;
    private float counter;
    private float timer;

    private void Awake()
    {
        label.text = string.Empty;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        timer = 0;
        counter = 0;
    }

    private void Update()
    {
        if (Time.timeScale == 0) return;
        // Dividing by timeScale gives real seconds, e.g. a 0.01 delta at scale 0.5 adds 0.02.
        timer += Time.deltaTime / Time.timeScale;
        counter++;
        if (timer >= 1)
        {
            label.text = (counter / timer).ToString("F1");
            timer = 0;
            counter = 0;
        }
    }
}
