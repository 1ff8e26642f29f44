/*
 * Implements a pet that collects incoming experience in a pool and moves it into its level frame
 * by frame, and that loses experience over time while the pool is empty. Whenever its charge timer
 * reaches one, it asks the hero to raise a random building that is under a mana cost cap. Seven
 * abilities sit in the effects dictionary, and each unlocks at its own pet level. RecheckAbilities
 * switches them on or off, and the simple abilities recompute their multiplier from a getter when
 * a watched statistic changes. ApplyEffects must run first because it wires the handlers, sets the
 * cost cap and activates abilities; DisableAll undoes the same subscriptions and deactivates every
 * ability.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Doppelganger : Pet
{
    /// <summary>
    /// Autoclick effect wrapped by the AutoPool ability; it is driven every frame through onUpdate
    /// rather than by a statistic event.
    /// </summary>
    protected EffectAutoClick auto_click_pool;
    /// <summary>
    /// Each SimpleEffect here targets one game stat and is owned by one DoppelAbilitySimple, which
    /// writes its mult from the matching getter.
    /// </summary>
    protected SimpleEffect shards_per_sec;
    protected SimpleEffect shards_per_click;
    protected SimpleEffect profit_lvl;
    protected SimpleEffect evo_eff;
    protected SimpleEffect inca_eff;
    protected SimpleEffect myst_eff;

    /// <summary>
    /// Holds each registered ability with its unlock level, getter and active flag; indexing a key
    /// that Init did not add throws KeyNotFoundException.
    /// </summary>
    protected Dictionary<Doppelganger.Abilities, Doppelganger.DoppelAbility> effects;

    /// <summary>
    /// Experience waiting to be moved into the level: AddExp fills it and update drains it.
    /// </summary>
    protected BigNumber exp_pool;

    /// <summary>
    /// Per-frame callbacks invoked at the end of update; ApplyEffects adds the AutoPool update
    /// here.
    /// </summary>
    protected Action onUpdate;

    protected BigNumber bonus;

    /// <summary>
    /// Screen position for the "Failed" text, fixed once in Init from the current pet position.
    /// </summary>
    protected Vector3 text_position;

    protected Color color;

    /// <summary>
    /// Highest current building cost up_building may pick; it is recomputed from all-time mana
    /// before each attempt.
    /// </summary>
    protected BigNumber max_building_cost;
    /// <summary>
    /// Charge toward the next building level: whole units are consumed, and the value is shown as
    /// the ability fill.
    /// </summary>
    protected float time_up_building;

    /// <summary>
    /// Optional candidate list for up_building; null means every building in GameManager.
    /// </summary>
    public List<BuildingVisual> targets = null;

    /// <summary>
    /// When true, an empty pool makes the pet lose experience every frame.
    /// </summary>
    public bool isLoseExp = true;

    /// <summary>
    /// Multiplier on all-time mana that gives the cost cap, so 1e6 all-time mana at 1000 caps costs
    /// at 1e9; 0 removes the cap.
    /// </summary>
    public int total_mana_mult = 1000;

    public override void Init()
    {
        base.Init();
        this.Name = "Doppelganger";
        this.NameKey = PetNames.Doppelganger;
        this.LevelReq = 1;

        this.Feature = string.Empty;
        this.ExpDescription = string.Empty;
        this.Description = string.Empty;
        this.effects = new Dictionary<Doppelganger.Abilities, Doppelganger.DoppelAbility>();
        this.auto_click_pool = new EffectAutoClick(0.5f, 1f, 1f, 1f, false, true, 1f, null);
        // Unlock levels rise by 20, from 60 for AutoPool to 180 for Myst.
        this.effects.Add(Doppelganger.Abilities.AutoPool, new Doppelganger.DoppelAbilityClick(60, new Doppelganger.getValue(this.getClicks), auto_click_pool));
        this.shards_per_click = new SimpleEffect(GameManager.Instance.Scrolls.ClickProgress);
        this.effects.Add(Doppelganger.Abilities.ShardClick, new Doppelganger.DoppelAbilitySimple(80, new Doppelganger.getValue(this.getShardsPerClick), this.shards_per_click));
        this.shards_per_sec = new SimpleEffect(GameManager.Instance.Scrolls.BaseProgress);
        this.effects.Add(Doppelganger.Abilities.ShardSec, new Doppelganger.DoppelAbilitySimple(100, new Doppelganger.getValue(this.getShardsPerSec), this.shards_per_sec));
        this.profit_lvl = new SimpleEffect(GameManager.Instance.Profit);
        this.effects.Add(Doppelganger.Abilities.Profit, new Doppelganger.DoppelAbilitySimple(120, new Doppelganger.getValue(this.getProfit), this.profit_lvl));
        this.evo_eff = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);
        this.effects.Add(Doppelganger.Abilities.Evo, new Doppelganger.DoppelAbilitySimple(140, new Doppelganger.getValue(this.getEvo), this.evo_eff));
        this.inca_eff = new SimpleEffect(GameManager.Instance.Scrolls.IncantationEfficiency);
        this.effects.Add(Doppelganger.Abilities.Inca, new Doppelganger.DoppelAbilitySimple(160, new Doppelganger.getValue(this.getInca), this.inca_eff));
        this.myst_eff = new SimpleEffect(Reborn.SoulPower);
        this.effects.Add(Doppelganger.Abilities.Myst, new Doppelganger.DoppelAbilitySimple(180, new Doppelganger.getValue(this.getMyst), this.myst_eff));
        // The pool starts empty, so the losing branch of update applies until AddExp, ResetExp or
        // OfflineWork fills it.
        this.exp_pool = new BigNumber(0.0);

        // Subtracting (-1.2, 1, 0) places the text 1.2 right of and 1 below the pet; z is then
        // forced to 0.
        this.text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1f, 0f);
        this.text_position.z = 0f;
        this.color = new Color(169f/255f, 51f/ 255f, 51f / 255f);
    }

    public override void ApplyEffects()
    {
        // AutoPool is updated per frame, Profit and Inca follow hero level, Evo follows the cast
        // count and Myst follows exile dust; ShardClick and ShardSec refresh only through
        // UpdateEffect.
        this.onUpdate += effects[Abilities.AutoPool].Update;
        GameManager.Instance.CurrentHero.Level.OnChange += effects[Abilities.Profit].Update;
        GameManager.Instance.CurrentHero.Level.OnChange += effects[Abilities.Inca].Update;
        Statistic.CastSpell.OnChange += effects[Abilities.Evo].Update;
        Statistic.EnchantingDustExile.OnChange += effects[Abilities.Myst].Update;
        // A pet level change can cross an unlock threshold, so abilities are rechecked on every
        // change.
        Level.OnChange += RecheckAbilities;
        this.time_up_building = 0f;
        // The cap is set before the first tick so that Tips_text already has a value to show.
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;

        SubscribeAP();
        // RecheckAbilities must come before UpdateEffect, because simple abilities ignore Update
        // while inactive; only the unlocked ones get their multiplier here.
        RecheckAbilities();
        UpdateEffect();

        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
    }

    public override void UpdateEffect()
    {
        // AutoPool is left out because it already updates every frame through onUpdate.
        effects[Abilities.ShardClick].Update();
        effects[Abilities.ShardSec].Update();
        effects[Abilities.Profit].Update();
        effects[Abilities.Evo].Update();
        effects[Abilities.Inca].Update();
        effects[Abilities.Myst].Update();
    }

    public override void update()
    {
        // Normally two levels' worth of experience per second moves across. A pool above 10 is
        // never cut below 10 in one frame, and at or below 10 it trickles at 5 per second.
        // Example: pool 15, Exp2LevelUp 500 and deltaTime 0.02 give exp 20, so the middle branch
        // adds 5 and leaves 10; after that the first branch adds 0.1 per frame.
        if (BigNumber.Sign(this.exp_pool) == 1)
        {
            BigNumber exp = Exp2LevelUp * Time.deltaTime * 2;
            if (this.exp_pool <= 10)
            {
                exp = 5 * Time.deltaTime;
                // Clamping keeps the pool from going negative on the last frames.
                if (exp > this.exp_pool) exp = this.exp_pool;
                this.exp_pool -= exp;
            }
            else if (this.exp_pool <= exp)
            {
                exp = this.exp_pool - 10;
                this.exp_pool = 10;
            }
            else
            {
                this.exp_pool -= exp;
            }
            AddExpConst(exp);

        } else if (isLoseExp) {
            // The pet loses one third of a level's experience per second, but only while total
            // experience is positive.
            if (BigNumber.Sign(this.TotalExp.Value) > 0)
            {
                AddExpConst(-Exp2LevelUp * Time.deltaTime / 3);
            }
            // When the loss overshoots below zero, RecalculateLevel is called with 0.
            if (BigNumber.Sign(TotalExp.Value) < 0)
            {
                RecalculateLevel(0);
            }
        }

        // This is checked before this frame's time is added, so the attempt fires on the frame
        // after the charge reaches 1. Only the whole part is removed, so 1.3 leaves 0.3.
        if (time_up_building >= 1) {
            max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
            up_building(time_up_building);
            time_up_building -= (int)time_up_building;
        }
        // ChargeAbilityBoost scales the rate: at boost 2 the charge fills in 0.5 s.
        time_up_building += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_up_building;

        // The null check is needed because onUpdate has no handlers before ApplyEffects or after
        // DisableAll.
        if (this.onUpdate != null)
        {
            this.onUpdate();
        }
    }

    public override void DisableAll()
    {
        // Queued experience is discarded, so re-enabling starts with an empty pool.
        this.exp_pool = 0.0;

        Level.OnChange -= RecheckAbilities;
        this.onUpdate -= effects[Abilities.AutoPool].Update;
        GameManager.Instance.CurrentHero.Level.OnChange -= effects[Abilities.Profit].Update;
        GameManager.Instance.CurrentHero.Level.OnChange -= effects[Abilities.Inca].Update;
        Statistic.CastSpell.OnChange -= effects[Abilities.Evo].Update;
        Statistic.EnchantingDustExile.OnChange -= effects[Abilities.Myst].Update;
        UnsubscribeAP();

        // Delete does nothing for abilities that are already inactive, so every entry can be swept
        // without checks.
        foreach (KeyValuePair<Doppelganger.Abilities, Doppelganger.DoppelAbility> ability in this.effects)
        {
            ability.Value.Delete();
        }

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    /// <summary>
    /// Picks a random building whose current cost is within max_building_cost (or any building when
    /// total_mana_mult is 0), raises it one level and counts it. It returns false and shows
    /// "Failed" when no building qualifies. It serves as the callback passed to the hero's
    /// UpBuilding.
    /// </summary>
    protected bool up_building()
    {
        List<BuildingVisual> visuals = new List<BuildingVisual>();
        if (targets == null)
        {
            visuals.AddRange(GameManager.Instance.Buildings);
        }
        else
        {
            // FindAll below returns a new list, so targets itself is never altered.
            visuals = targets;
        }
        visuals = visuals.FindAll(x => x.building.cost_current <= max_building_cost || total_mana_mult == 0);
        if (visuals != null && visuals.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so the index always stays inside
            // the list.
            Building building = visuals[UnityEngine.Random.Range(0, visuals.Count)].building;
            building.Level.Change(1);
            Statistic.TotalBuildings.Change(1);
            return true;
        }

        Fail();
        return false;
    }

    protected void up_building(float time)
    {
        // Hands the accumulated charge time and the picker above to the hero's UpBuilding.
        GameManager.Instance.CurrentHero.UpBuilding(time, null, up_building);
    }

    protected void Fail()
    {
        GameManager.Instance.AnimatedText.TextUp("Failed", text_position, color, -1.2f, 1.0f);
    }

    public override void AddExp(BigNumber exp)
    {
        // Incoming experience is boosted by the pet ExpBonus and queued in the pool instead of
        // being added to the level; update moves it over.
        this.exp_pool = this.exp_pool + GameManager.Instance.CurrentPet.ExpBonus.ApplyModOnVar(exp);
    }

    public override void ResetExp()
    {
        // 9.9 is below 10, so update drains it through the slow 5-per-second branch.
        this.exp_pool = 9.9f;
    }

    public override void OfflineWork(int sec)
    {
        // Offline time grants no experience for its length; the pool is simply set to 10.
        this.exp_pool = 10.0;
    }

    /// <summary>
    /// Activates each ability whose unlock level is at most the pet level and deactivates the rest;
    /// Apply and Delete ignore repeated calls. Example: at pet level 100, AutoPool, ShardClick and
    /// ShardSec are on, while Profit and the later ones are off.
    /// </summary>
    protected void RecheckAbilities()
    {
        int lvl = this.Level.ValueInt;
        foreach (KeyValuePair<Doppelganger.Abilities, Doppelganger.DoppelAbility> ability in this.effects)
        {
            if (ability.Value.level <= lvl)
            {
                ability.Value.Apply();
            }
            else
            {
                ability.Value.Delete();
            }
        }
    }

    protected virtual BigNumber getClicks()
    {
        return 0.0;
    }

    /// <summary>
    /// Computes 1 + 0.5 * power^0.2 * pet level, so power 1 at level 100 gives 51.
    /// </summary>
    protected virtual BigNumber getShardsPerSec()
    {
        return 1 + 0.5 * GetAbilityPower().Pow(0.2f) * this.Level.Value;
    }

    protected virtual BigNumber getShardsPerClick()
    {
        return 1 + 0.1f * GetAbilityPower().Pow(0.25f) * this.Level.Value;
    }

    /// <summary>
    /// Scales with both levels: power 1, pet level 120 and hero level 50 give 1 + 0.1 * 120 * 50 =
    /// 601.
    /// </summary>
    protected virtual BigNumber getProfit()
    {
        return 1 + 0.1f * GetAbilityPower().Pow(0.25f) * this.Level.Value * GameManager.Instance.CurrentHero.Level.Value;
    }

    protected virtual BigNumber getEvo()
    {
        // The cast count enters as its 0.3 power, so 1000 casts contribute a factor of about 7.9.
        return 1 + 0.1f * GetAbilityPower().Pow(0.25f) * this.Level.Value * Statistic.CastSpell.Value.Pow(0.3f);
    }

    protected virtual BigNumber getInca()
    {
        return 1 + 0.1f * GetAbilityPower().Pow(0.1f) * this.Level.Value + 0;
    }

    protected virtual BigNumber getMyst()
    {
        // Dust scales the bonus linearly: power 1, level 180 and no dust give 181.
        return (1 + 1f*GetAbilityPower().Pow(0.2f) * Level.Value * (1 + Statistic.EnchantingDustExile.Value));
    }

    /// <summary>
    /// Builds the tooltip from the building line and then one line per ability with its unlock
    /// level. Locked abilities are wrapped in a grey rich-text color tag. Ability values come live
    /// from the getters, not from the effects.
    /// </summary>
    public override string Tips_text()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.Tips_text());
        builder.AppendLine("Loses experience over time. Doesn't work while offline.");

        //Up building
        builder.Append("[1] ");
        builder.Append("Every ");
        // The shown period is 1 / ChargeAbilityBoost seconds, which matches the charge rate in
        // update.
        builder.Append(GetBonusAdditive(1f / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat));
        builder.Append(" sec increase level of random mana source by 1. ");
        // The cost cap line appears only when total_mana_mult is positive.
        if (total_mana_mult > 0)
        {
            builder.Append("Buying cost mustn't exceed ");
            builder.Append(GetBonusAdditive(max_building_cost));
            builder.Append(" mana. ");
        }

        builder.AppendLine();

        DoppelAbility ability = effects[Abilities.AutoPool];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("AutoClick 1 times per 2 sec, claiming your manual click shard pool.");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();
        
        ability = effects[Abilities.ShardClick];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase spell shards per click by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(".");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();
    
        ability = effects[Abilities.ShardSec];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase spell shards per sec by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(".");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();
    
        ability = effects[Abilities.Profit];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase profits by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(", based on character level.");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();

        ability = effects[Abilities.Evo];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase evocation efficiency by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(", based on amount of casts in this Exile.");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();
        
        ability = effects[Abilities.Inca];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase incantation efficiency by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(".");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();
    
        ability = effects[Abilities.Myst];
        if (!ability.active)
        {
            builder.Append("<color=#808080ff>");
        }
        builder.Append("[");
        builder.Append(ability.level);
        builder.Append("] ");
        builder.Append("Increase mysteries power by ");
        builder.Append(GetBonusMult(ability.get()));
        builder.Append(", based on enchanting dust collected in this Exile (");
        builder.Append(Statistic.EnchantingDustExile.Value.ToReadableString("F0"));
        builder.Append(").");
        if (!ability.active)
        {
            builder.Append("</color>");
        }

        builder.AppendLine();

        builder.Append(AdditionalDescription());
        return builder.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("Time left ");
        // Divides the remaining charge by the boost: charge 0.2 at boost 2 shows "0.40".
        builder.Append(((1 - time_up_building) / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat).ToString("F2"));
        builder.AppendLine(" sec");
        builder.Append("Yield 1 mana source");
        return builder.ToString();
    }

    /// <summary>
    /// Base class for abilities, holding an unlock level, a value getter and an active flag. The
    /// flag makes Apply and Delete act only on a real state change, so an effect is never applied
    /// twice or deleted while it is off.
    /// </summary>
    protected abstract class DoppelAbility
    {
        public DoppelAbility(int lvl, getValue updateValue)
        {
            this.level = lvl;
            this.get = updateValue;
        }

        /// <summary>
        /// The base Update only applies the active guard.
        /// </summary>
        public virtual void Update()
        {
            if (!this.active)
            {
                return;
            }
        }

        public virtual void Apply()
        {
            if (this.active)
            {
                return;
            }
            this.active = true;
        }

        public virtual void Delete()
        {
            if (!this.active)
            {
                return;
            }
            this.active = false;
        }

        public int level;

        public getValue get;

        public bool active;
    }

    /// <summary>
    /// Forwards Apply, Delete and Update to its autoclick effect, and only while the active flag
    /// permits.
    /// </summary>
    protected class DoppelAbilityClick : Doppelganger.DoppelAbility
    {
        public DoppelAbilityClick(int lvl, getValue updateValue, EffectAutoClick effect) : base(lvl, updateValue)
        {
            this.click = effect;
        }

        public override void Apply()
        {
            if (this.active)
            {
                return;
            }
            this.active = true;
            this.click.Apply();
        }

        public override void Delete()
        {
            if (!this.active)
            {
                return;
            }
            this.active = false;
            this.click.Delete();
        }

        public override void Update()
        {
            if (!this.active)
            {
                return;
            }
            this.click.Update();
        }

        private EffectAutoClick click;
    }

    /// <summary>
    /// Wraps a SimpleEffect whose mult is recomputed from the getter on each Update while active.
    /// </summary>
    protected class DoppelAbilitySimple : Doppelganger.DoppelAbility
    {
        public DoppelAbilitySimple(int lvl, getValue updateValue, SimpleEffect effect) : base(lvl, updateValue)
        {
            this.effect = effect;
        }

        public override void Apply()
        {
            if (this.active)
            {
                return;
            }
            this.active = true;

            this.effect.Apply();
        }

        public override void Delete()
        {
            if (!this.active)
            {
                return;
            }
            this.active = false;

            this.effect.Delete();
        }

        public override void Update()
        {
            if (!this.active)
            {
                return;
            }
            // The multiplier is set before effect.Update so that the refresh uses the new value.
            this.effect.mult = get();
            this.effect.Update();
        }

        private SimpleEffect effect;
    }

    /// <summary>
    /// Keys for the effects dictionary; Init registers seven of them.
    /// </summary>
    protected enum Abilities
    {
        Auto,
        AutoPool,
        ShardSec,
        AutoClicks,
        ShardClick,
        Profit,
        Evo,
        Inca,
        Myst,
        Void
    }

    /// <summary>
    /// Parameterless producer of an ability's current multiplier.
    /// </summary>
    protected delegate BigNumber getValue();
}
