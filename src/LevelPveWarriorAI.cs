/*
 * Drives a computer-controlled combat unit as a chain of coroutine states that hand control to one
 * another: each state starts the next with StartCoroutine and then ends with yield break.
 * IdleState is the hub. It picks a target, either the active warrior's current target or the
 * nearest valid enemy. It then chooses between returning to its anchor, moving into range, backing
 * off through ScapeState, or casting through SpellState. The fields target, spellIndex, scapePos
 * and isCanScape carry state across these handoffs. OnFocusChangeTarget replaces the running
 * states with a taunt loop, OnDead stops all states, and ReStart resumes from IdleState.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelPveWarriorAI : MonoBehaviour 
{
	public bool debugThis = false;
	
	private bool _pause;
	/// <summary>
	/// Switching from false to true calls ResetAI before the new value is stored; setting the same
	/// value again does nothing extra.
	/// </summary>
	public  bool pause 
	{
		get
		{
			return _pause;
		}
		set
		{
			if (value != _pause)
			{
				if (value)
				{
					ResetAI();
				}
			}
			_pause = value;
		}
	}
	
	/// <summary>
	/// When set, this replaces the active warrior as the anchor for follow distances and return
	/// positions. If it is set before Start, the unit first runs to it through GoIdleState.
	/// </summary>
	public Transform followTarget { get; set; }
    private WarriorController warriorController;

	private GameUnit gameunit;
	private float updateTimer;
	private GameUnit target;
	
	public float fFollowRange = 4.0f;				//距离目标的最大距离
	
	public SpellCastRuleBase spellCastRule = null;
	
	/// <summary>
	/// When true, the follow radius used to decide "close enough" shrinks from fFollowRange to 1.0.
	/// </summary>
	public bool isInTDStage=false;
	
	private void Awake()
	{
		// Guarantees a WarriorController exists; every automatic spell choice goes through its
		// GetspellCastRule, not through the spellCastRule field.
		warriorController = NGUITools.AddMissingComponent<WarriorController>(gameObject);
        
		gameunit = gameObject.GetComponent<GameUnit>();
		// Disabling in Awake means Unity skips Start while the component stays disabled, so no AI
		// coroutine is ever started for a unit without GameUnit.
		if (gameunit == null)
		{
			enabled = false;
			return;
		}
	}
	
	private void Start()
	{
		// Fallback chain: an assigned rule, then any SpellCastRuleBase, then the two specific rule
		// types, and finally a new DefaultSpellCastRule. After Start the field is therefore
		// non-null.
		if (spellCastRule == null)
		{
			spellCastRule = GetComponent<SpellCastRuleBase>();
		}
		
		if (spellCastRule == null)
		{
			spellCastRule = GetComponent<FriendBossSpellCastRule>();
		}
		
		if (spellCastRule == null)
		{
			spellCastRule = GetComponent<FriendBossSpellCastRule2>();
		}
        
		if (spellCastRule == null)
		{
			spellCastRule = gameObject.AddComponent<DefaultSpellCastRule>();
		}
        
		// When this returns early no state coroutine runs, so the unit stays inert until ReStart
		// is called.
		if (ControllerPvE.Instance != null && !ControllerPvE.Instance.isEnableFight)	//如果取消战斗测试，直接返回
		{
			return;
		}
		
		if (followTarget != null)
		{
			StartCoroutine(GoIdleState());
		}
		else
		{
			StartCoroutine(IdleState());
		}
	}
	
	public void Update()
	{
		if (pause)
		{
			return;
		}
        
		// Counts down to a 0.2 s period; while paused the countdown is frozen because of the early
		// return above.
		updateTimer -= Time.deltaTime;
		if (updateTimer > 0.0f)
		{
			return;
		}
		updateTimer = 0.2f;
	}

	private void OnDead()
	{
		// Stops whichever state coroutine is running; ReStart later restarts from IdleState and
		// re-enables the component.
		StopAllCoroutines();
		enabled = false;
	}

	public void ReStart()
	{
		StartCoroutine(IdleState());
		enabled = true;
	}

	private void OnHostileSpell(GameUnit source)
	{
	}
	
	public void ResetAI()
	{
	}
	
	private IEnumerator GoIdleState()
	{
		// Waits until the fight is unpaused and any current spell has finished before issuing the
		// run order.
		while (FightMgr.pause || gameunit.isSpellProcessing)
		{
			yield return null;
		}
        
		if (followTarget != null)
		{
			gameunit.RunTo(followTarget.position, 0.1f, false);			//先跑到跟随对象附近
		}
		// IdleState starts right after the run order is issued, without waiting for the unit to
		// arrive.
		StartCoroutine(IdleState());
	}
    
	private IEnumerator IdleState()
	{
		// Yields once so a freshly started state begins on the next frame instead of inside the
		// caller's frame.
		yield return null;
		while (true)
		{
			// Units other than the active warrior wait while paused. The active warrior, which is
			// player-driven, only runs this AI while auto-objective mode is on.
			if ((gameunit != FightMgr.Instance.activeWarrior && pause) ||
			    (gameunit == FightMgr.Instance.activeWarrior && !FightMgr.autoObjectiveWorking))
			{
				yield return null;
				continue;
			}
            
			if (gameunit.IsFlying() || gameunit.isSpellProcessing)
			{
				yield return null;
				continue;
			}
            
			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}

			if (FightMgr.IsGameOver)
			{
				yield return null;
				continue;
			}
            
			var warrior = FightMgr.Instance.activeWarrior;
            
			// Joystick input on the active warrior overrides the AI, and its target is dropped so
			// it does not resume chasing a stale one.
			if (KofJoystickEvent.IsWorking() && gameunit == warrior)
			{
				target = null;
				yield return null;
				continue;
			}
            
			if (gameunit == warrior &&  !FightMgr.autoObjectiveWorking)
			{
				target = null;
				yield return null;
				continue;
			}
            
			if (warrior == null)
			{
				yield return null;
				continue;
			}

			// Companions adopt the active warrior's current target when their own is gone, so the
			// team focuses on the same enemy.
			if (gameunit != warrior)
			{
				if (target == null || target.isDead)
				{
					var control = warrior.GetWarriorController();
					if (control != null)
					{
						target = control.target;
					}
				}
			}
            
			if (target == null || target.isDead)
			{
				// A self unit in auto mode searches a radius of 100; every other case searches
				// only 6. Both filters reject dead units, creatures ranked Invincible or Building,
				// and MachineOperatedUnit.
				if (gameunit.IsSelf() && FightMgr.autoObjectiveWorking)
				{
					target = gameunit.FindNearestEnemyWithFilter(100.0f, (GameUnit u)=>{
						if (u.isDead)
						{
							return false;
						}
                        
						if (u is Creature)
						{
							var c = (u as Creature);
							if (c.templateData.rank == (int)Creature_Type.Invincible || c.templateData.rank == (int)Creature_Type.Building)
							{
								return false;
							}
                            
							return true;
						}
                        
						if (u is MachineOperatedUnit)
						{
							return false;
						}
						return true;
					});
				}
				else
				{
					target = gameunit.FindNearestEnemyWithFilter(6.0f, (GameUnit u)=>{
						if (u.isDead)
						{
							return false;
						}
						
						if (u is Creature)
						{
							var c = (u as Creature);
							if (c.templateData.rank == (int)Creature_Type.Invincible || c.templateData.rank == (int)Creature_Type.Building)
							{
								return false;
							}
							
							return true;
						}
						
						if (u is MachineOperatedUnit)
						{
							return false;
						}
						return true;
					});
				}
				
				// A unit already beyond fFollowRange from its follow target drops the new target
				// so it returns instead. For example, with a range of 4 and a distance of 5,
				// target becomes null and the follow branch below is taken.
				if (followTarget != null)
				{
					var vf = followTarget.position-gameunit.transform.position;
					if (vf.magnitude > fFollowRange)
					{
						target = null;
					}
				}

				if (target != null)
				{
					if (target.team == (int)CombatUnitTeams.Undefined)
					{
						target = null;
						yield return null;
						continue;
					}
				}
			}
			
			// This also applies to targets kept from earlier frames, so a target that becomes
			// invincible is released.
			if (target != null && target.invincible==true)
			{
				target = null;
				yield return null;
				continue;
			}
			
			Vector3 v2 = warrior.transform.position-gameunit.transform.position;
			if (followTarget != null)
			{
				v2 = followTarget.position-gameunit.transform.position;
			}
            
			// Leash distance: beyond 10 (in IsInNewCJYX mode) or 15 from the anchor, the unit
			// returns even while it has a target.
			float backDistance = GameMode.IsInNewCJYX? 10 : 15 ;

            
            if (target == null || target.isDead || v2.magnitude> backDistance)
            {
                // The active warrior (same pid) does not return while a CreatureDirectTrigger
                // exists. It falls through so that, with nothing to cast, it reaches the trigger
                // branch further down.
                if (gameunit.pid != warrior.pid ||  CreatureDirectTrigger.Instance == null)
                {
                    StartCoroutine(FollowTargetState());
                    yield break;
                }
            }
			else if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
			{
				//BB跟随状态下，应该随机跟随在主角身边。而非紧紧相随
				float backRange = isInTDStage? 1.0f :  fFollowRange;
				// In FOLLOW mode, a unit outside the back range runs to a random point on a half
				// circle of radius 1 around the anchor. Because theta is in 0..π, the z offset is
				// never negative. It re-checks after 0.2 s.
				if (v2.magnitude > backRange)
				{
					float theta = UnityEngine.Random.Range(0.0f, Mathf.PI);
					float radius = 1.0f;
					var TargetPos = (followTarget != null ? followTarget.position : warrior.transform.position) + new Vector3 (Mathf.Cos (theta) * radius, 0.0f, Mathf.Sin (theta) * radius);
					gameunit.RunTo(TargetPos, 0.8f, false);
					yield return new WaitForSeconds(0.2f);
					continue;
				}
			}
            
			if (spellCastRule == null)
			{
				yield return null;
				continue;
			}

			if (target != null && (target is DamageObject)) 
			{
				target = null;
				yield return null;
				continue;
			}

			// A new spell is picked only when none is held or the held one is cooling, so a ready
			// spell is kept across frames.
			if (spellIndex < 0 || gameunit.Spell(spellIndex).IsCooling())
			{
				spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
			}
            
			if (spellIndex >= 0 && target!=null)
			{
				float spellRange = 0.0f;
				float minRange = 0.0f;
				gameunit.TryGetSpellRange(spellIndex, out spellRange, out minRange);
				
				bool isUseOld = false;
				// If either range is zero, the simpler path is used: chase to the target's
				// position, then cast, with no minimum-range handling.
				if (minRange==0||spellRange==0)
				{
					isUseOld=true;
				}
				
				if(isUseOld)
				{
					if (!gameunit.IsTargetInSpellRange(spellIndex, target))
					{
						// In FOLLOW mode units never chase out of range; they wait until the
						// target comes to them.
						if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
						{
							yield return null;
							continue;
						}
						gameunit.RunTo(target.transform.position, 0.8f, false);
						yield return null;
						continue;
					}
					
					StartCoroutine(SpellState(target));
					yield break;
				}
				
				if (!gameunit.IsTargetInSpellRange(spellIndex, target))
				{
					if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
					{
						yield return null;
						continue;
					}
                    
					// Stands at the middle of the [minRange, spellRange] band, on the side of the
					// target the unit is already on. For example, with min 2 and max 6 the unit
					// runs to a point 4 units from the target.
					float backDis = (minRange + spellRange)/2.0f;
                    Vector3 pos = target.transform.position;
        
                    Vector3 directPos = pos + ((gameunit.transform.position - target.transform.position).normalized) * backDis;
					gameunit.RunTo(directPos, 0.8f, false);
					
					yield return null;
					continue;
				}
				else
				{
					// Too close and escape allowed leads to ScapeState. isCanScape is set true
					// after every cast and false after each escape attempt, so at most one escape
					// happens between casts.
					if ((target.transform.position - gameunit.transform.position).magnitude < minRange
					    && isCanScape)
					{
						StartCoroutine (ScapeState (spellRange, minRange));
						yield break;
					}
					else
					{
						StartCoroutine(SpellState(target));
						yield break;
					}
				}
			}
            
			// This is reached when nothing could be cast. The active warrior then heads for the
			// level's CreatureDirectTrigger.
			if (CreatureDirectTrigger.Instance != null && gameunit.pid == warrior.pid)
			{
				StartCoroutine (RunToCreatureDirectTrigger ());
				yield break;
			}

			yield return null;
		}
		
	}
    
	private IEnumerator RunToCreatureDirectTrigger()
	{
		yield return null;
		
		if (CreatureDirectTrigger.Instance == null)
		{
			StartCoroutine (IdleState());
			yield break;
		}
		
		// The trigger position is read once, so later movement of the trigger is not followed.
		var targetPos = CreatureDirectTrigger.Instance.transform.position;
		while (true)
		{
			if ((gameunit != FightMgr.Instance.activeWarrior && pause) ||
			    (gameunit == FightMgr.Instance.activeWarrior && !FightMgr.autoObjectiveWorking))
			{
				yield return null;
				continue;
			}
            
			if (gameunit.IsFlying() || gameunit.isSpellProcessing)
			{
				yield return null;
				continue;
			}
            
			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}
			
			if (FightMgr.IsGameOver)
			{
				yield return null;
				continue;
			}

			var warrior = FightMgr.Instance.activeWarrior;
			
			if (KofJoystickEvent.IsWorking() && gameunit == warrior)
			{
				StartCoroutine (IdleState ());
				yield break;
			}

			if (gameunit == warrior && !FightMgr.autoObjectiveWorking)
			{
				target = null;
				yield return null;
				continue;
			}
			
			Vector3 v = gameunit.transform.position;
			// Uses the unit's current height so the arrival check ignores vertical difference.
			// Arrival within 1.0 hands control back to IdleState.
			targetPos.y = v.y;
			gameunit.RunTo(targetPos, 0.8f, false);
			
			if ((gameunit.transform.position-targetPos).magnitude<=1.0f)
			{
				StartCoroutine (IdleState ());
				yield break;
			}
			
			yield return null;
			continue;
		}
	}
    
	/// <summary>
	/// -1 means no spell is selected; it is reset after each completed cast so the next state
	/// chooses afresh.
	/// </summary>
	private int spellIndex = -1;
	
	private CTimer scapeTimer2 = new CTimer ();
	private bool isCanScape = true;
    
	private IEnumerator SpellState(GameUnit spellTarget)
	{
		// Casting while another spell is still processing is not attempted; control goes back to
		// IdleState.
		if (gameunit.isSpellProcessing)
		{
			
			StartCoroutine(IdleState());
			yield break;
		}

		if (gameunit.Spell(spellIndex).IsCooling())
		{
			spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
		}
        
        
		// The spell may redirect the cast to a different unit, so validity is checked on the
		// returned unit rather than on spellTarget.
		GameUnit realTarget = gameunit.SelectTarget(spellIndex, spellTarget);

		if (!IsValidTarget(realTarget))
		{
			StartCoroutine(IdleState());
			yield break;
		}
		
		gameunit.Cast(spellIndex, realTarget);
		// Re-arms one escape attempt, notifies the cast rule, then blocks until the spell finishes
		// before clearing spellIndex.
		isCanScape = true;
		
		warriorController.GetspellCastRule.OnAutoSpellFire(gameunit);
		while (gameunit.isSpellProcessing)
		{
			yield return null;
		}
		spellIndex = -1;
		
		
		StartCoroutine(IdleState());
		yield break;
	}
	
	
	//动态生成宠物的逃脱点
	Vector3? scapePos = null;
	/// <summary>
	/// Time spent running toward the escape point; once it passes 0.8 s the unit stops retreating
	/// and casts.
	/// </summary>
	float scapeTimer = 0.0f;
	/// <summary>
	/// The escape point is computed once per attempt and cleared on every exit path, so the next
	/// attempt generates a new one.
	/// </summary>
	private IEnumerator ScapeState(float spellRange, float minRange)
	{
		yield return null;
		
		if (scapePos == null)
		{
			scapePos = GetScapePos (spellRange, minRange);
			scapeTimer = 0f;
			scapeTimer2.StartUp(2.0f);
		}
		
		while (true)
		{
			if (gameunit.IsFlying () || gameunit.isSpellProcessing || gameunit.IsFloating())
			{
				yield return null;
				continue;
			}
			
			if (FightMgr.pause == true)
			{
				yield return null;
				continue;
			}
            
			if (KofJoystickEvent.IsWorking() && gameunit == FightMgr.Instance.activeWarrior)
			{
				scapePos = null;
				StartCoroutine (IdleState ());
				yield break;
			}
			
			if (target == null)
			{
				scapePos = null;
				StartCoroutine (SpellState (target));
				yield break;
			}
			
			// If the chosen spell went on cooldown during the retreat, there is nothing to cast,
			// so control returns to IdleState.
			if (gameunit.Spell (spellIndex).IsCooling ())
			{
				scapePos = null;
				StartCoroutine (IdleState ());
				yield break;
			}
			
			if (scapeTimer > 0.8f)
			{
				//超过移动时间
				isCanScape = false;
				scapePos = null;
				gameunit.FaceTo (target.transform.position);
				StartCoroutine(SpellState(target));
				yield break;
			}
			
			if (scapePos != null)
			{
				// Reaching within 0.8 of the escape point ends the retreat; the unit turns to face
				// the target and casts.
				Vector3 v1 = (Vector3)scapePos - gameunit.transform.position;
				if (v1.magnitude < 0.8f)
				{
					isCanScape = false;
					scapePos = null;
					gameunit.FaceTo (target.transform.position);
					StartCoroutine (SpellState (target));
					yield break;
				}
			}
            
			if ((gameunit.transform.position - target.transform.position).magnitude > minRange)
			{
				//已经超出最近的施法范围
				isCanScape = false;
				scapePos = null;
				gameunit.FaceTo (target.transform.position);
				StartCoroutine (SpellState (target));
				yield break;
			}
            
			// The timer only advances on frames where a run order is issued, so frames spent
			// paused, flying or casting don't count.
			if (scapePos != null)
			{
				gameunit.RunTo ((Vector3)scapePos, 0.8f, false);
				scapeTimer += Time.deltaTime;
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Each frame this re-targets a random point within 1 unit of the anchor and ends, clearing
	/// target, once within backRange. backRange is fixed when the state starts.
	/// </summary>
	private IEnumerator FollowTargetState()
	{
		yield return null;
		float backRange = isInTDStage ? 1.0f : fFollowRange;
		while (true)
		{
			var warrior = FightMgr.Instance.activeWarrior;
			if (warrior == null)
			{
				yield return null;
				continue;
			}
            
			Vector3 v = warrior.transform.position-gameunit.transform.position;
            
			if (followTarget != null)
			{
				v = followTarget.position-gameunit.transform.position;
			}
            
			if (v.magnitude <= backRange)
			{
				target = null;
				StartCoroutine(IdleState());
				yield break;
			}
            
			float theta = UnityEngine.Random.Range(0.0f, Mathf.PI);
			float radius = 1.0f;
            
			gameunit.RunTo((followTarget != null ? followTarget.position : warrior.transform.position) + new Vector3 (Mathf.Cos(theta)*radius, 0.0f, Mathf.Sin(theta)*radius), 0.8f, false);
			yield return null;
		}
	}

	private bool IsValidTarget(GameUnit target)
	{
		return target != null && !target.isDead;
	}

    public void OnStopAI()
    {
        // Goes through the pause setter, so stopping also triggers ResetAI.
        pause = true;
    }

    public void OnResumeAI()
    {
        pause = false;
    }
	
	/// <summary>
	/// Makes up to 10 attempts. Each picks a point (spellRange+minRange)/2 from the target in a
	/// random horizontal direction; for example, min 2 and spell 6 give a distance of 4. A point is
	/// rejected if a Doodad-layer ray from it, pointing away from the unit, hits within 4. It is
	/// accepted if a downward ray from 10 above hits Floor within 50.
	/// </summary>
	Vector3 GetScapePos(float spellRange, float minRange)
	{
		Ray ray = new Ray ();
		for (int i = 0; i<10 ; i++)
		{
			//随机生成逃脱点
			float random = UnityEngine.Random.Range (0, 360);
			float f1 = (spellRange + minRange) / 2 * Mathf.Sin (random);
			float f2 = (spellRange + minRange) / 2 * Mathf.Cos (random);
            
			scapePos = target.transform.position + new Vector3 (f1, 0, f2);
			ray.origin = (Vector3)scapePos ;
			ray.direction = (Vector3)scapePos - this.gameunit.transform.position;
			
			int layerMask = 1 << LayerMask.NameToLayer ("Doodad");
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 4.0f, layerMask))
			{
				//该点有障碍物，不能作为逃脱点
				continue;
			}
            
			//该点往上10.0f，往下方向执行射线，有碰撞为合理逃脱点则返回。
			ray.origin = (Vector3)scapePos + new Vector3 (0, 10.0f, 0);
			ray.direction = -Vector3.up;
			
			layerMask = 1 << LayerMask.NameToLayer ("Floor");
			if (Physics.Raycast (ray, out hit, 50.0f, layerMask))
			{
				return (Vector3)scapePos;
			}
		}
        
		// Falling back to the unit's own position makes ScapeState's 0.8 arrival check pass
		// immediately, so the unit casts without moving.
		return this.gameunit.transform.position;
	}

	/// <summary>
	/// Forces a taunt: all states stop, any spell in progress is interrupted, and the given unit
	/// becomes the target regardless of the usual filters.
	/// </summary>
	public void OnFocusChangeTarget(GameUnit target)
	{
		StopAllCoroutines ();
		gameunit.InterruptCurrentSpell ();
		this.target = target;
		StartCoroutine (TauntState ());
	}

	/// <summary>
	/// Stays on the forced target while gameunit.taunt holds and the target is alive. Unlike
	/// IdleState, it has no leash, no minimum-range escape, and no reselection when the held spell
	/// is cooling.
	/// </summary>
	private IEnumerator TauntState()
	{
		yield return null;
		while (true)
		{
			if ((gameunit != FightMgr.Instance.activeWarrior && pause) ||
			    (gameunit == FightMgr.Instance.activeWarrior && !FightMgr.autoObjectiveWorking))
			{
				yield return null;
				continue;
			}
            
			if (gameunit.IsFlying() || gameunit.isSpellProcessing)
			{
				yield return null;
				continue;
			}
            
			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}
			
			if (FightMgr.IsGameOver)
			{
				yield return null;
				continue;
			}
			
			var warrior = FightMgr.Instance.activeWarrior;
            
			if (warrior == null)
			{
				yield return null;
				continue;
			}

			if (!gameunit.taunt)
			{
				StartCoroutine (IdleState ());
				yield break;
			}
            
			if (target == null || target.isDead)
			{
				StartCoroutine(IdleState());
				yield break;
			}
            
			if (spellCastRule == null)
			{
				yield return null;
				continue;
			}


			if (spellIndex < 0)
			{
				spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
			}

			
			if (spellIndex >= 0)
			{
				if (!gameunit.IsTargetInSpellRange(spellIndex, target))
				{
					if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
					{
						yield return null;
						continue;
					}
					gameunit.RunTo(target.transform.position, 0.8f, false);
					yield return null;
					continue;
				}
				
				StartCoroutine(TauntSpellState(target));
				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Casts straight at the forced target without SelectTarget, then loops back to TauntState
	/// while the taunt flag remains set.
	/// </summary>
	private IEnumerator TauntSpellState(GameUnit spellTarget)
	{
		yield return null;

		if (!IsValidTarget(spellTarget))
		{
			StartCoroutine(IdleState());
			yield break;
		}

		gameunit.Cast(spellIndex, spellTarget);
		isCanScape = true;
		
		warriorController.GetspellCastRule.OnAutoSpellFire(gameunit);
		while (gameunit.isSpellProcessing)
		{
			yield return null;
		}
		spellIndex = -1;
		
		if (gameunit.taunt)
		{
			StartCoroutine (TauntState ());
		}
		else
		{
			StartCoroutine(IdleState());
		}
		yield break;
	}
}
