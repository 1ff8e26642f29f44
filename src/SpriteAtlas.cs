/*
 * A set of sprites by name (building icons, achievement art, weapon icons, portraits).
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteAtlas
{
    public Sprite Get(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
