/*
 * Area-damage spell centred on the target's current position at hit time, rather than on a stored
 * point. OnSpellStart plays the animation, faces the target and applies the optional caster and
 * friend effects. OnHitTarget and OnHitTargetFly apply damage locally. HitTargetInServer instead
 * gathers enemy ids and sends them in a skill-hit message, and HitTargetFromServer applies the
 * results the server returns. The local hit methods and HitTargetInServer do nothing when
 * curTarget is null.
 */
using msg;
using UnityEngine;

public class AreaDamageAtTargetSpell : NormalSpellBase
{
	public SpellEffectBase additionalEffect;

	public int groundEffectId;

	public int hurtEffectId;

	public SpellEffectBase EffectOnCaster;

	public SpellEffectBase EffectOnCasterFriend;

	public float range = 2f;

	public string stateName = "StateName";

	public float damageCircleRadius = 3f;

	public float rangeEffectOnCasterFriend = 1f;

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
		// Unlike the target-position variant, the caster faces the target even if it is dead.
		if (curTarget != null)
		{
			caster.FaceToImmediate(curTarget.transform.position);
		}
		if (EffectOnCaster != null)
		{
			EffectOnCaster.DoEffect(caster, caster);
		}
		if (EffectOnCasterFriend != null)
		{
			GameUnit[] friends = caster.FindFriendsInRadius(rangeEffectOnCasterFriend);
			for (int i = 0; i < friends.Length; i++)
			{
				EffectOnCasterFriend.DoEffect(friends[i], caster);
			}
		}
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
		if (curTarget != null)
		{
			// The warning follows the target, because damage is centred wherever the target stands
			// when the hit lands.
			ShowCircleWarningAtTarget(damageCircleRadius, SpellWarningType.Hostile, curTarget, isFollow: true);
		}
	}

	protected override void OnHitTarget()
	{
		if (curTarget == null)
		{
			return;
		}
		if (groundEffectId != 0)
		{
			// The ground effect is attached to the target unit, not placed at a fixed point.
			curTarget.specialEffectTarget.CreateEffect(groundEffectId);
		}
		GameUnit[] enemies = caster.FindEnemiesInRadius(curTarget.transform.position, damageCircleRadius);
		foreach (GameUnit gameUnit in enemies)
		{
			// Units that are too high are skipped on a normal hit.
			if (!gameUnit.IsTooHigh())
			{
				caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(gameUnit, caster);
				}
				gameUnit.PlayHurt(hurtEffectId);
			}
		}
	}

	protected override void OnHitBackTarget(float v)
	{
		if (!(curTarget == null))
		{
			GameUnit[] enemies = caster.FindEnemiesInRadius(curTarget.transform.position, damageCircleRadius);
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
		if (!(curTarget == null))
		{
			if (groundEffectId != 0)
			{
				curTarget.specialEffectTarget.CreateEffect(groundEffectId);
			}
			GameUnit[] enemies = caster.FindEnemiesInRadius(curTarget.transform.position, damageCircleRadius);
			// The fly hit has no height filter, so units that are too high are also damaged and
			// launched.
			foreach (GameUnit gameUnit in enemies)
			{
				caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(gameUnit, caster);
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
					float time = (float)param1 / 10000f;
					float distance = (float)param2 / 10000f;
					float height = (float)param3 / 10000f;
					float height2 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, time, distance, height, height2);
					if (hurtEffectId != 0)
					{
						// Unlike the target-position variant, this uses CreateEffect rather than
						// CreateMirrorEffect.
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
			if (curTarget == null)
			{
				return;
			}
			GameUnit[] flyEnemies = caster.FindEnemiesInRadius(curTarget.transform.position, damageCircleRadius);
			if (flyEnemies.Length > 0)
			{
				int nNum = 0;
				// Only the first nNum slots are filled, so the count is sent along with the
				// buffer.
				int[] vecHits = new int[flyEnemies.Length];
				for (int i = 0; i < flyEnemies.Length; i++)
				{
					// The fly branch leaves out units that are too high or invisible.
					if (!flyEnemies[i].IsTooHigh() && !flyEnemies[i].invisible)
					{
						vecHits[nNum] = flyEnemies[i].pid;
						nNum++;
					}
				}
				MsgSkill msgSkill = new MsgSkill();
				msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
				msgSkill.SendMsg();
			}
			return;
		}
		// Hit modes other than FLY and NORMAL, or a missing target, send nothing.
		if (hitMode != (short)HIT_MODE.NORMAL || curTarget == null)
		{
			return;
		}
		// Only the normal server hit spawns the ground effect. The fly branch creates none.
		if (groundEffectId != 0)
		{
			curTarget.specialEffectTarget.CreateEffect(groundEffectId);
		}
		GameUnit[] enemies = caster.FindEnemiesInRadius(curTarget.transform.position, damageCircleRadius);
		if (enemies.Length > 0)
		{
			int nNum2 = 0;
			int[] vecHits2 = new int[enemies.Length];
			int j;
			for (j = 0; j < enemies.Length; j++)
			{
				// The normal branch filters only by height, so invisible enemies are still
				// reported.
				if (!enemies[j].IsTooHigh())
				{
					vecHits2[nNum2] = enemies[j].pid;
					nNum2++;
				}
			}
			MsgSkill msgSkill2 = new MsgSkill();
			msgSkill2.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits2, nNum2, hitMode, param1, param2, param3, param4);
			msgSkill2.SendMsg();
		}
	}
}
