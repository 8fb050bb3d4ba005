/*
 * Fires one or more straight missiles in a fan around this component's facing, and the chosen hit
 * reaction is applied to each enemy the missiles touch. OnSpellStart plays the cast animation and
 * turns the caster toward curTarget; the On… hit overrides then each build a per-contact callback
 * and launch one missile per entry in shootAngles. HitTargetInServer plays the reaction locally
 * and sends each hit in a skill-hit message. HitTargetFromServer walks incoming damage records and
 * applies damage and reactions to the units they name.
 */
using System;
using UnityEngine;

public class RangedNoTargetSpell : RangedSpellBase
{
	/// <summary>
	/// Width and length passed to ShowRectWarning by OnShowWarning; 1 by 20 by default.
	/// </summary>
	public Vector2 warningSize = new Vector2(1f, 20f);

	/// <summary>
	/// Radius used only by IsTargetInRange; how far missiles travel is set by MaxDist, so the two
	/// can differ.
	/// </summary>
	public float range = 8f;

	public SpellEffectBase additionalEffect;

	public string stateName = "Spell0";

	public string missileName = "missile_01";

	/// <summary>
	/// Yaw offsets in degrees, one missile per entry; the default array holds a single zero, so one
	/// missile flies straight ahead.
	/// </summary>
	public float[] shootAngles = new float[1];

	public int hurtEffectId;

	/// <summary>
	/// Written straight into the y component of the flat direction before it is scaled by
	/// missileSpeed, and only in OnHitTarget and HitTargetInServer.
	/// </summary>
	public float vAngle;

	public float MaxDist = 20f;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
		if (curTarget != null)
		{
			caster.FaceToImmediate(curTarget.transform.position);
		}
	}

	/// <summary>
	/// Keeps the suggested unit when it is a living enemy of the caster; otherwise falls back to
	/// the nearest enemy within MAX_SEARCH_TARGET_RANGE.
	/// </summary>
	public override GameUnit SelectTarget(GameUnit tint)
	{
		if (tint != null && GameUnit.IsEnemy(caster, tint) && tint.isDead == false)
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
		ShowRectWarning(warningSize.x, warningSize.y, SpellWarningType.Hostile);
	}

	protected override void OnHitBack(float v)
	{
		// Called for each unit a missile touches: non-enemies are ignored and return false, and
		// enemies take damage, the optional extra effect, a hurt effect and knockback; the
		// returned flag is destroyOnTrigger.
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			caster.DamageTarget(other, GetStandardDmgAmount());
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(other, caster);
			}
            other.PlayHurt(hurtEffectId);
            other.PlayBack(caster, v);
            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		// The yaw of this transform is offset by each angle, for example 90 with offsets {-15, 0,
		// 15} gives three missiles at 75, 90 and 105 degrees.
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			// Rotating world forward by yaw y gives the flat unit vector (sin y, 0, cos y).
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2)
	{
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			caster.DamageTarget(other, GetStandardDmgAmount());
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(other, caster);
			}
			other.PlayHurt(hurtEffectId);
			other.PlayHitFly(caster, time, distance, height, height2);
			OnRangedSpellHitTarget(other);
			if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}

	protected override void OnHitBackToDest(float v, float time = 0f, float stiffTime = 0f)
	{
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			other.BackToDest(caster, v, time, stiffTime);
			OnRangedSpellHitTarget(other);
			if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}
	//翻滚位移
	protected override void OnHitForward(float v)
	{
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			caster.DamageTarget(other, GetStandardDmgAmount());
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(other, caster);
			}
			other.PlayHurt(hurtEffectId);
			other.PlayForward(caster, v);
			OnRangedSpellHitTarget(other);
			if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}

	protected override void OnHitTarget()
	{
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			caster.DamageTarget(other, GetStandardDmgAmount());
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(other, caster);
			}
			other.PlayHurt(hurtEffectId);
			OnRangedSpellHitTarget(other);
			if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			// With vAngle 0.5 and yaw 0 the direction becomes (0, 0.5, 1), so the missile climbs
			// and its speed exceeds missileSpeed by the longer vector.
			forward.y = vAngle;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}

	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		// Records whose unit id is no longer known to FightMgr are skipped, and the others get the
		// server's damage, hit result and remaining hp.
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (unit == null)
			{
				continue;
			}
			unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
			if (hitMode == (short)HIT_MODE.FLY)
			{
				// The four ints are fixed-point values in ten-thousandths, so 15000 becomes 1.5.
				float backDist = param1 / 10000.0f;
				float distance = param2 / 10000.0f;
				float height = param3 / 10000.0f;
				float height2 = param4 / 10000.0f;
				unit.PlayHitFly(caster, backDist, distance, height, height2);
				// The FLY branch creates the hurt effect directly on the unit's effect target, and
				// only for a nonzero id, instead of calling PlayHurt.
				if (hurtEffectId != 0)
					unit.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
			}
			else
			{
				unit.PlayHurt(hurtEffectId);
			}
		}
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		Func<GameUnit, bool> func = delegate(GameUnit other)
		{
			if (!GameUnit.IsValidEnemy(caster, other))
			{
				return false;
			}
			// This path also skips invisible enemies and never calls DamageTarget; it plays the
			// reaction and reports the hit in a message instead.
			if (other.invisible)
			{
				return false;
			}
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(other, caster);
			}
			other.PlayHurt(hurtEffectId);
			if (hitMode == (short)HIT_MODE.FLY)
			{
				// Same fixed-point scaling as in HitTargetFromServer; modes other than FLY and
				// BACK play only the hurt effect.
				other.PlayHitFly(caster, param1 / 10000.0f, param2 / 10000.0f, param3 / 10000.0f, param4 / 10000.0f);
			}
			else if (hitMode == (short)HIT_MODE.BACK)
			{
				other.PlayBack(caster, param1 / 10000.0f);
			}
			OnRangedSpellHitTarget(other);
			// Each contact sends its own message naming the one unit hit, with the mode and raw
			// params passed through unscaled.
			int[] dataList = new int[1] { other.pid };
			msg.MsgSkill msg = new msg.MsgSkill();
			msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, dataList, 1, hitMode, param1, param2, param3, param4);
			msg.SendMsg();
			if (destroyOnTrigger)
			{
				return true;
			}
			return false;
		};
		float n = 0;
		foreach (float f in shootAngles)
		{
			n = f;
			float y = base.transform.rotation.eulerAngles.y + n;
			Vector3 forward = Quaternion.Euler(0f, y, 0f) * Vector3.forward;
			forward.y = vAngle;
			ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, func, null, MaxDist);
		}
	}
}
