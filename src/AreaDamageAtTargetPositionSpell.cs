/*
 * Area-damage spell that stores the target's position when the cast starts and, after delayhit
 * seconds, hits the enemies within damageCircleRadius of that stored point. On start it plays the
 * cast animation, faces a living target and applies optional effects to the caster and to friends
 * near it. In server mode, HitTargetInServer spawns the ground effect and later sends the ids of
 * eligible enemies in a skill-hit message, and HitTargetFromServer applies the damage results that
 * come back. In local mode, delayHitTarget works out and applies damage itself. vTargetPos is the
 * shared state: OnSpellStart writes it and the hit paths read it.
 */
using msg;
using System.Collections;
using UnityEngine;

public class AreaDamageAtTargetPositionSpell : NormalSpellBase
{
	public SpellEffectBase additionalEffect;

	public int groundEffectId;

	public int hurtEffectId;

	public int soundId;

	public SpellEffectBase EffectOnCaster;

	public SpellEffectBase EffectOnCasterFriend;

	public float delayhit;

	public float range = 2f;

	public string stateName = "StateName";

	public float damageCircleRadius = 3f;

	public float rangeEffectOnCasterFriend = 1f;

	/// <summary>
	/// Cast-time snapshot of the target's position. Vector3.zero means no living target was found,
	/// and HitTargetInLocal then skips the ground effect.
	/// </summary>
	protected Vector3 vTargetPos = Vector3.zero;

	public override float spellRantrge => range;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
		InitSpellEffectFormulaFloat(EffectOnCaster);
		InitSpellEffectFormulaFloat(EffectOnCasterFriend);
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
		if (curTarget != null && !curTarget.isDead)
		{
			// The position is captured now, so the damage circle stays where the target stood even
			// if it moves during delayhit.
			vTargetPos = curTarget.transform.position;
			caster.FaceToImmediate(curTarget.transform.position);
		}
		else
		{
			vTargetPos = Vector3.zero;
		}
		if (EffectOnCaster != null)
		{
			EffectOnCaster.DoEffect(caster, caster);
		}
		if (EffectOnCasterFriend != null)
		{
			// Each friend within rangeEffectOnCasterFriend of the caster gets
			// EffectOnCasterFriend, with the caster as the source.
			GameUnit[] friends = caster.FindFriendsInRadius(rangeEffectOnCasterFriend);
			for (int i = 0; i < friends.Length; i++)
			{
				EffectOnCasterFriend.DoEffect(friends[i], caster);
			}
		}
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		// The suggested unit is kept only if it is a living enemy. Otherwise the nearest enemy
		// within MAX_SEARCH_TARGET_RANGE is used.
		if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		return TestInOverlapSphere(target, range);
	}

	public override void OnShowWarning()
	{
		if (curTarget != null)
		{
			// When a Creature casts while a PK battle controller exists, the warning circle is
			// drawn 10% larger (radius 3 becomes 3.3). The damage radius does not change.
			if (caster is Creature && ControllerPKBattle.Instance != null)
			{
				// The warning is centred on the target's current position, not on vTargetPos.
				ShowCircleWarningAtPosition(damageCircleRadius * 1.1f, SpellWarningType.Hostile, curTarget.transform.position);
			}
			else
			{
				ShowCircleWarningAtPosition(damageCircleRadius, SpellWarningType.Hostile, curTarget.transform.position);
			}
		}
	}

	public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		// The sound plays at most once per batch, on the first unit that resolves.
		bool isPlaySound = false;
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			// Damage entries whose id the fight manager cannot resolve are skipped and do not
			// trigger the sound.
			if (!(unit == null))
			{
				unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
				if (hitMode == (short)HIT_MODE.FLY)
				{
					// The server sends the fly parameters as integers scaled by 10000, so param1 =
					// 5000 gives a time of 0.5.
					float time = (float)param1 / 10000f;
					float distance = (float)param2 / 10000f;
					float height = (float)param3 / 10000f;
					float height2 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, time, distance, height, height2);
					if (hurtEffectId != 0)
					{
						unit.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
					}
				}
				else
				{
					unit.PlayHurt(hurtEffectId);
				}
				if (!isPlaySound)
				{
					caster.soundSource.PlaySound(soundId);
					isPlaySound = true;
				}
			}
		}
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		if (groundEffectId != 0)
		{
			// The ground effect is placed at vTargetPos at once. Any trap component on it is tied
			// to this spell and caster, and the damage trap also gets the hit mode and parameters.
			EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
			{
				PeriodicAreaDamageTrap damageTrap = go.GetComponent<PeriodicAreaDamageTrap>();
				if (damageTrap != null)
				{
					damageTrap.SetSeverType(hitMode, param1, param2, param3, param4);
					damageTrap.casterSpell = this;
					damageTrap.caster = caster;
				}
				PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
				if (healTrap != null)
				{
					healTrap.casterSpell = this;
					healTrap.caster = caster;
				}
			});
		}
		// The hit report to the server is deferred by delayhit through the coroutine.
		StartCoroutine(delayHitTargetInServer(hitMode, param1, param2, param3, param4));
	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0f, float param2 = 0f, float param3 = 0f, float param4 = 0f)
	{
		// With no recorded target position, no ground effect is spawned, but the delayed hit still
		// runs.
		if (groundEffectId != 0 && vTargetPos != Vector3.zero)
		{
			EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
			{
				PeriodicAreaDamageTrap damageTrap = go.GetComponent<PeriodicAreaDamageTrap>();
				if (damageTrap != null)
				{
					damageTrap.casterSpell = this;
					damageTrap.caster = caster;
				}
				PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
				if (healTrap != null)
				{
					healTrap.casterSpell = this;
					healTrap.caster = caster;
				}
			});
		}
		StartCoroutine(delayHitTarget((HIT_MODE)hitMode, param1, param2, param3, param4));
	}

	protected override void OnHitTarget()
	{
	}

	protected override void OnHitBackTarget(float v)
	{
		if (!(curTarget == null))
		{
			GameUnit[] enemies = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
			for (int i = 0; i < enemies.Length; i++)
			{
				if (!(enemies[i] == null))
				{
					enemies[i].HitBack(caster, v);
				}
			}
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
	{
	}

	protected IEnumerator delayHitTargetInServer(short hitMode, int time, int distance, int height, int height2)
	{
		yield return new WaitForSeconds(delayhit);
		// Enemies are searched only after the delay, so any that left the circle in time are not
		// reported.
		GameUnit[] vecUnits = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
		// An empty circle sends nothing. If every unit is filtered out below, a message with nNum
		// 0 is still sent.
		if (vecUnits.Length > 0)
		{
			int nNum = 0;
			// The buffer is sized to all found units, but only the first nNum entries are filled,
			// so nNum goes with it.
			int[] vecHits = new int[vecUnits.Length];
			for (int i = 0; i < vecUnits.Length; i++)
			{
				// Units that are too high or invisible are left out of the server report.
				if (!vecUnits[i].IsTooHigh() && !vecUnits[i].invisible)
				{
					vecHits[nNum] = vecUnits[i].pid;
					nNum++;
				}
			}
			MsgSkill msgSkill = new MsgSkill();
			msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, time, distance, height, height2);
			msgSkill.SendMsg();
		}
	}

	protected IEnumerator delayHitTarget(HIT_MODE hitmode = HIT_MODE.NORMAL, float time = 0f, float distance = 0f, float height = 0f, float height2 = 0f)
	{
		yield return new WaitForSeconds(delayhit);
		bool isPlaySound = false;
		GameUnit[] units = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
		for (int i = 0; i < units.Length; i++)
		{
			GameUnit u = units[i];
			// Units that are too high are skipped unless the hit mode is FLY, so only fly hits
			// reach them.
			if (hitmode != HIT_MODE.FLY && u.IsTooHigh())
			{
				continue;
			}
			// Each unit gets the same standard amount.
			caster.DamageTarget(u, GetStandardDmgAmount(), false, 0f);
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(u, caster);
			}
			// Hit modes other than NORMAL and FLY still deal damage and the extra effect, but play
			// no hurt or fly reaction.
			if (hitmode == HIT_MODE.NORMAL)
			{
				u.PlayHurt(hurtEffectId);
			}
			else if (hitmode == HIT_MODE.FLY)
			{
				u.PlayHitFly(caster, time, distance, height, height2);
				// The hurt effect here needs a positive id, while HitTargetFromServer accepts any
				// non-zero id.
				if (hurtEffectId > 0)
				{
					u.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
				}
			}
			if (!isPlaySound)
			{
				caster.soundSource.PlaySound(soundId);
				isPlaySound = true;
			}
		}
	}
}
