/*
 * Fades in the image material's effect colour with the orb's auto-click rate. The rate divided by
 * max gives the target, clamped at 1, and the current level moves toward it at animationSpeed per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class DruidAnimation : MonoBehaviour
{
    [SerializeField] private RawImage image;
    [SerializeField] private Color color;
    [SerializeField]
    private float animationSpeed;
    [SerializeField]
    private float max;
    [SerializeField] float target;
    [SerializeField] float current;
    private Material material;
    void Awake()
    {
        material = image.material;
        SetMaterialState(0f);
    }

    // Update is called once per frame
    void Update()
    {
        // For example, 5 clicks per second with max 20 give 0.25.
        target = GameManager.Instance.Orb.autoclickPerSec / max;
        if (target > 1f)
            target = 1f;

        if (target == current)
            return;

        if (Mathf.Abs(target - current) <= Time.deltaTime * animationSpeed)
            current = target;
        else
            current += Mathf.Sign(target - current) * Time.deltaTime * animationSpeed;

        SetMaterialState(current);
    }

    private void SetMaterialState(float t)
    {
        // The level drives only alpha; the serialized colour supplies RGB.
        color.a = t;

        this.material.SetColor("_EffectsLayer2Color", color);
    }
}
