/*
 * Crafting materials numbered from 1, so 0 matches no member.
 */
using UnityEngine;

public enum CraftResource
{
    Red = 1,
    Green = 2,
    Blue = 3,
    Yellow = 4,
    Enchanting = 5
}
