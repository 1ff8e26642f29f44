/*
 * Keeps a pool of floating text popups. TextUp takes an instance from pool, or creates one under
 * text_place, then sets its position, scale, text and colour, activates it and records it in
 * active. Each FlyingTextAnimation later hands itself back through TextSet2Pool, which deactivates
 * it and returns it to pool. AvailableText caps the number of active popups at max_limit, and
 * callers can check it before building a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedText : MonoBehaviour
{
    public Transform text_place;
    public FlyingTextAnimation text_prefab;

    public List<FlyingTextAnimation> pool;
    public List<FlyingTextAnimation> active;

    private int max_limit = 50;


    void Awake()
    {
        pool = new List<FlyingTextAnimation>();
    }

    private FlyingTextAnimation createText()
    {
        // SetParent keeps world scale by default, so the prefab's local scale is saved first and
        // restored after parenting.
        FlyingTextAnimation text = Instantiate(text_prefab);
        Vector3 scale = text.transform.localScale;
        text.transform.SetParent(text_place);
        text.transform.localScale = scale;
        text.gameObject.SetActive(false);
        return text;
    }

    public void TextSet2Pool(FlyingTextAnimation text)
    {
        active.Remove(text);
        text.gameObject.SetActive(false);

        pool.Add(text);
    }


    public bool AvailableText
    {
        get { return Settings.FlyingText && active.Count < max_limit; }
    }

    public void TextUp(string text, Vector3 position, Color color = default(Color), float speed = 1f, float size = 1f)
    {
        if (!AvailableText) return;

        // default(Color) is transparent black (0,0,0,0), so that exact value means no colour was
        // given and is replaced by white.
        if (color == default(Color)) color = Color.white;

        FlyingTextAnimation  text_object;

        // A pooled instance is reused before a new one is created, starting with the oldest entry.
        if (pool.Count > 0)
        {
            text_object = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            text_object = createText();
        }

        text_object.Speed = speed;

        text_object.transform.position = position;
        if (size != 1f) text_object.transform.localScale = Vector3.one * size;
        text_object.transform.localScale = Vector3.one * size;
        text_object.transform.SetAsLastSibling();

        text_object.text.text = text;
        text_object.text.color = color;

        // The colour is assigned before activation, and FlyingTextAnimation.OnEnable resets its
        // timer, so a reused popup starts at the given alpha with a fresh lifetime.
        text_object.gameObject.SetActive(true);
        active.Add(text_object);
    }
}
