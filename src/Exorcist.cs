/*
 * Implements the Exorcist hero and its Hallowed Click pool. MegaClick holds the pool state
 * (current and maximum charges, seconds per charge, profit, charges per click) and publishes it to
 * GameContext. It also ties megaProfit to void bonus profit, void power and autoclick profit
 * through three effects. Exorcist owns one MegaClick. Each frame, update adds a charge whenever
 * the timer passes chargeTime, and charges beyond the cap become ClassBonusStacks, which drive the
 * click-profit multiplier. ApplyEffects shuts off void mana and bonus spawns, shows the counter
 * and wires SpendMega as mc.onMega; DisableAll undoes these steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MegaClick {

	/// <summary>
	/// Hallowed Clicks available now; update keeps this at or below megaMaxCharges by moving any
	/// excess into ClassBonusStacks.
	/// </summary>
	public VariableInt megaCharges;
	public VariableComplex chargeTime;
	public VariableComplex megaProfit;
	/// <summary>
	/// Charges taken by one normal (non-super) spend; GetHC caps it by the charges available.
	/// </summary>
	public VariableInt perClick;

	public VariableInt megaMaxCharges;

	public bool Super;

	public float superPower;

	/// <summary>
	/// Exorcist sets this to SpendMega; the bool chooses between spending GetHC() charges and
	/// emptying the whole pool.
	/// </summary>
	public Action<bool> onMega;


	public SimpleEffect mega_void_power, mega_void_amount, mega_auto_clicks;

	public MegaClick() : base() {

		megaCharges = new VariableInt(0);
		chargeTime = new VariableComplex(40);
		megaProfit = new VariableComplex(10000);
		perClick = new VariableInt(1);

		megaMaxCharges = new VariableInt(10);

		// Registers each variable under a name built from ResourceType.Exorcist plus a suffix, so
		// these same instances can be reached by name through GameContext.
		GameContext.ContextAddResource(ResourceType.Exorcist.ToString() + ".Charges", megaCharges);
		GameContext.ContextAddResource(ResourceType.Exorcist.ToString() + ".MaxCharges", megaMaxCharges);
		GameContext.ContextAddResource(ResourceType.Exorcist.ToString() + ".ChargeTime", chargeTime);
		GameContext.ContextAddResource(ResourceType.Exorcist.ToString() + ".MegaProfit", megaProfit);
		GameContext.ContextAddResource(ResourceType.Exorcist.ToString() + ".PerClick", perClick);

	   	// All three effects target megaProfit, start neutral (add 0, mult 1) and take their
	   	// parameter from a void or orb value. The constructor reads GameManager.Instance, so those
	   	// managers must exist when MegaClick is built.
	   	mega_void_amount = new SimpleEffect(megaProfit);
	   	mega_void_amount.add = 0;
	   	mega_void_amount.mult = 1;
	   	mega_void_amount.parameter = GameManager.Instance.VoidManaManager.VoidCore.BonusProfit;

	   	mega_void_power = new SimpleEffect(megaProfit);
	   	mega_void_power.add = 0;
	   	mega_void_power.mult = 1;
	   	mega_void_power.parameter = GameManager.Instance.VoidManaManager.Power;

	   	mega_auto_clicks = new SimpleEffect(megaProfit);
	   	mega_auto_clicks.add = 0;
	   	mega_auto_clicks.mult = 1;
	   	mega_auto_clicks.parameter = GameManager.Instance.Orb.autoclick_profit;

	}

	public void Activate(){
		// Disable does not touch the count, so this reset is what empties the pool for each
		// activation.
		megaCharges.SetValue(0);

		GameManager.Instance.Orb.mega = this;

	   	mega_void_amount.Apply();
	   	// Subscribing Update to the parameter's OnChange keeps megaProfit following that value
	   	// after the first Apply.
	   	GameManager.Instance.VoidManaManager.VoidCore.BonusProfit.OnChange += mega_void_amount.Update;

	   	mega_void_power.Apply();
	   	GameManager.Instance.VoidManaManager.Power.OnChange += mega_void_power.Update;

	   	mega_auto_clicks.Apply();
	   	GameManager.Instance.Orb.autoclick_profit.OnChange += mega_auto_clicks.Update;


	}

	public void Disable() {

		// The unsubscriptions below mirror Activate one for one.
		GameManager.Instance.Orb.mega = null;

	   	GameManager.Instance.VoidManaManager.VoidCore.BonusProfit.OnChange -= mega_void_amount.Update;
	   	GameManager.Instance.VoidManaManager.Power.OnChange -= mega_void_power.Update;
	   	GameManager.Instance.Orb.autoclick_profit.OnChange -= mega_auto_clicks.Update;

	   	mega_void_amount.Delete();
	   	mega_void_power.Delete();
	   	mega_auto_clicks.Delete();
	}

	public int GetHC(){
		// Returns min(perClick, megaCharges). With perClick 3, five charges give 3 and two charges
		// give 2; an empty pool gives 0.
		int amount = perClick.ValueInt;
		if (megaCharges.ValueInt < amount) {
			amount = megaCharges.ValueInt;
		}
		return amount;
	}

}

public class Exorcist : Hero {

  	private SimpleEffect effect;

	private BigNumber bonus_mult;

	public MegaClicksCounter counter;

	/// <summary>
	/// Seconds accumulated toward the next charge; ApplyEffects resets it to 0.
	/// </summary>
	private float timer;

	public MegaClick mc;

	private BigNumber prev_void_bonus;

		public Exorcist():base(){

		}

  public override void Init() {

    base.Init();

    NameKey = HeroesNames.Exorcist;
    Name = NameKey.ToString();
    RequedClasses.Add(HeroesNames.Apprentice);
    LevelReq = 50;

    Feature = "Hallowed Clicks - special clicks accumulating over time and through certain spells. They yield much more than manual clicks and autoclicks, benefiting from a bonus, calculated through Void Mana per Entity, Void Power and autoclick profit. Cannot use Void Mana and related spells and abilities.";
    Description = "The Exorcist is a member of the mysterious Inquisition and possesses both martial prowess and magical powers drawn from his devotion to the Seventh Star. His devotion to the laws of this realm prohibits him from utilizing Void powers, which he compensates by combining his mastery of arms with holy blessings, resulting in a deadly combination. Exorcist augments click profits and has access to Hallowed Clicks - special clicks periodically gained over time and via spells, which yield much more than ordinary clicks. He can't utilize void mana, but its bonuses are compensated by bonuses to the Hallowed Clicks, which also give the same amount of experience.";

    Conditions2Unlock.Add(new ConditionUnlockMore("Char.Total", "220", "Reach amount of attributes ", true));

    // Created once in Init, so a single instance with its GameContext registrations is reused
    // across activations.
    mc = new MegaClick();

    SpellList = new List<Spells>();
    SpellList.Add(Spells.Smite);
    SpellList.Add(Spells.SpellFocus);
    SpellList.Add(Spells.GemResonance);
    SpellList.Add(Spells.SwordOfAnklah);
    SpellList.Add(Spells.Empower);
    SpellList.Add(Spells.HolyFervor);
    SpellList.Add(Spells.HallowedWritings);
    SpellList.Add(Spells.DivineAlly);
    SpellList.Add(Spells.TemplarBrothers);
    SpellList.Add(Spells.Relentlessness);
    SpellList.Add(Spells.PowerOfSacrifice);
    SpellList.Add(Spells.ShatteringStrike);
    SpellList.Add(Spells.ConjureManabeast);
    SpellList.Add(Spells.SpiritOfValor);
    SpellList.Add(Spells.BattleTrance);

    effect = new SimpleEffect();
    effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
    effect.target = GameManager.Instance.Orb.click_profit;
    effect.add = 0;
    effect.mult = 1;

    ClosedBuildings = new List<string>();

  }

  private void SpendMega(bool super = false){

  		// A normal spend takes GetHC(), and a super spend empties the pool. With 7 charges and
  		// perClick 1, a normal spend leaves 6 and adds 1 to HCTotal; a super spend leaves 0 and
  		// adds 7.
  		int amount = !super ? mc.GetHC() : mc.megaCharges.ValueInt;
  		mc.megaCharges.Change(-amount);

  		update_counter();

  		quotes.onSpecial();

     	Statistic.Change(Statistic.HCTotal, amount);
  }

  protected override void RecalculateExp(double starting_exp, double boost){

  	    // Experience is starting_exp − 101 plus a product of factors. The first is a building
  	    // term, (TotalBuildings × ExpManaSources × APSpeed + 1)^0.855 + 100. It is multiplied by
  	    // log factors, each plus 1, for clicks with autoclicks (base 10), spell casts (natural log
  	    // / 4), session mana (log10), and clickable collects with ClassBonusStacks (natural log /
  	    // 2). boost scales the counts inside the logs. With every statistic at 0 the building term
  	    // is 101 and every other factor is 1, so the result is exactly starting_exp.
  	    experience.SetValue((starting_exp - 101) + ((Statistic.TotalBuildings.ValueInt * GameManager.Instance.CurrentHero.ExpManaSources.Value * GameManager.Instance.CurrentHero.APSpeed.Value + 1).Pow(0.855f) + 100) *

		(System.Math.Log((Statistic.Clicks.ValueInt + Statistic.AutoClicks.ValueInt) * boost + 1, 10) + 1) *

	    (System.Math.Log(Statistic.CastSpell.ValueInt * boost + 1) / 4 + 1) *

	    ((Statistic.ManaSession.Value + 1).Log10() + 1)  *

	    (System.Math.Log((Statistic.ClickableCollect.ValueInt + GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToUlong()) * boost + 1) / 2 + 1));

  }

 public override void ApplyEffects() {

 	close_buildings();


 	// The steps below reset the class state and zero the void spawn rate, the void income and the
 	// void mana balance. DisableAll restores the spawn rate and income to 1 but not the balance.
 	timer = 0;

 	GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);

 	GameManager.Instance.BonusSpawner.DisableAll();

   	GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 0;
 	GameManager.Instance.VoidManaManager.Income.SetValue(0);
    GameManager.Instance.VoidMana.SetValue(0);

    // The counter UI is instantiated from the mega_clicks resource only once, parented to the hero
    // at a fixed offset, and only reactivated on later calls.
    if (counter == null) {
	  counter = GameObject.Instantiate(Resources.Load<MegaClicksCounter>("mega_clicks"));
	  GameManager.JoinTip(counter, counter.ShowTip, counter.HideTip);
	  counter.transform.SetParent(GameManager.Instance.CurrentHero.transform);
	  counter.transform.localPosition = new Vector3(-40f, -110f, 0f);
	  counter.transform.localScale = Vector3.one;

	  counter.hero = mc;

	} else {

	  counter.gameObject.SetActive(true);
	}


	// Uses counter, so it must come after the block above.
	update_counter();

    recalculate_bonus();
    update_effect();
    effect.Apply();

    Level.OnChange += update_effect;

    GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
    GameManager.Instance.Orb.autoclick_profit.OnChange += update_effect;

    // Empties the pool and applies the megaProfit effects.
    mc.Activate();

    mc.onMega = SpendMega;

    if (quotes == null) {
      quotes = new ExorcistQS();
    }

    quotes.Apply();

    GameManager.Instance.BuildCreator.SetBuilding(2, "Libram");
    

  }

  public override void DisableAll() {

	GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 1;
	GameManager.Instance.VoidManaManager.Income.SetValue(1);

    mc.Disable();
	counter.gameObject.SetActive(false);	

    Level.OnChange -= update_effect;
    GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
    GameManager.Instance.Orb.autoclick_profit.OnChange -= update_effect;    

    effect.Delete();

    quotes.Disable();

    GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);

    GameManager.Instance.BuildCreator.SetBuilding(2, "Grimoire");

  }

  public override void update(){

		  	// At most one charge is granted per frame. Subtracting chargeTime instead of zeroing
		  	// the timer keeps the overshoot: with chargeTime 40 and timer 41.5, timer becomes 1.5
		  	// and one charge is added, or one stack if the pool is full.
		  	if ((double)timer >= mc.chargeTime.Value){
		  		timer = timer - (float)(mc.chargeTime.Value.ToDouble());

		  		if (mc.megaCharges.ValueInt < mc.megaMaxCharges.ValueInt){
		  			mc.megaCharges.Change(1);
		  		} else 
		  		{
		  			GameManager.Instance.CurrentHero.ClassBonusStacks.Change(1);
		  			update_effect();
		  		}
		  	}

		  	// Catches charges pushed above the cap by anything other than the step above. With cap
		  	// 10 and 13 charges, 3 stacks are added and charges are clamped to 10.
		  	if (mc.megaCharges.ValueInt > mc.megaMaxCharges.ValueInt){
		  		GameManager.Instance.CurrentHero.ClassBonusStacks.Change(mc.megaCharges.ValueInt - mc.megaMaxCharges.ValueInt);

		  		mc.megaCharges.SetValue(mc.megaMaxCharges.ValueInt);
		  		update_effect();
		  	}
		  	// The filler fraction runs from 0 toward 1 over one charge period. timer only grows
		  	// after this line, so the bar shows the value before this frame's delta.
		  	counter.SetFiller(timer / (float)(mc.chargeTime.Value.ToDouble()));

		  	update_counter();

		  	  timer += Time.deltaTime;
  }

 public void update_effect(){

  recalculate_bonus();

   effect.mult = bonus_mult;

   effect.Update();

 }

 private void update_counter() {
    counter.SetCont(mc.megaCharges.ValueInt.ToString() + "/" + mc.megaMaxCharges.ValueInt.ToString());
 }

 private void recalculate_bonus(){

	   // Multiplier = 1 + 1.25 × (stacks / 10)^0.81 × GetBonusMult(). With 0 stacks it is exactly
	   // 1; with 10 stacks and GetBonusMult() at 1 it is 1 + 1.25 = 2.25.
	   bonus_mult = 1 + 1.25f * ((GameManager.Instance.CurrentHero.ClassBonusStacks.Value / 10).Pow(0.81f)) * GetBonusMult();
 }

 public override string Tips_text() {
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    stringBuilder.Append(base.Tips_text());

    stringBuilder.Append("Click profit increase by ");
    stringBuilder.Append(GetBonusMult(bonus_mult));
    stringBuilder.Append(". Increases with character level and with excess Hallowed Clicks (generated when the Hallowed Click pool is full, total gained ");
    stringBuilder.Append( GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString("F0"));
    stringBuilder.AppendLine(").");

    stringBuilder.Append(AdditionalDescription());

    return stringBuilder.ToString();
 }

 public override string Description_text() {

    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    stringBuilder.Append("<b>");
    stringBuilder.Append(Name);
    stringBuilder.AppendLine("</b>");
    stringBuilder.AppendLine();

    stringBuilder.AppendLine("Requires: ");
    if (RequedClasses.Count > 0){
                stringBuilder.Append("Class ");
             foreach (var item in RequedClasses) {
                  stringBuilder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(item).Hero.Name);
                  stringBuilder.Append(" ");
             }
    }
    stringBuilder.AppendLine();

    stringBuilder.Append("Level ");
    stringBuilder.AppendLine(LevelReq.ToString());

    if (!Unlocked) {
             foreach( ConditionUnlock item in Conditions2Unlock) {
                  stringBuilder.AppendLine(item.Preview(true));
             }
    }

    stringBuilder.AppendLine();
    stringBuilder.AppendLine("Increase click profit. Have Hallowed Clicks.");
    stringBuilder.AppendLine();

    stringBuilder.Append(Description);
    stringBuilder.AppendLine();

    
    return stringBuilder.ToString();

 }


}
