/*
 * Drives an AI lane unit on a fixed 0.2 s tick. Each tick it keeps its current target only while
 * that target is a valid enemy inside attackAttackRadius, otherwise it takes the nearest enemy in
 * that radius. With no target it heads for the nearest enemy or the next opposing tower or base.
 * OnHostileSpell and LevelPvP2WarriorCallHelp can redirect the unit between ticks. They share two
 * timestamps: one marks when the unit last took damage from its target, the other when a call for
 * help last matched its current target.
 */
using UnityEngine;

public class LevelPvP2RegularUnitAI : MonoBehaviour {
	
	protected GameUnit gameunit;
	protected float updateTimer = 0.0f;
	public float attackAttackRadius = 7.0f;
	private float lastGetDmgFromTargetTime = 0.0f;
	private float lastHandleCallHelpTime = 0.0f;
	/// <summary>
	/// The target is held as the getter returned by MakeSafeRef, not as a direct reference, so
	/// every read of curChasingTarget goes through that getter.
	/// </summary>
	private System.Func<GameUnit> curTargetRefGetter = null;
	public GameUnit curChasingTarget
	{
		get { return curTargetRefGetter == null ? null : curTargetRefGetter(); }
		set { curTargetRefGetter = value == null ? null : value.MakeSafeRef(); }
	}
	
	void Awake()
	{
        gameunit = gameObject.GetComponent<GameUnit>();
        if (gameunit == null)
		{
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Once the game is over, the unit cancels its spell, stops and disables this component, so
		// Update no longer runs.
		if (FightMgr.IsGameOver)
		{
			gameunit.InterruptCurrentSpell();
			gameunit.Stop();
			enabled = false;
			return;
		}

		updateTimer -= Time.deltaTime;
		if (updateTimer > 0) return;

		// Decisions run at most every 0.2 s, however high the frame rate is.
		updateTimer = 0.2f;

		if (!IsValidTarget(curChasingTarget))
		{
			curChasingTarget = gameunit.FindNearestEnemy(attackAttackRadius);
		}

		GameUnit enemyUnit = curChasingTarget;
		if (enemyUnit == null)
		{
			SetAutoObjective();
			return;
		}

        // A building target is set aside for any enemy FindNearestEnemy finds within the radius.
        if (enemyUnit is LevelPvP2Building)
		{
			GameUnit creatureEnemy = gameunit.FindNearestEnemy (attackAttackRadius);
			if (creatureEnemy != null)
			{
				gameunit.RunTo(creatureEnemy.transform.position, 0.8f);
                return;
			}
		}
        else if ((enemyUnit.transform.position - transform.position).magnitude > attackAttackRadius && Time.time - lastGetDmgFromTargetTime > 2.5f) //目标走出攻击范围
		{
			// The target is outside the radius and has not hurt this unit for 2.5 s, so the unit
			// re-picks its objective instead of following it.
			SetAutoObjective();
		}
	}

	bool IsValidTarget (GameUnit target)
	{
		// The distance test is strict, so an enemy exactly at attackAttackRadius counts as out of
		// range.
		return GameUnit.IsValidEnemy (gameunit, target) && (target.transform.position - transform.position).magnitude < attackAttackRadius;
	}
	
	/// <summary>
	/// Tries the nearest enemy first, then the lane objective, and returns false only when neither
	/// exists.
	/// </summary>
	bool SetAutoObjective() {

        GameUnit gameunit = this.gameunit.FindNearestEnemy(attackAttackRadius);
        if (gameunit != null)
		{
            this.gameunit.RunTo(gameunit.transform.position, 0.8f);
			return true;
		}

        GameUnit primaryObjective = GetPrimaryObjective();
        if (primaryObjective != null)
		{
			this.gameunit.RunTo(primaryObjective.transform.position, 0.8f);
			return true;
		}

		return false;
	}

    /// <summary>
    /// Checks tower0, then tower1, then the base of the side this unit's team attacks. Units on
    /// selfBase's team go for the enemy structures, and all others go for the self structures.
    /// Returns null outside a LevelPvP2Script level or when all three are destroyed.
    /// </summary>
    GameUnit GetPrimaryObjective()
    {
        if ((LevelScript.Instance as LevelPvP2Script) == null)
		{
			return null;
		}

        LevelPvP2Script script = LevelScript.Instance as LevelPvP2Script;
        if (script.selfBase.team == gameunit.team)
        {
            if (script.enemyTower0 != null && !script.enemyTower0.destroyed) return script.enemyTower0;
            if (script.enemyTower1 != null && !script.enemyTower1.destroyed) return script.enemyTower1;
            if (!script.enemyBase.destroyed) return script.enemyBase;
        }
        else
        {
            if (script.selfTower0 != null && !script.selfTower0.destroyed) return script.selfTower0;
            if (script.selfTower1 != null && !script.selfTower1.destroyed) return script.selfTower1;
            if (!script.selfBase.destroyed) return script.selfBase;
        }
		return null;
    }
	
	void OnHostileSpell (GameUnit source)
	{
		// With no target, the unit moves toward whoever hit it.
		if (curChasingTarget == null)
		{
            gameunit.RunTo(source.transform.position, 0.8f);
            lastGetDmgFromTargetTime = Time.time;
		}
		else if (curChasingTarget != source )
		{
			// Within 2.5 s of a matched call for help, a hit from some other source does not
			// redirect the unit.
			if (Time.time - lastHandleCallHelpTime > 2.5f)
			{
				// Switches to a creature attacker only if the current target is not a creature;
				// otherwise it switches to a building attacker only if the current target is not a
				// building.
				if (!(curChasingTarget is Creature) && source is Creature)
				{
					gameunit.RunTo(source.transform.position, 0.8f);
					lastGetDmgFromTargetTime = Time.time;
				}
                else if (!(curChasingTarget is LevelPvP2Building) && source is LevelPvP2Building)
				{
					gameunit.RunTo(source.transform.position, 0.8f);
					lastGetDmgFromTargetTime = Time.time;
				}
			}
		}
		else 
		{
			// A hit from the current target refreshes the timestamp, which keeps Update's 2.5 s
			// out-of-range check from letting that target go.
			lastGetDmgFromTargetTime = Time.time;
		}
	}
	
	void OnDead()
	{
		enabled = false;
	}
	
	void LevelPvP2WarriorCallHelp (GameUnit target)
	{
		// A call for help redirects the unit only when it is idle or busy with a creature or
		// building.
		if (curChasingTarget == null || 
			curChasingTarget is Creature || 
			curChasingTarget is LevelPvP2Building)
		{
			if (curChasingTarget != target)
			{
				gameunit.RunTo(target.transform.position, 0.8f);
			}
		}
		
		// Records the time whenever the called-for target is the one already being chased, which
		// blocks OnHostileSpell from switching targets for 2.5 s.
		if (curChasingTarget == target)
		{
			lastHandleCallHelpTime = Time.time;
		}
	}
	
}
