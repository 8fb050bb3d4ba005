/*
 * Spell that dashes the caster toward its target and then damages enemies in a circle around the
 * caster's own position. OnSpellStart records the distance to the target and starts DelayMove.
 * After delaytime, DelayMove throws the caster forward over rushtime seconds to 1.5 units short of
 * the recorded distance. The local hits (OnHitTarget, OnHitTargetFly) and the server request
 * (HitTargetInServer) all search around caster.transform.position, so their reach depends on where
 * the dash left the caster. HitTargetFromServer applies the damage results the server returns.
 */
using msg;
using System.Collections;
using UnityEngine;

public class AreaDamageRushToTargetSpell : NormalSpellBase
{
	public SpellEffectBase additionalEffect;

	public int hurtEffectId;

	public int soundId;

	public float range = 2f;

	public string stateName = "StateName";

	public float damageCircleRadius = 3f;

	public float delaytime = 0.5f;

	public float rushtime = 0.4f;

	/// <summary>
	/// Distance measured at spell start. DelayMove reuses it after the delay, even if the target
	/// has moved.
	/// </summary>
	private float fDistance;

	public bool isShowWarning = true;

	public override float spellRantrge => range;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
		// Without a target, only the animation plays, with no facing and no dash.
		if (!(curTarget != null))
		{
			return;
		}
		// Facing is skipped in X-only game mode.
		if (!GameMode.IsXOnly())
		{
			caster.FaceToImmediateIgnoreXOnly(curTarget.transform.position);
		}
		fDistance = Vector3.Distance(curTarget.transform.position, caster.transform.position);
		StartCoroutine(DelayMove());
	}

	private IEnumerator DelayMove()
	{
		// The position is captured before the wait, so the dash still has a direction if the
		// target becomes null during it.
		Vector3 targetPos = curTarget.transform.position;
		yield return new WaitForSeconds(delaytime);
		if (curTarget != null)
		{
			targetPos = curTarget.transform.position;
		}
		// The direction uses the target's position after the delay, but the length uses the start
		// distance. A target 6 units away gives a throw of 4.5.
		caster.ThrowForward(rushtime, fDistance - 1.5f, (targetPos - caster.transform.position).normalized);
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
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
		if (curTarget != null && isShowWarning)
		{
			// With isFollow false, the circle stays where the target stood when the warning was
			// shown.
			ShowCircleWarningAtTarget(damageCircleRadius, SpellWarningType.Hostile, curTarget, isFollow: false);
		}
	}

	protected override void OnHitTarget()
	{
		if (curTarget == null)
		{
			return;
		}
		bool soundPlayed = false;
		// The search is centred on the caster, so it covers enemies around the point the dash
		// reached.
		GameUnit[] enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
		foreach (GameUnit gameUnit in enemies)
		{
			if (gameUnit.IsTooHigh())
			{
				continue;
			}
			// Each unit that is not too high takes the standard amount, and the sound plays once,
			// on the first unit hit.
			caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(gameUnit, caster);
			}
			if (!soundPlayed)
			{
				caster.soundSource.PlaySound(soundId);
				soundPlayed = true;
			}
			gameUnit.PlayHurt(hurtEffectId);
		}
	}

	protected override void OnHitBackTarget(float v)
	{
		// The knock-back runs without checking curTarget, height or null entries, and pushes every
		// enemy in the circle.
		GameUnit[] enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
		foreach (GameUnit gameUnit in enemies)
		{
			gameUnit.HitBack(caster, v);
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
	{
		if (!(curTarget == null))
		{
			bool soundPlayed = false;
			GameUnit[] enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
			// The fly hit has no height filter, so units that are too high are also damaged and
			// launched.
			foreach (GameUnit gameUnit in enemies)
			{
				caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(gameUnit, caster);
				}
				if (!soundPlayed)
				{
					caster.soundSource.PlaySound(soundId);
					soundPlayed = true;
				}
				gameUnit.PlayHitFly(caster, time, distance, height, height2);
			}
		}
	}

	public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (!(unit == null))
			{
				unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
				if (hitMode == (short)HIT_MODE.FLY)
				{
					// The server sends the fly parameters scaled by 10000, so param2 = 30000 gives
					// a distance of 3.
					float time = (float)param1 / 10000f;
					float distance = (float)param2 / 10000f;
					float height = (float)param3 / 10000f;
					float height2 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, time, distance, height, height2);
					if (hurtEffectId != 0)
					{
						unit.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
					}
				}
				else
				{
					unit.PlayHurt(hurtEffectId);
				}
			}
		}
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		if (hitMode == (short)HIT_MODE.FLY)
		{
			if (!(curTarget == null))
			{
				// The fly branch reports only enemies near the caster that are neither too high
				// nor invisible.
				GameUnit[] enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
				if (enemies.Length > 0)
				{
					int nNum = 0;
					// Only the first nNum slots are filled, so the count is sent along with the
					// buffer.
					int[] vecHits = new int[enemies.Length];
					for (int i = 0; i < enemies.Length; i++)
					{
						if (!enemies[i].IsTooHigh() && !enemies[i].invisible)
						{
							vecHits[nNum] = enemies[i].pid;
							nNum++;
						}
					}
					MsgSkill msgSkill = new MsgSkill();
					msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
					msgSkill.SendMsg();
				}
			}
		}
		else
		{
			// Hit modes other than FLY and NORMAL, or a missing target, send nothing.
			if (hitMode != (short)HIT_MODE.NORMAL || curTarget == null)
			{
				return;
			}
			GameUnit[] enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
			if (enemies.Length > 0)
			{
				int nNum = 0;
				int[] vecHits = new int[enemies.Length];
				int j;
				for (j = 0; j < enemies.Length; j++)
				{
					// The normal branch filters only by height, so invisible enemies are still
					// reported.
					if (!enemies[j].IsTooHigh())
					{
						vecHits[nNum] = enemies[j].pid;
						nNum++;
					}
				}
				MsgSkill msgSkill = new MsgSkill();
				msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
				msgSkill.SendMsg();
			}
		}
	}
}
