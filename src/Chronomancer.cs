/*
 * Defines a hero class that raises profit with the run's played and skipped time. It also fills a
 * charge meter that grows each real second up to five charges per hero level. ChronoWarping
 * bundles the meter's current value, rate and cap, using the same variables the class holds. Init
 * also registers the rate, the cap and a maximum distortion as named context resources.
 * ApplyEffects binds the meter to the hero's class bonus stacks, shows an on-screen counter, and
 * keeps the profit effect and the cap updated through event handlers. DisableAll clears the meter,
 * hides the counter, and restores the building name and the time scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Filled by Chronomancer.Init and ApplyEffects with the class's own meter, rate and cap variables.
/// </summary>
public class ChronoWarping
{
    public VariableBignumber current;
    public VariableFloat profitPerSec;
    public VariableFloat maxValue;
}

public class Chronomancer : Hero
{
    SimpleEffect effect;
    BigNumber bonus_mult;
    public ChronoWarping chrono;
    /// <summary>
    /// The meter itself; ApplyEffects points it at the hero's ClassBonusStacks.
    /// </summary>
    public VariableBignumber chronoCurrent;
    public VariableFloat chronoMax;
    /// <summary>
    /// Meter gain per real second, starting at 0.2.
    /// </summary>
    public VariableFloat chronoTick;
    /// <summary>
    /// On-screen meter, shown only while the class is applied; it is created once and kept across
    /// later Init calls.
    /// </summary>
    public ChronoCounter counter;

    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Chronomancer;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Apprentice);
        LevelReq = 55;
        Feature = "Increases profits with time spent in current run. Has access to Compressed Time resource, used for spells with time distortion effects.";
        Description = "Time traveling techniques were thought to be nigh impossible to attain by the magical society, though some manipulation has been proved be plausible by the most cunning experimenters. While exact time or means cannot be discerned now, there've been reports of strangers with knowledge of future or past events appearing all around the world. Over time, this peculiar caste of wizards became known as Chronomancers. The Chronomancer is an adept time traveler, who's visited countless timelines in past, present and future. No one really knows where they came from or how did they attain their powers. He utilizes unknown technology to manipulate time at will. By compressing the time and tying himself to anchors within certain timelines, he can accelerate his perception of time or straight up jump forwards and backwards, using it to prolong and augment his spellcasting.";
        // 86400 seconds is one day of total play.
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.PlayedTimeTotal", "86400", "Reach total played time 1 days", false));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.8.Level", "1500", "Reach amount of The Nexus "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalUpgrades", "325", "Reach bought upgrades "));
        SpellList = new List<Spells>
        {
            Spells.GemResonance,
            Spells.SpellFocus,
            Spells.ConjureManabeast,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.VoidLure,
            Spells.RitualOfPower,
            Spells.VoidRadiance,
            Spells.SingularityBeam,
            Spells.Wormhole,
            Spells.TemporalDistortion,
            Spells.GenerateParadox,
            Spells.TimeHelix,
            Spells.ConvergeTimelines,
            Spells.Revert,
            Spells.StabilizeTheFlow,
            Spells.Superposition,
        };
        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.add = 0;
        effect.mult = 1;
        // The cap starts at 0, and RecalculateChrono sets it to five per level once ApplyEffects
        // runs.
        chronoMax = new VariableFloat(0);
        chronoTick = new VariableFloat(0.2f);
        chrono = new ChronoWarping();
        // ApplyEffects assigns chrono.current again once the meter is bound to the hero's stacks.
        chrono.current = chronoCurrent;
        chrono.profitPerSec = chronoTick;
        chrono.maxValue = chronoMax;
        if (counter == null)
        {
            // Built from the "chrono" prefab under Resources, parented to the hero object at local
            // offset (-40, -110), and kept hidden until ApplyEffects.
            counter = GameObject.Instantiate<ChronoCounter>(Resources.Load<ChronoCounter>("chrono"));
            GameManager.JoinTip(counter, counter.ShowTip, counter.HideTip);
            counter.transform.SetParent(GameManager.Instance.CurrentHero.transform);
            counter.transform.localPosition = new Vector3(-40f, -110f, 0);
            counter.transform.localScale = Vector3.one;
            counter.gameObject.SetActive(false);
        }
        // A new maximum-distortion variable of 10 is made on every Init, and the context resource
        // below points to this new object.
        counter.maxDistortion = new VariableFloat(10);
        // Keys are built from the enum name plus a suffix, for example "Chrono.Charge".
        GameContext.ContextAddResource(ResourceType.Chrono.ToString() + ".Charge", chronoTick);
        GameContext.ContextAddResource(ResourceType.Chrono.ToString() + ".MaxCharges", chronoMax);
        GameContext.ContextAddResource(ResourceType.Chrono.ToString() + ".MaxDistortion", counter.maxDistortion);
    }

    private void RecalculateChrono()
    {
        // Level 20 gives a cap of 100.
        chronoMax.SetValue(Level.ValueInt * 5);
    }

    public override void update()
    {
        AddChrono();
    }

    private void AddChrono()
    {
        // A meter already at the cap, where the clamp below leaves it, is not refilled, counted or
        // redrawn.
        if (chronoCurrent.Value.ToFloat() == chronoMax.ValueFloat)
            return;
        if (Time.timeScale == 0)
        {
            return;
        }
        float value = chronoCurrent.Value.ToFloat();
        // Dividing by timeScale turns scaled deltaTime into real seconds, so at rate 0.2, half a
        // real second adds 0.1 at any time scale.
        float toAdd = chronoTick.ValueFloat * Time.deltaTime / Time.timeScale;
        value += toAdd;
        // The statistic receives the whole toAdd, taken before the clamp below.
        Statistic.Change(Statistic.CTTotal, toAdd);
        if (value >= chronoMax.ValueFloat)
            value = chronoMax.ValueFloat;
        chronoCurrent.SetValue(value);
        update_counter();
        // The fill is the current value over the cap; 50 of 100 fills half the bar.
        counter.SetFiller(chrono.current.Value.ToFloat() / chrono.maxValue.ValueFloat);
    }

    public override void ApplyEffects()
    {
        // The meter's value lives in the hero's class bonus stacks, not in this class.
        chronoCurrent = GameManager.Instance.CurrentHero.ClassBonusStacks;
        chrono.current = chronoCurrent;
        update_effect();
        effect.Apply();
        // The profit multiplier is refreshed on each session-time change and the cap on each level
        // change. RecalculateChrono also runs once here, so the cap is correct before the first
        // fill.
        Statistic.TimeSession.OnChange += update_effect;
        Level.OnChange += RecalculateChrono;
        RecalculateChrono();
        counter.gameObject.SetActive(true);
        if (quotes == null) 
            quotes = new ChronomancerQS();
        quotes.Apply();
        update_counter();
        GameManager.Instance.BuildCreator.SetBuilding(8, "Temporal Anchor");
    }

    /// <summary>The label shows the loaded meter, which AddChrono leaves as it is when full.</summary>
    public override void PostLoad()
    {
        update_counter();
    }

    private void update_counter()
    {
        // Shows the current value and the cap as whole numbers, such as "37/100".
        counter.SetCont(chrono.current.Value.ToInt() + "/" + chrono.maxValue.ValueFloat.ToString("F0"));
    }

    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        Level.OnChange -= RecalculateChrono;
        counter.gameObject.SetActive(false);
        // The meter is emptied when the class is left, because it lives in the hero's shared
        // stacks variable.
        chronoCurrent.SetValue(0);
        effect.Delete();
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(8, "The Nexus");
        // The time scale is set back to 1, so no altered game speed carries over after the class
        // is left.
        Time.timeScale = 1f;
    }

    public void update_effect()
    {
        // Played plus skipped time, scaled by APSpeed, is raised to 0.64. One hour (3600 s) at
        // APSpeed 1 gives 3600^0.64 ≈ 188.8, so with a GetBonusMult of 1 the multiplier is 1 +
        // 0.25·188.8 ≈ 48.2.
        bonus_mult = 1 + 0.25f * ((GameManager.Instance.CurrentHero.PlayedTime.ValueInt + GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt) * GameManager.Instance.CurrentHero.APSpeed.Value).Pow(0.64f) * GetBonusMult();
        effect.mult = bonus_mult;
        effect.Update();
    }

    public override string Tips_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(base.Tips_text());
        builder.Append("Increase profits by ");
        builder.Append(GetBonusMult(bonus_mult));
        builder.AppendLine(". Increases over time.");
        builder.AppendLine();
        builder.Append("Skipped time: ");
        // Skipped time is shown on its own because it counts toward the bonus along with played
        // time.
        builder.AppendLine(Statistic.time_to_string(GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt, false));
        builder.Append(AdditionalDescription());

        return builder.ToString();
    }

    public override string Description_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("<b>");
        builder.Append(Name);
        builder.AppendLine("</b>");
        builder.AppendLine();

        builder.AppendLine("Requires: ");
        if (RequedClasses.Count > 0)
        {
            builder.Append("Class ");
            foreach (HeroesNames hn in RequedClasses)
            {
                builder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(hn).Hero.Name);
                builder.Append(" ");
            }
        }
        builder.AppendLine();
        builder.Append("Level ");
        builder.AppendLine(LevelReq.ToString());
        // Unlock conditions are listed only while the class is still locked.
        if (!Unlocked)
            foreach (ConditionUnlock c in Conditions2Unlock)
                builder.AppendLine(c.Preview(true));
        builder.AppendLine();
        builder.AppendLine("Increase profits over time.");
        builder.AppendLine();
        builder.Append(Description);
        return builder.ToString();
    }
}
