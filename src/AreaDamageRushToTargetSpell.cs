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
		if (!(curTarget != null))
		{
			return;
		}
		if (!GameMode.IsXOnly())
		{
			caster.FaceToImmediateIgnoreXOnly(curTarget.transform.position);
		}
		fDistance = Vector3.Distance(curTarget.transform.position, caster.transform.position);
		StartCoroutine(DelayMove());
	}

	private IEnumerator DelayMove()
	{
		Vector3 targetPos = curTarget.transform.position;
		yield return new WaitForSeconds(delaytime);
		if (curTarget != null)
		{
			targetPos = curTarget.transform.position;
		}
		caster.ThrowForward(rushtime, fDistance - 1.5f, (targetPos - caster.transform.position).normalized);
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(100f);
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		return TestInOverlapSphere(target, range);
	}

	public override void OnShowWarning()
	{
		if (curTarget != null && isShowWarning)
		{
			ShowCircleWarningAtTarget(damageCircleRadius, SpellWarningType.Hostile, curTarget, isFollow: false);
		}
	}

	protected override void OnHitTarget()
	{
		if (curTarget == null)
		{
			return;
		}
		bool flag = false;
		GameUnit[] array = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
		GameUnit[] array2 = array;
		foreach (GameUnit gameUnit in array2)
		{
			if (gameUnit.IsTooHigh())
			{
				continue;
			}
			caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(gameUnit, caster);
			}
			if (!flag)
			{
				caster.soundSource.PlaySound(soundId);
				flag = true;
			}
			gameUnit.PlayHurt(hurtEffectId);
		}
	}

	protected override void OnHitBackTarget(float v)
	{
		GameUnit[] array = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
		foreach (GameUnit gameUnit in array)
		{
			gameUnit.HitBack(caster, v);
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
	{
		if (!(curTarget == null))
		{
			bool flag = false;
			GameUnit[] array = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
			foreach (GameUnit gameUnit in array)
			{
				caster.DamageTarget(gameUnit, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(gameUnit, caster);
				}
				if (!flag)
				{
					caster.soundSource.PlaySound(soundId);
					flag = true;
				}
				gameUnit.PlayHitFly(caster, time, distance, height, height2);
			}
		}
	}

	public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		bool flag = false;
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (!(unit == null))
			{
				unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
				if (hitMode == 1)
				{
					float param5 = (float)param1 / 10000f;
					float param6 = (float)param2 / 10000f;
					float param7 = (float)param3 / 10000f;
					float param8 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, param5, param6, param7, param8);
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
		if (hitMode == 1)
		{
			if (!(curTarget == null))
			{
				GameUnit[] array = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
				if (array.Length > 0)
				{
					int nNum = 0;
					int[] vecHits = new int[array.Length];
					for (int i = 0; i < array.Length; i++)
					{
						if (!array[i].IsTooHigh() && !array[i].invisible)
						{
							vecHits[nNum] = array[i].pid;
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
			if (hitMode != 0 || curTarget == null)
			{
				return;
			}
			GameUnit[] array2 = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
			if (array2.Length > 0)
			{
				int nNum2 = 0;
				int[] vecHits2 = new int[array2.Length];
				int j;
				for (j = 0; j < array2.Length; j++)
				{
					if (!array2[j].IsTooHigh())
					{
						vecHits2[nNum2] = array2[j].pid;
						nNum2++;
					}
				}
				MsgSkill msgSkill2 = new MsgSkill();
				msgSkill2.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits2, nNum2, hitMode, param1, param2, param3, param4);
				msgSkill2.SendMsg();
			}
		}
	}
}
