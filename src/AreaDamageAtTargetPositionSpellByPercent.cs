/*
 * Variant of the target-position area spell whose local hit damages each enemy by a share of that
 * enemy's own max HP instead of the standard amount. While this spell is processing, it can also
 * mark the caster's damage as pure. Init hooks OnPreDamageTarget into the caster's pre-damage
 * event. The server path is inherited unchanged.
 */
using System;
using System.Collections;
using UnityEngine;

public class AreaDamageAtTargetPositionSpellByPercent : AreaDamageAtTargetPositionSpell
{
	public float dmgPercent;

	public bool isPure;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		if (caster != null)
		{
			// Every DamageTarget call made by the caster passes through this handler, not just
			// this spell's calls, which is why OnPreDamageTarget also checks isProcessing.
			caster.onPreDamageTarget += OnPreDamageTarget;
		}
	}

	public float GetDmgAmount(GameUnit unit)
	{
		// The result is zero when curTarget is null, even though the amount depends only on unit.
		if (null == curTarget)
		{
			return 0f;
		}
		// With dmgPercent 0.1 and a unit whose maxHp is 5000, the damage is 500.
		return unit.maxHp * dmgPercent;
	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0f, float param2 = 0f, float param3 = 0f, float param4 = 0f)
	{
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
		// Same as the base local hit, except the delayed hit uses the percentage damage.
		StartCoroutine(delayHitTargetByPercent((HIT_MODE)hitMode, param1, param2, param3, param4));
	}

	protected IEnumerator delayHitTargetByPercent(HIT_MODE hitmode = HIT_MODE.NORMAL, float time = 0f, float distance = 0f, float height = 0f, float height2 = 0f)
	{
		yield return new WaitForSeconds(delayhit);
		GameUnit[] enemies = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
		// Unlike the base delayHitTarget, no sound is played here.
		foreach (GameUnit u in enemies)
		{
			if (hitmode != HIT_MODE.FLY && u.IsTooHigh())
			{
				continue;
			}
			caster.DamageTarget(u, GetDmgAmount(u), false, 0f);
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(u, caster);
			}
			if (hitmode == HIT_MODE.NORMAL)
			{
				u.PlayHurt(hurtEffectId);
			}
			else if (hitmode == HIT_MODE.FLY)
			{
				u.PlayHitFly(caster, time, distance, height, height2);
				if (hurtEffectId > 0)
				{
					u.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
				}
			}
		}
	}

	public void OnPreDamageTarget(DamageTargetEventParam dmgTargetEventParam)
	{
		// The hit result is changed to Pure only while this spell is processing and isPure is set.
		if (isPure && isProcessing)
		{
			dmgTargetEventParam.hitResult = HitResult.Pure;
		}
	}
}
