/*
 * Makes the conditions that upgrade data names (ConditionNames): condition_function is the check
 * a Condition holds. More, Less, Max and Min compare the GameContext value under the parameter
 * with the argument (>, <, <=, >=; an unknown key never holds). PetLevel and HeroLevel hold while
 * the named companion or class is the current one at a level of at least the argument, SpellUse
 * while the named spell has been used that often, Achieve while the achievement with that key and
 * level is unlocked. No name at all holds always.
 */
using System;

public class ConditionFactory
{
    public delegate bool condition_function(string parameter, string argument);

    public static Condition Create(string name)
    {
        var result = new Condition();
        if (string.IsNullOrEmpty(name))
        {
            result.condition = (p, a) => true;
            return result;
        }
        switch ((ConditionNames)Enum.Parse(typeof(ConditionNames), name))
        {
            case ConditionNames.More:
                result.condition = (p, a) => compare(p, a, (v, x) => v > x);
                break;
            case ConditionNames.Less:
                result.condition = (p, a) => compare(p, a, (v, x) => v < x);
                break;
            case ConditionNames.Max:
                result.condition = (p, a) => compare(p, a, (v, x) => v <= x);
                break;
            case ConditionNames.Min:
                result.condition = (p, a) => compare(p, a, (v, x) => v >= x);
                break;
            case ConditionNames.PetLevel:
                result.condition = (p, a) =>
                {
                    var slot = GameManager.Instance.CurrentPet;
                    return slot != null && slot.Pet != null && slot.Pet.NameKey.ToString() == p && slot.Level.Value >= new BigNumber(a);
                };
                break;
            case ConditionNames.HeroLevel:
                result.condition = (p, a) =>
                {
                    var slot = GameManager.Instance.CurrentHero;
                    return slot != null && slot.Hero != null && slot.Hero.NameKey.ToString() == p && slot.Level.Value >= new BigNumber(a);
                };
                break;
            case ConditionNames.SpellUse:
                result.condition = (p, a) => GameManager.Instance.SpellBook.GetSpell((Spells)Enum.Parse(typeof(Spells), p)).Use.Value >= new BigNumber(a);
                break;
            case ConditionNames.Achieve:
                result.condition = (p, a) => GameManager.Instance.AchievManager.AllAchievs.Exists(x => x.Key.ToString() == p && x.Level.ToString() == a && x.Unlocked);
                break;
        }
        return result;
    }

    static bool compare(string key, string argument, Func<BigNumber, BigNumber, bool> check)
    {
        var v = GameContext.GetResource(key);
        return v != null && check(v.Value, new BigNumber(argument));
    }
}
