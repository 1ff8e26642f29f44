/*
 * The game's shared registry. Effects (the formulas of EffectFactory) are registered under their
 * EffectNames names as soon as the class is first touched, because SimpleEffect's constructor
 * fetches them. Resources are Variables stored by key ("Base.Mana", "Building.1.Level"...); a later
 * registration under the same key replaces the earlier one, and an unknown key gives null.
 */
using System.Collections.Generic;

public static class GameContext
{
    private static Dictionary<string, Effect> effects = EffectFactory.CreateAll();
    private static Dictionary<string, Variable> resources = new Dictionary<string, Variable>();

    public static Effect GetEffect(string name)
    {
        Effect effect;
        effects.TryGetValue(name, out effect);
        return effect;
    }

    public static Variable GetResource(string key)
    {
        Variable value;
        resources.TryGetValue(key, out value);
        return value;
    }

    public static void ContextAddResource(string key, Variable value)
    {
        resources[key] = value;
    }
}
