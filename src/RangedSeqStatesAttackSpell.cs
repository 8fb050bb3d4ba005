/*
 * Fires a missile at the current target and steps through a short sequence of animation states,
 * one per cast, so repeated casts play a combo. OnSpellStart moves the shared index and records
 * the time of the cast. Both hit paths read that index later to pick the hurt effect. OnHitTarget
 * applies damage and effects locally. HitTargetInServer deals no damage itself; it applies
 * effects, then sends a skill-hit message for the single target.
 */
using System;
using msg;
using UnityEngine;

public class RangedSeqStatesAttackSpell : RangedSpellBase
{
	[Serializable]
	public class SubSpellConfig
	{
		public string stateName;

		public int hurEffectId;
	}

	public SpellEffectBase additionalEffect;

	public float range = 8f;

	public string missileName = "missile_01";

	public SubSpellConfig[] subSpellConfig = new SubSpellConfig[3]
	{
		new SubSpellConfig
		{
			stateName = "Spell0_0"
		},
		new SubSpellConfig
		{
			stateName = "Spell0_1"
		},
		new SubSpellConfig
		{
			stateName = "Spell0_2"
		}
	};

	/// <summary>
	/// Starts at -1 so the first increment in OnSpellStart lands on entry 0.
	/// </summary>
	private int index = -1;

	private float customLastTime;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
	}

	protected override void OnSpellStart()
	{
		// The combo restarts when more than 1.5 s have passed since the last start. Casts at 0,
		// 1.0 and 2.0 s give entries 0, 1 and 2; a cast at 4.0 s resets and gives 0 again.
		if (Time.time - customLastTime > 1.5f)
		{
			index = -1;
		}
		// Wraps around the array: with three entries, index 2 becomes 0. The array must not be
		// empty, or the integer modulo throws.
		index = (index + 1) % subSpellConfig.Length;
		CrossFadeState(subSpellConfig[index].stateName);
		if (curTarget != null)
		{
			caster.FaceToImmediate(curTarget.transform.position);
		}
		customLastTime = Time.time;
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
	}

	protected override void OnHitTarget()
	{
		if (curTarget != null)
		{
			// Any unit other than curTarget, or one that is too high, returns false and is not
			// hit.
			System.Func<GameUnit, bool> onHit = delegate(GameUnit other)
			{
				if (other != curTarget)
				{
					return false;
				}
				if (other.IsTooHigh())
				{
					return false;
				}
				caster.DamageTarget(other, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(other, caster);
				}
				// Reads index at hit time, so if a newer cast has started before the missile
				// lands, the newer entry's hurt effect is used.
				other.PlayHurt(subSpellConfig[index].hurEffectId);
				OnRangedSpellHitTarget(other);
				return true;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, 20f, false);
		}
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		if (curTarget != null)
		{
			System.Func<GameUnit, bool> onHit = delegate(GameUnit other)
			{
				if (other != curTarget)
				{
					return false;
				}
				if (other.IsTooHigh())
				{
					return false;
				}
				// Only the server path skips invisible targets.
				if (other.invisible)
				{
					return false;
				}
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(other, caster);
				}
				other.PlayHurt(subSpellConfig[index].hurEffectId);
				// A one-element pid array with count 1, since this spell hits only the one target.
				int[] vecBeAttackPlayerID = new int[1] { other.pid };
				MsgSkill msgSkill = new MsgSkill();
				msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecBeAttackPlayerID, 1, hitMode, param1, param2, param3, param4);
				msgSkill.SendMsg();
				OnRangedSpellHitTarget(other);
				return true;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, 20f, false);
		}
	}
}
