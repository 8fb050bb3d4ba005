/*
 * Steers a spawned regular unit in a PvE MOBA level. Every 0.2 seconds it refreshes its chase
 * target. With none it heads for the nearest enemy or the next lane objective. It then asks its
 * spell rule for a spell and either casts it on the rule's chosen target or closes distance.
 * Reactions to hits and calls for help redirect movement and stamp the timers that decide how long
 * a distant target is kept.
 */
using System;
using UnityEngine;

public class LevelPvERegularUnitAI : MonoBehaviour
{
	protected GameUnit gameunit;

	/// <summary>
	/// Starting at 0.2 delays the first decision by one interval after spawning.
	/// </summary>
	protected float updateTimer = 0.2f;

	private float lastGetDmgFromTargetTime = 0f;

	private float lastHandleCallHelpTime = 0f;

	public float attackAttackRadius = 7f;

	public SpellCastRuleBase spellCastRule;

	private Func<GameUnit> curTargetRefGetter;

	public GameUnit curChasingTarget
	{
		get
		{
			return (curTargetRefGetter == null) ? null : curTargetRefGetter();
		}
		set
		{
			curTargetRefGetter = ((!(value != null)) ? null : value.MakeSafeRef());
		}
	}

	private void Awake()
	{
		gameunit = base.gameObject.GetComponent<GameUnit>();
		if (gameunit == null)
		{
			base.enabled = false;
		}
		else
		{
			if (spellCastRule == null)
			{
				// With no rule set in the inspector the default rule is used, so Update calls it
				// without a null check.
				spellCastRule = DefaultSpellCastRule.GetDefault();
			}
		}
	}

	private void Update()
	{
		if (FightMgr.IsGameOver)
		{
			gameunit.InterruptCurrentSpell();
			gameunit.Stop();
			base.enabled = false;
		}
		else if (!FightMgr.pause && !FightMgr.IsGameOver && !gameunit.isDead)
		{
			// Dead units and paused fights make no decisions, and the timer does not run down
			// meanwhile.
			updateTimer -= Time.deltaTime;
			if (updateTimer > 0f)
			{
				return;
			}
			updateTimer = 0.2f;
			if (!IsValidTarget(curChasingTarget))
			{
				// A target that died, left attackAttackRadius or stopped being a valid enemy is
				// replaced by the nearest enemy in range, possibly null.
				curChasingTarget = gameunit.FindNearestEnemy(attackAttackRadius);
			}
			GameUnit chasingTarget = curChasingTarget;
			if (chasingTarget == null)
			{
				SetAutoObjective();
			}
			else if (chasingTarget is LevelPvP2Building)
			{
				curChasingTarget = gameunit.FindNearestEnemy(attackAttackRadius);
			}
			else if ((chasingTarget.transform.position - base.transform.position).magnitude > attackAttackRadius && Time.time - lastGetDmgFromTargetTime > 2.5f)
			{
				// A distant target is kept while it has damaged this unit within 2.5 seconds, as
				// stamped by OnHostileSpell.
				SetAutoObjective();
			}
			// Called even when chasingTarget is null; -1 means no spell this tick.
			int spellId = spellCastRule.SelectSpell(gameunit, chasingTarget);
			if (spellId != -1)
			{
				// SelectTarget may return another unit. Range is checked against that unit, but
				// the walk goes toward chasingTarget.
				GameUnit target = gameunit.SelectTarget(spellId, chasingTarget);
				if (gameunit.IsTargetInSpellRange(spellId, target))
				{
					gameunit.Cast(spellId, target);
				}
				else
				{
					gameunit.RunTo(chasingTarget.transform.position, 0.8f, false);
				}
			}
		}
	}

	private bool IsValidTarget(GameUnit target)
	{
		return GameUnit.IsValidEnemy(gameunit, target) && (target.transform.position - base.transform.position).magnitude < attackAttackRadius && !target.isDead;
	}

	private bool SetAutoObjective()
	{
		GameUnit nearestEnemy = gameunit.FindNearestEnemy(attackAttackRadius);
		if (nearestEnemy != null)
		{
			gameunit.RunTo(nearestEnemy.transform.position, 0.8f, false);
			return true;
		}
		GameUnit primaryObjective = GetPrimaryObjective();
		if (primaryObjective != null)
		{
			gameunit.RunTo(primaryObjective.transform.position, 0.8f, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Units on selfBase's team attack enemyTower0, enemyTower1, then enemyBase; others attack the
	/// self structures in the same order. Returns null outside a LevelPvEMOBAScript level.
	/// </summary>
	private GameUnit GetPrimaryObjective()
	{
		if (LevelScript.Instance as LevelPvEMOBAScript == null)
		{
			return null;
		}
		LevelPvEMOBAScript levelPvEMOBAScript = LevelScript.Instance as LevelPvEMOBAScript;
		if (levelPvEMOBAScript.selfBase.team == gameunit.team)
		{
			if (levelPvEMOBAScript.enemyTower0 != null && !levelPvEMOBAScript.enemyTower0.destroyed)
			{
				return levelPvEMOBAScript.enemyTower0;
			}
			if (levelPvEMOBAScript.enemyTower1 != null && !levelPvEMOBAScript.enemyTower1.destroyed)
			{
				return levelPvEMOBAScript.enemyTower1;
			}
			if (!levelPvEMOBAScript.enemyBase.destroyed)
			{
				return levelPvEMOBAScript.enemyBase;
			}
		}
		else
		{
			if (levelPvEMOBAScript.selfTower0 != null && !levelPvEMOBAScript.selfTower0.destroyed)
			{
				return levelPvEMOBAScript.selfTower0;
			}
			if (levelPvEMOBAScript.selfTower1 != null && !levelPvEMOBAScript.selfTower1.destroyed)
			{
				return levelPvEMOBAScript.selfTower1;
			}
			if (!levelPvEMOBAScript.selfBase.destroyed)
			{
				return levelPvEMOBAScript.selfBase;
			}
		}
		return null;
	}

	/// <summary>
	/// With no target the unit runs at the source. With a different target it turns only toward a
	/// Creature or building source, and only 2.5 seconds after the last call for help. Hits from
	/// the current target refresh the damage time.
	/// </summary>
	private void OnHostileSpell(GameUnit source)
	{
		if (curChasingTarget == null)
		{
			gameunit.RunTo(source.transform.position, 0.8f, false);
			lastGetDmgFromTargetTime = Time.time;
		}
		else if (curChasingTarget != source)
		{
			if (!(Time.time - lastHandleCallHelpTime > 2.5f))
			{
				return;
			}
			if (!(curChasingTarget is Creature) && source is Creature)
			{
				gameunit.RunTo(source.transform.position, 0.8f, false);
				lastGetDmgFromTargetTime = Time.time;
			}
			else if (!(curChasingTarget is LevelPvP2Building) && source is LevelPvP2Building)
			{
				gameunit.RunTo(source.transform.position, 0.8f, false);
				lastGetDmgFromTargetTime = Time.time;
			}
		}
		else
		{
			lastGetDmgFromTargetTime = Time.time;
		}
	}

	private void OnDead()
	{
	}

	/// <summary>
	/// Idle units, or those chasing a Creature or building, run toward the called target; chasing
	/// it already stamps the call-help time.
	/// </summary>
	private void LevelPvP2WarriorCallHelp(GameUnit target)
	{
		if (curChasingTarget == null || curChasingTarget is Creature || curChasingTarget is LevelPvP2Building)
		{
			if (curChasingTarget != target)
			{
				gameunit.RunTo(target.transform.position, 0.8f, false);
			}
		}
		if (curChasingTarget == target)
		{
			lastHandleCallHelpTime = Time.time;
		}
	}
}
