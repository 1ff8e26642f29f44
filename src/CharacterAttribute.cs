/*
 * Serializable data for one attribute: its invested and effective levels, its main effect, a
 * description template and level-gated perks. Reset hands the invested points back to the
 * manager's Free pool, and each Perk applies or removes its effect only when its state actually
 * changes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterAttribute
{
    public Attributes Key;
    public VariableInt Level;
    public VariableInt TrueLevel;
    public CharacterEffect main_effect;
    public string Description;
    public List<Perk> perks;

    /// <summary>
    /// Only TrueLevel is refunded and subtracted, so any part of Level that was not invested
    /// survives; e.g. Level 12 with TrueLevel 10 returns 10 points and leaves Level at 2.
    /// </summary>
    public void Reset()
    {
        GameManager.Instance.AttributeManager.Free.Change(TrueLevel.ValueInt);
        Level.Change(-TrueLevel.ValueInt);
        TrueLevel.SetValue(0);
    }

    public string GetDescription()
    {
        // based is read as a multiplier: 1.25 renders as 25.00%.
        return Description.Replace("#1", ((main_effect.based - 1) * 100).ToString("F2")+"%");
    }

    public string Preview()
    {
        return main_effect.Preview();
    }

    public class Perk
    {
        public int Level;
        public string Description;
        public SimpleEffect effect;
        /// <summary>
        /// Guards Activate and Deactivate so an effect is applied or deleted only on a real change
        /// of state.
        /// </summary>
        bool activated = false;

        public Perk(int level, SimpleEffect e, string des)
        {
            Level = level;
            effect = e;
            Description = des;
        }

        public string GetDescription()
        {
            string val;
            if (effect.parameter != null && Settings.ColoredTips)
                val = "<color=#e2b018>" + effect.Preview(string.Empty) + "</color>";
            else
                val = effect.Preview(string.Empty);
            return Description.Replace("#1",  val);
        }

        public void Activate()
        {
            if (activated)
                return;
            effect.Apply();
            // Subscribing to the parameter's changes keeps the perk's effect current, and
            // Deactivate removes the same handler so it is not left attached.
            if (effect != null && effect.parameter != null)
                effect.parameter.OnChange += effect.Update;
            activated = true;
        }

        public void Deactivate()
        {
            if (!activated)
                return;
            effect.Delete();
            if (effect != null && effect.parameter != null)
                effect.parameter.OnChange -= effect.Update;
            activated = false;
        }
    }
}
