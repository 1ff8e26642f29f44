/*
 * An entry of the class list: its class, icon and hero object; a click selects the class.
 */
using UnityEngine;

public class HeroChoose
{
    public HeroesNames HeroName;
    public Sprite ClassIcon;
    public Hero Hero;
}
