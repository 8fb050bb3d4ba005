/*
 * Drives a boss creature's fight behaviour as a chain of coroutines that act as states, where each
 * state starts the next and then ends itself, so only one state normally runs at a time. InitFSM
 * goes to patrolling or idling, both of which hand over to chasing once an enemy is known. Chasing
 * asks spellCastRule for a spell, and casting then leads through DistributeState to a random
 * choice of chase, sidestep or pause. The chase target is the shared state: damage events,
 * hostile-spell messages and calls for help from nearby friends can set it from outside the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Serializable so Unity can show and store these HP-percentage and spell pairs in the inspector.
/// </summary>
[System.Serializable]
public class AIHPSkillTrigger
{
	public float fHpPercent;
	public NormalSpellBase spell;
}

[RequireComponent(typeof(Creature))]
public class NormalBossAI : MonoBehaviour
{
	public PatrolPath patrolPath;

    public SpellCastRuleBase spellCastRule;

    Creature gameunit;
    CreatureAIArea mArea;

    public float agroRadius = 6f;
    public float callHelpRadius = 3f;
    public int ChaseRate = 30;

	Func<GameUnit> curTargetRefGetter;
	/// <summary>
	/// Stores a getter made by MakeSafeRef rather than the unit itself, and every read goes through
	/// that getter; assigning null clears the getter.
	/// </summary>
	public GameUnit curChasingTarget
	{
		get
		{
			return curTargetRefGetter == null ? null : curTargetRefGetter();
		}

		set
		{
			curTargetRefGetter = value == null ? null : value.MakeSafeRef();
		}
	}

	public bool IsAppearApplyRootMotion = true;
	public bool IsCallAppearStateOnStart
	{
		get;
		set;
	}

	/// <summary>
	/// Point above the unit where the alert effect spawns: the HUD target's offset if there is one,
	/// otherwise the CharacterController's height straight up.
	/// </summary>
	Vector3 alertPos
	{
		get
		{
			HudTarget target = gameunit.hudTarget;
			Vector3 pos = gameunit.transform.position;
			if (target != null)
			{
				pos += target.offset;
			}
			else
			{
				CharacterController controller = GetComponent<CharacterController>();
				pos += Vector3.up*controller.height;
			}
			return pos;
		}
	}

    protected virtual void Start()
    {
        gameunit = GetComponent<Creature>();

        if (gameunit == null)
        {
            Destroy(this);
        }

        if (spellCastRule == null)
        {
            spellCastRule = gameObject.AddComponent<DefaultSpellCastRule>();
        }

        // Other code has to set IsCallAppearStateOnStart before Start runs; the unit stays
        // invincible until InitFSM clears it.
        if (IsCallAppearStateOnStart)
        {
            if (!IsAppearApplyRootMotion)
            {
                gameunit.applyRootMotion = false;
            }
            gameunit.invincible = true;
            gameunit.animator.CrossFade("Appear", 0, 0);
        }

        if (gameunit != null)
        {
            gameunit.onGetDamage += OnGetDamage;
        }

		StartCoroutine(InitFSM());
    }

	/// <summary>
	/// With a patrol path, invincibility ends after 0.5 s without waiting for the Appear clip.
	/// Otherwise the coroutine waits until layer 0 leaves "Appear". A negative agroRadius starts no
	/// state and leaves invincibility as Start set it.
	/// </summary>
	IEnumerator InitFSM()
	{
		yield return new WaitForSeconds(0.5f);
		if (patrolPath != null)
		{
			gameunit.invincible = false;
			StartCoroutine(PatrolState());
		}
		else
		{
			while (gameunit.animator.GetCurrentAnimatorStateInfo(0).IsName("Appear")) { yield return null; };

			gameunit.applyRootMotion = true;
			if (agroRadius < 0f)
			{
				yield return null;
			}
			else
			{
				gameunit.invincible = false;
				StartCoroutine(IdleState());
			}
		}
	}

	IEnumerator IdleState()
	{
		yield return null;

		// Each state loop waits frame by frame while the unit is floating or FightMgr.pause is
		// set, and does nothing else in that time.
		while (true)
		{
			if (gameunit.IsFloating())
			{
				yield return null;

				continue;
			}

			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}

            if (curChasingTarget == null)
            {
                GameUnit target = gameunit.FindNearestEnemy(agroRadius);
                if (target != null)
                {
                    curChasingTarget = target;
					OnAlert();
                }
            }

            // The unit turns toward the target and waits half a second before it starts chasing.
            if (curChasingTarget != null)
            {
                gameunit.FaceTo(curChasingTarget.transform.position);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(ChaseState());
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

	IEnumerator PatrolState()
	{
		yield return null;

		// INIT
		PatrolTypes patrolType;
		RuntimePatrolPathPoint[] path;
		patrolPath.GetPatrolPath(out patrolType, out path);

		int nearestIndex = -1;
		float minDistance = float.MaxValue;

		// Patrolling starts at the point nearest the unit, not at index 0; an empty path leaves
		// nearestIndex at -1 and falls back to idling.
		for (int i = 0; i < path.Length; i++ )
		{
			RuntimePatrolPathPoint point = path[i];
			float distance = (point.position - transform.position).magnitude;
			if (distance < minDistance)
			{
				nearestIndex = i;
				minDistance = distance;
			}
		}

		if (nearestIndex == -1)
		{
			StartCoroutine(IdleState());
			yield break;
		}
		int currIndex = nearestIndex;
		bool inverted = false;

		// Advances currIndex according to patrolType; it runs only after the current point is
		// reached and its action is done.
		Action MoveNextPoint = () =>
		{
			if (patrolType == PatrolTypes.PingPong)
			{
				if (inverted)
				{
					currIndex = (currIndex - 1) % path.Length;
					if (currIndex == 0)
					{
						inverted = !inverted;
					}
				}
				else
				{
					currIndex = (currIndex + 1) % path.Length;
					if (currIndex == (path.Length - 1))
					{
						inverted = !inverted;
					}
				}
			}
			else if (patrolType == PatrolTypes.Loop)
			{
				if (inverted)
				{
					currIndex = (currIndex - 1) % path.Length;
				}
				else
				{
					currIndex = (currIndex + 1) % path.Length;
				}
			}
			else if (patrolType == PatrolTypes.RndPoint)
			{
				// Picks any index except the current one, so a one-point path never changes index.
				var rndList = new List<int>();

				for (int i = 0; i < path.Length; i ++)
				{
					if (i == currIndex) { continue; };

					rndList.Add(i);
				}

				if (rndList.Count > 0)
				{
					currIndex = rndList[UnityEngine.Random.Range(0, rndList.Count)];
				}
			}
		};

		while (true)
		{
			if (gameunit.IsFloating())
			{
				yield return null;
				
				continue;
			}

			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}

            var nearestEnemy = gameunit.FindNearestEnemy(agroRadius);
            // A target set from outside, by damage or a call for help, also ends patrolling even
            // when nothing is within agroRadius.
            if (nearestEnemy != null || curChasingTarget != null)
            {
                if (nearestEnemy != null)
                {
                    curChasingTarget = nearestEnemy;
                }
				OnAlert();

                gameunit.FaceTo(curChasingTarget.transform.position);
                StartCoroutine(ChaseState());
                yield break;
            }

			// BEHAVE...
			gameunit.RunTo(path[currIndex].position, 0.8f);
            yield return new WaitForSeconds(0.5f);

			// Arrival is checked half a second after each RunTo order, so reaching a point is
			// noticed on that check rather than the moment it happens.
			bool arrived = gameunit.CheckPosition(path[currIndex].position);
			if (arrived)
			{
				switch (path[currIndex].action)
				{
				case PatrolActions.NextPoint:
					{
						MoveNextPoint();
						break;
					}
				case PatrolActions.NextPointDelayed:
					{
						int delayTime = 0;
						// actionParam is read as whole seconds; text that does not parse gives a
						// delay of 0.
						int.TryParse(path[currIndex].actionParam, out delayTime);
						yield return new WaitForSeconds(delayTime);

						MoveNextPoint();
						break;
					}
				case PatrolActions.TriggerAnimatorParam:
					{
						string triggerName = path[currIndex].actionParam;
						gameunit.animator.SetTrigger(triggerName);

						MoveNextPoint();
						break;
					}
				}
			}
			yield return null;
		}
	}
	IEnumerator SpellState(int spellIndex)
	{
		yield return null;

		while (true)
		{
			if (gameunit.IsFloating())
			{
				yield return null;

				continue;
			}

			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}

			// SelectTarget may return a unit other than the chase target, and only enemies replace
			// it, so a spell aimed at a friend keeps the current target.
			GameUnit spellTarget = gameunit.SelectTarget(spellIndex, curChasingTarget);
			if (!IsValidTarget(spellTarget))
			{
				StartCoroutine(ChaseState());
				yield break;
			}
			else
			{
				if (GameUnit.IsEnemy(spellTarget, gameunit))
				{
					curChasingTarget = spellTarget;
				}
			}

			if (!gameunit.IsTargetInSpellRange(spellIndex, spellTarget))
			{
				gameunit.RunTo(spellTarget.transform.position, spellTarget.characterController.radius);
			}
			else
			{
				if (GameUnit.IsEnemy(spellTarget, gameunit))
				{
					// Before the cast, the target is told that a hostile spell is coming, so a
					// unit running this script can react with OnHostileSpell.
					spellTarget.SendMessage("OnHostileSpell", gameunit, SendMessageOptions.DontRequireReceiver);
				}
				gameunit.Cast(spellIndex, spellTarget);
				break;
			}

			yield return null;
		}

		// Waits until the cast has finished before picking the next state.
		while (gameunit.isSpellProcessing)
		{
			yield return null;
		}

		DistributeState();
	}

	IEnumerator DoNonthingState()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f,3f));

        DistributeState();
	}

    /// <summary>
    /// rnd is an integer from 0 to 99. With ChaseRate 30, values 0–30 chase (31%), 31–70 sidestep
    /// (40%) and 71–99 pause (29%). A ChaseRate of 70 or more leaves no room for sidestepping.
    /// </summary>
    void DistributeState()
    {
        var rnd = UnityEngine.Random.Range(0, 100);
        if (rnd <= ChaseRate)
        {
            StartCoroutine(ChaseState());
        }
        else if (rnd <= 70)
        {
            StartCoroutine(DissociateState());
        }
        else
        {
            StartCoroutine(DoNonthingState());
        }
    }

	IEnumerator DissociateState()
	{
		yield return null;

		gameunit.IsDissociateStage = true;

		while (true)
		{
			if (gameunit.IsFloating())
			{
				yield return null;

				continue;
			}

			if (!FightMgr.pause)
            {
                break;
            }
            else
            {
			    yield return null;
            }
        }

		if (!IsValidTarget(curChasingTarget))
		{
			var enemy = gameunit.FindNearestEnemy(agroRadius);
			if (enemy != null)
			{
				curChasingTarget = enemy;
			}
			else
			{
				curChasingTarget = null;
				gameunit.IsDissociateStage = false;
				StartCoroutine(IdleState());
				yield break;
			}
		}

		// theta lies in [0, π], so the offset is x = 1 + 2cosθ and z = 2sinθ + 0.3, in world axes.
		// For example, θ = π/2 gives (1, 0, 2.3) from the target.
		float theta = UnityEngine.Random.Range(0f, (float)Math.PI);
		float radius = 2f;
		Vector3 DestPos = curChasingTarget.transform.position + new Vector3( 1f + Mathf.Cos(theta) * radius, 0, Mathf.Sin(theta) * radius + 0.3f);
		gameunit.FaceToImmediate(curChasingTarget.transform.position);
		gameunit.RunTo(DestPos, 0.2f);

		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
		
		gameunit.IsDissociateStage = false;
        
		if (curChasingTarget != null)
		{
			gameunit.FaceToImmediate(curChasingTarget.transform.position);
		}

        DistributeState();
    }

    IEnumerator ChaseState()
    {
        yield return null;

        while (true)
        {
			if (gameunit.IsFloating())
			{
				yield return null;

				continue;
			}

			if (FightMgr.pause)
			{
				yield return null;
				continue;
			}

            // A dead or invincible target is replaced by the nearest enemy in agroRadius; if there
            // is none, the boss goes back to idling.
            if (!IsValidTarget(curChasingTarget))
            {
                var enemy = gameunit.FindNearestEnemy(agroRadius);
                if (enemy != null)
                {
                    curChasingTarget = enemy;
                    gameunit.FaceTo(enemy.transform.position);
                    yield return null;
                    continue;
                }
                else
                {
                    curChasingTarget = null;
                    StartCoroutine(IdleState());
                    yield break;
                }
            }

			// SelectSpell returns -1 when no spell is chosen. The boss then closes in only while
			// some spell is out of range, stopping at the target's radius minus 0.2.
			int spellIndex = spellCastRule.SelectSpell(gameunit, curChasingTarget);
			if (spellIndex != -1)
			{
				StartCoroutine(SpellState(spellIndex));
				yield break;
			}
			else
			{
				if (!spellCastRule.AllSpellInRange(gameunit, curChasingTarget))
				{
					gameunit.RunTo(curChasingTarget.transform.position, curChasingTarget.characterController.radius - 0.2f	);
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
					gameunit.Stop();
				}
			}

            yield return null;
        }
    }

    bool IsValidTarget(GameUnit target)
    {
        return target != null && (!target.isDead) && (!target.invincible);
    }

	/// <summary>
	/// Called by message on death. It stops every state coroutine and disables the component, so
	/// OnEnable can start the state chain again later.
	/// </summary>
	void OnDead()
	{
		StopAllCoroutines();
		enabled = false;
	}

	/// <summary>
	/// OnEnable runs before Start the first time, when gameunit is still null, so InitFSM starts
	/// here only when the component is enabled again.
	/// </summary>
	void OnEnable()
	{
		if (gameunit != null)
		{
			StartCoroutine(InitFSM());
		}
	}

	// 受到的攻击
	float fLastAtkTime = 0f;
	/// <summary>
	/// A first valid attacker becomes the target. A different attacker takes over only if more than
	/// 5 real-time seconds have passed since the current target last hit, and each hit from the
	/// current target resets that timer.
	/// </summary>
	void OnGetDamage(GetDamageEventParam getDmgEventParam)
	{
		if (curChasingTarget == null && IsValidTarget(getDmgEventParam.source))
        {
            curChasingTarget = getDmgEventParam.source;
        }
        else if (curChasingTarget != getDmgEventParam.source && IsValidTarget(getDmgEventParam.source))
        {
			if (Time.realtimeSinceStartup - fLastAtkTime > 5f)
			{
				curChasingTarget = getDmgEventParam.source;
				fLastAtkTime = Time.realtimeSinceStartup;
			}
        }
        else if (curChasingTarget == getDmgEventParam.source)
        {
			fLastAtkTime = Time.realtimeSinceStartup;
        }
	}

	// 敌人释放的法术：优先仇恨并仇恨同伴
	void OnHostileSpell(GameUnit source)
	{
        if (curChasingTarget == null && IsValidTarget(source))
        {
            curChasingTarget = source;
        }
		// Friends are called even when this unit already had a target.
		CallHelp(source);
	}

	void CallHelp(GameUnit target)
	{
		var friendlies = gameunit.FindFriendsInRadius(callHelpRadius);
		foreach (var friend in friendlies)
		{
			friend.SendMessage("HandleCallingHelp", target, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Passes the call on only when this unit had no target, so units already chasing something do
	/// not spread it further.
	/// </summary>
	void HandleCallingHelp(GameUnit target)
	{
		if (curChasingTarget == null && IsValidTarget(target))
		{
			curChasingTarget = target;
			CallHelp(target);
		}
	}

	void OnAlert()
	{
		EffectCreator.CreateEffectAt(21702001, alertPos, Vector3.zero, null);

		// The chat is delayed 1.5 s after the alert effect, which is why TrySendChat checks again
		// whether the unit is dead.
		Invoke("TrySendChat", 1.5f);
	}

	void TrySendChat()
	{
		if (gameunit.isDead)
		{
			return;
		}

		Creature creature = gameunit;
		if (creature == null)
		{
			return;
		}

		var creatureTpl = CreatureTemplate.GetTemplate(creature.creatureEntry);
		if (creatureTpl == null)
		{
			return;
		}

		HudTarget hudTarget = gameunit.hudTarget;
		if (hudTarget == null)
		{
			return;
		}

		if (hudTarget.hudPanel == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(creatureTpl.chatId))
		{
			return;
		}

		if (creatureTpl.chatChance <= 0f)
		{
			return;
		}

		// chatId is a ';'-separated list, and one entry is chosen at random. With chatChance 0.25,
		// a roll in [0, 1) below 0.25 shows the chat about one time in four.
		string[] chatIdList = creatureTpl.chatId.Split(';');
		if (chatIdList.Length == 0)
		{
			return;
		}
		float rnd = UnityEngine.Random.Range(0f, 1f);
		if (rnd < creatureTpl.chatChance)
		{
			string chatId = chatIdList[UnityEngine.Random.Range(0, chatIdList.Length)];
			// If no chat template matches the chosen id, an empty string is still sent as floating
			// text.
			string chat = string.Empty;
			var chatTpl = CreatureChatTemplate.GetTemplate(chatId);
			if (chatTpl != null)
			{
				chat = chatTpl.chat;
			}
			hudTarget.hudPanel.AddFloatingText(chat, (int)GameUnitFloatingTextStyles.Chat);
		}
	}

	/// <summary>
	/// Detaches the damage handler that Start attached.
	/// </summary>
	void OnDestroy()
	{
        if (gameunit != null)
        {
            gameunit.onGetDamage -= OnGetDamage;
        }
	}
}
