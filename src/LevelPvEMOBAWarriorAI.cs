/*
 * Drives a controlled warrior in a PvE MOBA level. Every 0.2 seconds it checks its chase target
 * and replaces it if needed. With no target it heads for the nearest enemy or the next lane
 * objective. Otherwise it takes a spell from the WarriorController's rule, walks into range and
 * casts it. The chosen spell index is kept between ticks until the spell is cast or found on
 * cooldown. OnHostileSpell and LevelPvP2WarriorCallHelp redirect movement and stamp the timers
 * that decide how long a distant target is kept.
 */
using System;
using UnityEngine;

public class LevelPvEMOBAWarriorAI : MonoBehaviour
{
	protected GameUnit gameunit;

	protected float updateTimer = 0f;

	private float lastGetDmgFromTargetTime = 0f;

	private float lastHandleCallHelpTime = 0f;

	public float attackAttackRadius = 7f;

	private int spellIndex = -1;

	private int spellIndexOld = -1;

	public SpellCastRuleBase spellCastRule;

	protected WarriorController warriorController;

	/// <summary>
	/// The target is held as the getter returned by MakeSafeRef; the property returns null when
	/// none is set.
	/// </summary>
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
		// Either missing sibling disables the component, so Update never runs with a null unit or
		// controller.
		gameunit = base.gameObject.GetComponent<GameUnit>();
		if (gameunit == null)
		{
			base.enabled = false;
			return;
		}
		warriorController = base.gameObject.GetComponent<WarriorController>();
		if (warriorController == null)
		{
			base.enabled = false;
			return;
		}
	}

	private void Update()
	{
		if (FightMgr.IsGameOver)
		{
			// Game over is handled once: the spell and movement stop and the component switches
			// itself off.
			gameunit.InterruptCurrentSpell();
			gameunit.Stop();
			base.enabled = false;
			return;
		}
		if (!FightMgr.autoObjectiveWorking)
		{
			return;
		}
		if (!gameunit.isControlled)
		{
			return;
		}
		// Limits decisions to one every 0.2 seconds; the timer is rearmed before the pause and
		// other checks, so those also wait for the next slot.
		updateTimer -= Time.deltaTime;
		if (updateTimer > 0f)
		{
			return;
		}
		updateTimer = 0.2f;
		if (FightMgr.pause)
		{
			return;
		}
		if (FightMgr.IsGameOver)
		{
			return;
		}
		if (gameunit.IsFloating())
		{
			return;
		}
		if (KofJoystickEvent.IsWorking())
		{
			return;
		}
		if (!IsValidTarget(curChasingTarget))
		{
			// A target that died, left attackAttackRadius or stopped being a valid enemy is
			// replaced by the nearest enemy in range, which may be null.
			curChasingTarget = gameunit.FindNearestEnemy(attackAttackRadius);
		}
		// The copy is taken before the building branch replaces curChasingTarget, so this tick
		// still acts on the building.
		GameUnit gameUnit = curChasingTarget;
		if (gameunit.isSpellProcessing)
		{
			return;
		}
		if (gameUnit == null)
		{
			SetAutoObjective();
		}
		else if (gameUnit is LevelPvP2Building)
		{
			curChasingTarget = gameunit.FindNearestEnemy(attackAttackRadius);
		}
		else if ((gameUnit.transform.position - base.transform.position).magnitude > attackAttackRadius && Time.time - lastGetDmgFromTargetTime > 2.5f)
		{
			// A target is given up only when it is beyond the radius and has not damaged this unit
			// for 2.5 seconds, as stamped by OnHostileSpell.
			SetAutoObjective();
		}
		if (gameUnit == null)
		{
			return;
		}
		if (spellIndex < 0)
		{
			if (gameunit.isSpellProcessing)
			{
				return;
			}
			// Example: the rule returns 2; if the target is out of range the unit runs toward it
			// and returns, and index 2 is reused next tick without asking the rule again.
			spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
		}
		if (spellIndex < 0)
		{
			return;
		}
		if (gameunit.isSpellProcessing)
		{
			return;
		}
		if (!gameunit.IsTargetInSpellRange(spellIndex, gameUnit))
		{
			gameunit.RunTo(gameUnit.transform.position, 0.3f, false);
			return;
		}
		if (gameunit.Spell(spellIndex) != null && gameunit.Spell(spellIndex).cdRemain > 0f)
		{
			// A spell still on cooldown is dropped so the next tick selects again.
			spellIndex = -1;
			return;
		}
		gameunit.InterruptCurrentSpell();
		if (!gameunit.Cast(spellIndex, gameUnit))
		{
			return;
		}
		if (gameunit.Spell(spellIndex).isUltimateSpell && GameMode.IsHeroJoinSeq)
		{
			// A successful ultimate during the hero-join sequence triggers a 5 second ultimate
			// cooldown through FightMgr.
			FightMgr.Instance.SetUltimateSpellsCCD(5f);
		}
		warriorController.GetspellCastRule.OnAutoSpellFire(gameunit);
		spellIndexOld = spellIndex;
		spellIndex = -1;
	}

	/// <summary>
	/// Valid means a valid enemy, strictly closer than attackAttackRadius, and alive.
	/// </summary>
	private bool IsValidTarget(GameUnit target)
	{
		return GameUnit.IsValidEnemy(gameunit, target) && (target.transform.position - base.transform.position).magnitude < attackAttackRadius && !target.isDead;
	}

	private bool SetAutoObjective()
	{
		GameUnit gameUnit = gameunit.FindNearestEnemy(attackAttackRadius);
		if (gameUnit != null)
		{
			gameunit.RunTo(gameUnit.transform.position, 0.8f, false);
			return true;
		}
		GameUnit gameUnit2 = GetPrimaryObjective();
		if (gameUnit2 != null)
		{
			gameunit.RunTo(gameUnit2.transform.position, 0.8f, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Units on selfBase's team attack enemyTower0, enemyTower1, then enemyBase; all others attack
	/// selfTower0, selfTower1, then selfBase. Returns null outside a LevelPvEMOBAScript level or
	/// once all three are destroyed.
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
	/// With no target the unit runs at the source. With a different target it turns only when 2.5
	/// seconds have passed since the last call for help and the source is a Creature or building
	/// that the current target is not. Hits from the current target just refresh the damage time.
	/// Only movement changes; curChasingTarget stays.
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
		base.enabled = false;
	}

	/// <summary>
	/// Runs toward the called target only when idle or chasing a Creature or building; if already
	/// chasing it, the stamp blocks OnHostileSpell from switching for 2.5 seconds.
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
