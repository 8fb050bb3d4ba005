/*
 * A GameUnit for structures. It never moves, turns, gets knocked back or plays hurt effects, and
 * its HP bar stays visible. Its stats come from a combat-property template looked up by
 * combatPropId. It remembers which attacker keeps hitting it, and on death raises onDestroy
 * whether or not normal death handling runs.
 */
using System;
using UnityEngine;

public class LevelPvP2Building : GameUnit
{
	public int combatPropId;

	public int buildingEntry;

	public Action onDestroy;

	public float lastGetDmgTime = 0f;

	private Func<GameUnit> lastGetDmgFromGetter;

	public bool isShowDead = true;

	public override int team
	{
		get
		{
			return _team;
		}
		set
		{
			_team = value;
			// Changing the team also marks the HP bar friendly for the main player's team.
			friendlyHpBar = (value == (int)CombatUnitTeams.MainPlayer);
		}
	}

	public bool destroyed
	{
		get
		{
			return isDead;
		}
	}

	public GameUnit lastGetDmgFrom
	{
		get
		{
			return (lastGetDmgFromGetter == null) ? null : lastGetDmgFromGetter();
		}
		set
		{
			lastGetDmgFromGetter = ((!(value != null)) ? null : value.MakeSafeRef());
		}
	}

	protected override void Start()
	{
		// Spells are gathered from sibling components when none were assigned, before base.Start
		// runs.
		if (spells == null || spells.Length <= 0)
		{
			spells = base.GetComponents<SpellBase>();
		}
		if (normalSpells.Count <= 0)
		{
			normalSpells.AddRange(base.GetComponents<NormalSpellBase>());
		}
		base.Start();
		// Set after base.Start, so these values come last.
		navAgent.avoidancePriority = 0;
		navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		autoHideHpBar = false;
		alwaysHideHpBar = false;
	}

	/// <summary>
	/// Stores the new id and rebuilds the stats at once.
	/// </summary>
	public void ResetBuildingCombatProperties(int combatPropId)
	{
		this.combatPropId = combatPropId;
		ResetCombatProperties();
	}

	protected override void ResetCombatProperties()
	{
		CreatureCombatPropTemplate creatureCombatPropTemplate = null;
		try
		{
			creatureCombatPropTemplate = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
		}
		catch (Exception ex)
		{
			Exception e = ex;
			// A failed lookup is only logged; default stats follow.
			Debug.LogWarning(e);
		}
		GameUnitCombatData gameUnitCombatData;
		if (creatureCombatPropTemplate != null)
		{
			gameUnitCombatData = new GameUnitCombatData();
			gameUnitCombatData.hp = creatureCombatPropTemplate.maxHp;
			gameUnitCombatData.maxHp = creatureCombatPropTemplate.maxHp;
			gameUnitCombatData.damage = creatureCombatPropTemplate.damage;
			gameUnitCombatData.armor = creatureCombatPropTemplate.armor;
			gameUnitCombatData.crit = creatureCombatPropTemplate.crit;
			gameUnitCombatData.dodge = creatureCombatPropTemplate.dodge;
			gameUnitCombatData.critDmgRatio = creatureCombatPropTemplate.critDmgRatio;
			gameUnitCombatData.hit = creatureCombatPropTemplate.hit;
			gameUnitCombatData.magicdef = creatureCombatPropTemplate.magicdef;
			gameUnitCombatData.Resist = creatureCombatPropTemplate.resist;
			gameUnitCombatData.StormDefence = creatureCombatPropTemplate.StormDefence;
			gameUnitCombatData.StrategyDefence = creatureCombatPropTemplate.StrategyDefence;
			gameUnitCombatData.NaturalDefence = creatureCombatPropTemplate.NaturalDefence;
			gameUnitCombatData.CareerDefDec = creatureCombatPropTemplate.CareerDefDec;
			BindCombatData(gameUnitCombatData);
			return;
		}
		gameUnitCombatData = GameUnitCombatData.GetDefault();
		if (gameUnitCombatData != null)
		{
			// Without a template the building gets default stats with hp and maxHp at
			// float.MaxValue.
			gameUnitCombatData.maxHp = float.MaxValue;
			gameUnitCombatData.hp = gameUnitCombatData.maxHp;
		}
		BindCombatData(gameUnitCombatData);
	}

	/// <summary>
	/// These empty overrides keep the building from being pushed, animated or turned.
	/// </summary>
	public override void ThrowBack(GameUnit source, float time, float dist)
	{
	}

	public override void HitBack(GameUnit source, float v)
	{
	}

	public override void PlayHurt(int hurtEffectId)
	{
	}

	public override void FaceTo(Vector3 targetPos)
	{
	}

	public override void FaceToImmediate(Vector3 targetPos)
	{
	}

	protected override void OnDead()
	{
		// With isShowDead false the base death handling is skipped, but onDestroy still fires.
		if (isShowDead)
		{
			base.OnDead();
		}
		if (onDestroy != null)
		{
			onDestroy();
		}
	}

	/// <summary>
	/// Ignores invincible sources. The attacker changes only when none is set or its last hit is
	/// over 3 seconds old. Example: A hits at 10, B at 12, so A stays and the time stays 10. B hits
	/// again at 14; 14−10 is over 3, so B takes over and the time becomes 14.
	/// </summary>
	protected virtual void OnHostileSpell(GameUnit source)
	{
		if (!source.invincible)
		{
			if (lastGetDmgFrom == null || Time.time - lastGetDmgTime > 3f)
			{
				lastGetDmgFrom = source;
			}
			if (source == lastGetDmgFrom)
			{
				lastGetDmgTime = Time.time;
			}
		}
	}
}
