/*
 * Models one challenge and its sub-tiers: the rules it imposes on the game while active, the
 * conditions that unlock, fail and complete it, an optional profit bonus from mysteries, and two
 * rich-text descriptions. ApplyRules switches off game systems through GameManager.Instance and
 * applies the effect rules, and RemoveRules undoes them. Subcribe hooks CheckObjectives to the
 * session timer. From then on, each time change re-tests the objectives, reports completion to the
 * ChallengeManager in manager and refreshes its text. Sub-tiers are built from a preceding
 * challenge, taking its objectives, effects, rules and reward.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Challenge
{
	public string Name;
	
	public int ID;

	/// <summary>
	/// Set true only at the end of ApplyRules and false at the start of RemoveRules.
	/// </summary>
	public bool Active = false;
	//conditions to unlock this challenge
	public List<ConditionUnlock> Conditions2Unlock;
	public ChallengeRulles Rules;
	//additional rules that apply solely upon activation of this (sub)tier
	public List<IEffect> EffectRules;
	/// <summary>
	/// Read by index alongside EffectRules in both description builders, so entry i must describe
	/// effect i.
	/// </summary>
	public List<string> EffectDescription = new List<string>();
	public string RewardDescription;
	//conditions after fufiling to fail this challenge
	public List<ConditionUnlock> Conditions2Fail;
	//tasks to complete to pass this challenge
	public List<ConditionUnlock> Objectives = new List<ConditionUnlock>();
	//reward for passing this challenge
	public ChallengeReward Reward;
	/// <summary>
	/// This class only reads Completed, while _completed is set by CheckObjectives when all
	/// objectives pass and cleared by ApplyRules.
	/// </summary>
	public bool Completed = false;
	public bool Subscribed = false;
	public ChallengeManager manager;
	public Challenge PrevTier = null;
	public bool _completed = false;
	/// <summary>
	/// Kept so that RemoveBonusMysts can unhook and delete the same effect that ApplyBonusMysts
	/// created.
	/// </summary>
	private SimpleEffect MystBonus = null;
	/// <summary>
	/// A value of 1 means no mystery bonus: ApplyBonusMysts and both description builders skip
	/// their bonus step.
	/// </summary>
	public BigNumber Bonus = 1d;

	/// <summary>
	/// Only Conditions2Unlock is created here. EffectRules, Rules, Conditions2Fail and Reward stay
	/// null until assigned from outside.
	/// </summary>
	public Challenge(string name, int id)
	{
		Conditions2Unlock = new List<ConditionUnlock>();
		Name = name;
		ID = id;
	}

	//constructor for subtier that inherits some fields from the preceding challenge
	public Challenge(string name, int id, Challenge prev_tier)
	{
		//copy the objectives from the previous challenge into this one
		foreach (ConditionUnlock condition in prev_tier.Objectives) {
			Objectives.Add(condition);
		}
		if (prev_tier.EffectDescription != null) {
			foreach (string description in prev_tier.EffectDescription) {
				EffectDescription.Add(description);
			}
		}
		// A fresh list, so effects added to this sub-tier do not appear in the preceding tier's
		// list.
		EffectRules = new List<IEffect>();
		if (prev_tier.EffectRules != null) {
			foreach (var effect in prev_tier.EffectRules) {
				EffectRules.Add(effect);
			}
		}
		//create new rules for this subtier as a copy of the preceding tier's rules
		Rules = new ChallengeRulles(prev_tier.Rules.MysteriesPower,
		        prev_tier.Rules.ChangeHero,
		        prev_tier.Rules.ChangePet,
		        prev_tier.Rules.Market,
		        prev_tier.Rules.Other,
		        prev_tier.Rules.Statistic,
		        prev_tier.Rules.Achieves,
		        prev_tier.Rules.Items,
		        prev_tier.Rules.OtherDescription);

		// Only the nine listed rule values are passed on, and TimeLimit and Remove are not.
		// Conditions2Unlock and Conditions2Fail are not copied either, so Conditions2Unlock stays
		// null and CheckConditions2Unlock returns true unless it is set later.
		RewardDescription = prev_tier.RewardDescription;
		Reward = prev_tier.Reward;
		PrevTier = prev_tier;
		Name = name;
		ID = id;
	}

	/// <summary>
	/// Runs on every change of the session time once subscribed. The text is refreshed on every
	/// call, whether or not the objectives pass.
	/// </summary>
	public void CheckObjectives()
	{
		if (CheckConditionsObjectives()) {
			//mark challenge as complete
			_completed = true;
			manager.CompleteChallenge(this);
		}
		manager.UpdateText(this);
	}

	/// <summary>
	/// The Subscribed flag stops a second subscription, which would make each time change run
	/// CheckObjectives twice.
	/// </summary>
	public void Subcribe()
	{
		if (!Subscribed) {
			Statistic.TimeSession.OnChange += CheckObjectives;
			Subscribed = true;
		}
	}

	public void OffSubscribe()
	{
		if (Subscribed) {
			Statistic.TimeSession.OnChange -= CheckObjectives;
			Subscribed = false;
		}
	}

	/// <summary>
	/// Requires Rules to be set. With Market allowed, the shop and buffs are explicitly reloaded,
	/// so a previous market-free challenge does not leave them off.
	/// </summary>
	public void ApplyRules()
	{
		_completed = false;

		//mysteries off

		if (!Rules.MysteriesPower) {
			GameManager.Instance.Reborn.TurnOff();
		}

		if (!Rules.Market) {
			GameManager.Instance.Shop.OffVip();
			GameManager.Instance.BuffManager.OffBuffs();
		} else {
			GameManager.Instance.Shop.Load();
			GameManager.Instance.BuffManager.OnBuffs();
		}

		//items off
		if (!Rules.Items) {
			GameManager.Instance.Craft.ClearSlots();
		}

		//Without pet
		if (!Rules.ChangePet) {
			GameManager.Instance.CurrentPet.Block();
		}

		// Rules.Other is a custom hook for this challenge; RemoveRules calls the matching
		// Rules.Remove.
		if (Rules.Other != null) {
			Rules.Other();
		}

		if (EffectRules != null) {
			foreach (var rule in EffectRules) {
				rule.Apply();
			}
		}
		// The bonus is applied after the effect rules, and Active only becomes true once every
		// step has run.
		ApplyBonusMysts();
		Active = true;
	}

	/// <summary>
	/// Undoes only the restrictions that ApplyRules placed, checked against the same rule flags.
	/// Cleared craft slots are not refilled here.
	/// </summary>
	public void RemoveRules()
	{
		Active = false;

		if (EffectRules != null) {
			foreach (var rule in EffectRules) {
				rule.Delete();
			}
		}

		if (!Rules.ChangePet) {
			GameManager.Instance.CurrentPet.Unblock();
		}

		if (!Rules.Market) {
			GameManager.Instance.Shop.Load();
			GameManager.Instance.BuffManager.OnBuffs();
		}

		if (Rules.Remove != null) {
			Rules.Remove();
		}
		RemoveBonusMysts();
		//without mysterious
		if (!Rules.MysteriesPower) {
			GameManager.Instance.Reborn.TurnOn();
		}
		// The time scale is reset to 1 on every removal, whatever the rules were.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Replaces the mystery profit multiplier with one scaled by Bonus. Hooking Update to
	/// SoulPower.OnChange keeps the effect in step as mysteries change.
	/// </summary>
	private void ApplyBonusMysts()
	{
		if (Bonus != 1) {
			MystBonus = new SimpleEffect(GameManager.Instance.Profit);
			MystBonus.mult = Bonus;
			MystBonus.parameter = Reborn.SoulPower;
			MystBonus.Apply();
			Reborn.SoulPower.OnChange += MystBonus.Update;
		}
	}

	private void RemoveBonusMysts()
	{
		if (MystBonus != null) {
			Reborn.SoulPower.OnChange -= MystBonus.Update;
			MystBonus.Delete();
		}
	}

	/// <summary>
	/// Returns true when the list is null or empty, and stops at the first condition that fails.
	/// </summary>
	public virtual bool CheckConditions2Unlock()
	{
		bool result = true;
		if (Conditions2Unlock != null) {
			foreach (var condition in Conditions2Unlock) {
				if (!condition.Check()) {
					result = false;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// All objectives must pass. An empty Objectives list counts as complete.
	/// </summary>
	public virtual bool CheckConditionsObjectives()
	{
		bool result = true;
		foreach (var condition in Objectives) {
			if (!condition.Check()) {
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true only when every fail condition holds.
	/// </summary>
	public virtual bool CheckConditions2Fail()
	{
		bool result = true;
		foreach (var condition in Conditions2Fail) {
			if (!condition.Check()) {
				result = false;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// In-play text: unlike GetDescription, it shows the current session time against the limit,
	/// effect previews and objective previews with true.
	/// </summary>
	public string GetProgressDescription()
	{
		var description = new System.Text.StringBuilder();
		// A value of -1 means no trial is running, so the trial header is added only during a
		// trial.
		if (GameManager.Instance.Trials.active != -1) {
			description.AppendLine("<b>Trial of the Skill</b>");
			description.AppendLine();
		}
		description.Append("<b>");
		description.Append("Challenge ");
		description.Append(Name);
		description.AppendLine("</b>");
		description.AppendLine();
		description.Append("<b>");
		description.Append("Rules: ");
		description.AppendLine("</b>");

		if (Rules.Other != null) {
			description.AppendLine(Rules.OtherDescription);
		}

		if (Bonus != 1) {
			description.Append("- Profit bonus from mysteries is increased to the bonus that would result from having ");
			description.Append(Bonus.ToReadableString("F2"));
			description.Append(" mysteries, by ");
			// Example: SoulPower.Value 0.5 with Bonus 2 gives 0.5 × 2 × 100 = 100, printed with
			// F2.
			description.Append((Reborn.SoulPower.Value * Bonus * 100).ToReadableString("F2"));
			description.AppendLine("%.");
		}
		if (EffectRules != null){
			for (int i=0; i < EffectRules.Count; ++i)
			{
					// Relies on EffectDescription having at least as many entries as EffectRules.
					description.Append(EffectDescription[i]);
					description.Append(": ");
					description.AppendLine(EffectRules[i].Preview(String.Empty));
			}
		}
		if (!Rules.ChangeHero) {
			description.AppendLine("- You can't change hero class.");
		}

		if (!Rules.ChangePet) {
			description.AppendLine("- You can't change pet.");
		}

		// The items rule is shown only once items are available through Paragon.
		if (!Rules.Items && GameManager.Instance.Paragon.ItemsIsAvailable) {
			description.AppendLine("- You can't use items.");
		}

		if (!Rules.Market) {
			description.AppendLine("- VIP, buffs, market is unavailable.");
		}

		if (!Rules.MysteriesPower) {
			description.AppendLine("- Mysteries don't increase profit.");
		}

		if (!Rules.Statistic) {
			description.AppendLine("- This Exile's stats aren't taken in account for the purpose of total stats, achievements and mysteries earned. Spells' bonuses that persist over Exiles do not stack.");
		}
		if (Conditions2Fail != null) {
			foreach (var condition in Conditions2Fail) {
				description.Append("- ");
				description.AppendLine(condition.Preview(true));
			}
		}
		if (Rules.TimeLimit != 0) {
			description.Append("- Time limit: ");
			description.Append(Statistic.time_to_string(Statistic.TimeSession.ValueInt));
			description.Append('/');
			description.Append(Statistic.time_to_string(Rules.TimeLimit));
			description.Append(" (");
			// Example: 30 s of a 60 s limit gives 0.5 and prints 50.00%. A run at 90 s is clamped
			// to 1 and prints 100.00%.
			float time_percentage = (float) Statistic.TimeSession.ValueInt / Rules.TimeLimit;
			if (time_percentage > 1f) time_percentage = 1f;
			time_percentage *= 100f;	
			description.Append(time_percentage.ToString("F2"));
			description.Append("%)");
			description.AppendLine();
		}
		description.AppendLine();
		description.Append("<b>");
		description.Append("Objectives: ");
		description.AppendLine("</b>");
		foreach (var condition in Objectives) {
			description.Append("- ");
			description.AppendLine(condition.Preview(true));
		}

		description.AppendLine();
		description.Append("<b>");
		description.Append("Reward: ");
		description.AppendLine("</b>");
		description.AppendLine(RewardDescription);
		return description.ToString();
	}

	/// <summary>
	/// Selection-screen text: shows completion or activation, the unlock requirements and the time
	/// limit alone. The reward section is left out once the challenge is completed.
	/// </summary>
	public string GetDescription()
	{
		var description = new System.Text.StringBuilder();
		description.Append("<b>");
		description.Append(Name);
		description.AppendLine("</b>");
		description.AppendLine();
		if (Completed) {
			description.Append("<b>");
			description.Append("Completed: ");
			description.AppendLine("</b>");
			description.AppendLine();
			description.AppendLine("Received the reward:");
			description.AppendLine(RewardDescription);
		} else if (manager.ActiveChallenge == this) {
			description.AppendLine("Activated.");
		}
		if (Conditions2Unlock != null) {
			description.AppendLine();
			description.Append("<b>");
			description.Append("Requirements: ");
			description.AppendLine("</b>");
			foreach (var condition in Conditions2Unlock) {
				description.Append("- ");
				description.AppendLine(condition.Preview(true));
			}
		}

		description.AppendLine();
		description.Append("<b>");
		description.Append("Rules: ");
		description.AppendLine("</b>");
		if (Rules.Other != null) {
			description.AppendLine(Rules.OtherDescription);
		}

		if (Bonus != 1) {
			description.Append("- Profit bonus from mysteries is increased to the bonus that would result from having ");
			description.Append(Bonus.ToReadableString("F2"));
			description.Append(" mysteries, by ");
			description.Append((Reborn.SoulPower.Value * Bonus * 100).ToReadableString("F2"));
			description.AppendLine("%.");
		}

		if (!Rules.ChangeHero) {
			description.AppendLine("- You can't change hero class.");
		}

		if (!Rules.ChangePet) {
			description.AppendLine("- You can't change pet.");
		}

		if (!Rules.Items && GameManager.Instance.Paragon.ItemsIsAvailable) {
			description.AppendLine("- You can't use items.");
		}

		if (!Rules.Market) {
			description.AppendLine("- VIP, buffs, market is unavailable.");
		}

		if (!Rules.MysteriesPower) {
			description.AppendLine("- Mysteries don't increase profit.");
		}

		if (!Rules.Statistic) {
			description.AppendLine("- This Exile's stats aren't taken in account for the purpose of total stats, achievements and mysteries earned. Spells' bonuses that persist over Exiles do not stack.");
		}
		if (EffectRules != null) {
			for (int i = 0; i < EffectRules.Count; ++i) {
				description.AppendLine(EffectDescription[i]);
			}
		}
		if (Conditions2Fail != null) {
			foreach (var condition in Conditions2Fail) {
				description.Append("- ");
				description.AppendLine(condition.Preview(true));
			}
		}
		if (Rules.TimeLimit != 0) {
			description.Append("- Time limit: ");
			description.Append(Statistic.time_to_string(Rules.TimeLimit));
			description.AppendLine();
		}
		description.AppendLine();
		description.Append("<b>");
		description.Append("Objectives: ");
		description.AppendLine("</b>");
		// Objectives use Preview(false) here, while the in-play progress text uses Preview(true).
		foreach (var condition in Objectives) {
			description.Append("- ");
			description.AppendLine(condition.Preview(false));
		}

		description.AppendLine();
		if (!Completed) {
			description.Append("<b>");
			description.Append("Reward: ");
			description.AppendLine("</b>");
			description.AppendLine(RewardDescription);
		}
		return description.ToString();
	}
}
