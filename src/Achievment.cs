#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class AchievementFormat
{
	public string Key;
	public string Level;
	public string Name;
	public string SpriteKey;
	public string Description;
	public string Points;
	public string Condition;
	public string Parameter;
	public string Argument;
}

public class Achievement
{
	public AchievementKey    Key;
	public int          Level;
	public char[]       Name;
	public string       Description;
	public bool         Unlocked;
	public int          Reward;
	public string       Sprite;
	public AchievementManager manager;
	public Action       OnUnlock;

	virtual public void Init()
	{
		if( Unlocked) return;
		Subscribe();
	}

	public void Check()
	{
		if(Unlocked || !this.CheckUnlockable()) return;
		if(CheckUnlock()) Unlock();
	}

	virtual public bool CheckUnlock()
	{ return this.condition(); }

	virtual protected bool condition()
	{ return false; }

	virtual protected void OnChangeUnlock(){}

	virtual public void Reset()
	{
		if(Unlocked)
		{
			manager.AchievUnlocked.Change(-1);
			manager.AchievsPoints .Change(-Reward);
			Unlocked = false;
		}
	}
	virtual public void Unlock()
	{
		if(!Unlocked)
		{
			Unlocked = true;
			manager.AchievUnlocked.Change(1);
			manager.AchievsPoints .Change( Reward);
			manager.unlock_message.Unlock(this);
			OnChangeUnlock();
		}
	}

	virtual public string Preview()
	{
		string progressText = string.Empty;
		if(Unlocked) progressText = "complete";

		return progressText;
	}
	protected bool CheckUnlockable()
	{
		return GameManager.Instance.ChallengeManager.StatsIsOn() || !( (int) Key < 300 );
	}

	virtual protected void Subscribe(){}
	virtual protected void UnSubscribe(){}

	public Sprite GetSprite() => manager.Atlas.Get( Sprite.Split('/')[0]);
}

public class SimpleAchievement : Achievement
{
	public string parameter;
	public BigNumber  argument;

	protected Variable param;
	protected bool     param_sub;
	protected bool     context_sub;

	public SimpleAchievement(){}

	protected override bool condition()
	{
		if(Unlocked || !this.CheckUnlockable()) return Unlocked;
		return param.Value >= argument;
	}
	override public bool CheckUnlock()
	{
		if(Unlocked || !this.CheckUnlockable()) return Unlocked;
		Subscribe();
		bool res = condition();
		if(res) UnSubscribe();
		return res;
	}
	protected override void Subscribe()
	{
		if(!param_sub)
		{
			if(param == null) {
				param = GameContext.GetResource( parameter);
				if( param == null) {
					Debug.Log(parameter);
				}
			}
			param.OnChange += Check;
			param_sub      = true;
		}
	}
	protected override void UnSubscribe()
	{
		if(param_sub)
		{
			param.OnChange -= Check;
			param_sub      = false;
		}
	}
	protected override void OnChangeUnlock()
	{
		if(Unlocked) UnSubscribe();
		else         Subscribe();
	}

	override public string Preview()
	{
		string progressText = string.Empty;
		if( Unlocked || param == null)
			return argument.ToReadableString("F0");
		if(param != null)
		{
			var vBuilder = new System.Text.StringBuilder();
			vBuilder.Append( param.Value    .ToReadableString("F0"));
			vBuilder.Append( " / "                                  );
			vBuilder.Append( argument       .ToReadableString("F0"));
			vBuilder.Append( " ("                                   );
			vBuilder.Append((param.Value / argument * (BigNumber)100d).ToReadableString("F2"));
			vBuilder.Append("%)"                                    );
			progressText = vBuilder.ToString();
		}
		return progressText;
	}

}
public class SecretAchievemet : Achievement
{
	public Func<bool> Condition;
	public Action<SecretAchievemet> Sub;
	public Action<SecretAchievemet> Unsub;
	public Action Func;
	public Action OnReset;

	bool sub = false;

	public SecretAchievemet(){}
	public SecretAchievemet(string name)
	{ Name = name.ToCharArray(); }
	public override void Init()
	{
		if(Unlocked) return;
		if(!sub)
		{
			Sub( this);
			sub = true;
		}
	}
	public override void Reset()
	{
		base.Reset();
		OnReset?.Invoke();
	}
	protected override bool condition()
	{ return Condition(); }
	public override bool CheckUnlock()
	{
		Func?.Invoke();
		bool unlock = Condition();
		if(!unlock && !sub)
		{
			Sub( this);
			sub = true;
		}
		return unlock;
	}
	protected override void OnChangeUnlock()
	{
		if(Unlocked) Disable();
		else if ( !sub)
		{
			Sub(this);
			sub = true;
		}
	}
	override public string Preview()
	{ return null; }
	public void Disable()
	{
		if(sub)
		{
			Unsub( this);
			sub = false;
		}
	}
}

[System.Serializable]
public class AchievementCategory
{
	public AchievementKey               Key   ;
	public AchievementGroup             Group ;
	public List<Achievement>  Row   ;
	private bool loaded = false;

	public void Init()
	{
		if(!loaded) Row[0].Init();
		else        loaded = false;
		foreach( var a in Row) a.Init();
	}
	public void Restart() { foreach( var a in Row) a.Reset(); }
	public void Load( int level)
	{
		for( int i = 0; i < level && i < Row.Count; ++i)
		{
			Row[i].Unlock();
			Row[i].Init();
		}
		if( level < Row.Count)
		{
			Row[level].Init();
			for( int i = level + 1; i < Row.Count; ++i)
				Row[i].Reset();
		}
		loaded = true;
	}
	public void Add( Achievement achiv)
	{
		if( Row == null)
		{
			Row = new List<Achievement>();
			SetGroup( (int) achiv.Key);
			Row.Add( achiv);
			return;
		}
		for( int i = 0; i < Row.Count; ++i)
		{
			if(Row[i].Level > achiv.Level)
			{
				Row.Insert( i, achiv);
				return;
			}
		}
		Row.Add( achiv);
	}
	private void SetGroup( int id)
	{
		if( (id >= 40 && id < 90) || id == 8)
			Group = AchievementGroup.Sources;
		else if( (id >= 90 && id < 200) || id == 6)
			Group = AchievementGroup.Classes;
		else if( (id >= 200 && id < 300) || id == 7)
			Group = AchievementGroup.Pets;
		else if( id >= 300)
			Group = AchievementGroup.Secrets;
		else
			Group = AchievementGroup.Common;
	}
}
