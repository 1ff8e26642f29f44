/*
 * A set of sprites by name (building icons, achievement art, weapon icons, portraits).
 */
using UnityEngine;

public class SpriteAtlas
{
    public Sprite Get(string name)
    {
        // gap: issue 3
        return null;
    }
}
