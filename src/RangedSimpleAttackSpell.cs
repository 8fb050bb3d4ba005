/*
 * Fires a single-target missile at curTarget, with one variant per hit reaction: fly,
 * back-to-destination, back, forward and plain hurt. Each variant builds a callback that accepts
 * only curTarget when it is not too high, applies the reaction, and returns destroyOnTrigger to
 * ShootMissile. Local variants call DamageTarget directly. HitTargetInServer instead sends a
 * skill-hit message carrying the hit mode and four integer parameters. HitTargetFromServer applies
 * server-reported damage and decodes those parameters by dividing them by 10000.
 */
using System;
using msg;
using UnityEngine;

public class RangedSimpleAttackSpell : RangedSpellBase
{
	public SpellEffectBase additionalEffect;

	public int hurtEffectId;

	public float range = 8f;

	public float width = 1f;

	public string stateName = "Spell0";

	public string missileName = "missile_01";

	/// <summary>
	/// Maximum missile travel passed to every ShootMissile call in this class.
	/// </summary>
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
		// A Warrior in X-only mode tests a front rectangle of width by range; every other case
		// tests a sphere of radius range.
		if (caster is Warrior && GameMode.IsXOnly())
		{
			return TestInFrontRect(target, width, range);
		}
		return TestInOverlapSphere(target, range);
	}

	public override void OnShowWarning()
	{
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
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
				caster.DamageTarget(other, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(other, caster);
				}
				other.PlayHurt(hurtEffectId);
				// Plays the fly reaction after damage and hurt, using the values the caller passed
				// in.
				other.PlayHitFly(caster, time, distance, height, height2);
				OnRangedSpellHitTarget(other);

                // The callback returns true only when destroyOnTrigger is set, and false
                // otherwise.
                if (destroyOnTrigger)
                {
                    return true;
                }
			    return false;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
		}
	}

	/// <summary>
	/// This variant deals no damage, applies no additional effect and plays no hurt; it only moves
	/// the target through BackToDest.
	/// </summary>
	protected override void OnHitBackToDest(float v, float time = 0f, float stiffTime = 0f)
    {
        if (curTarget != null) {
            System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
                if (other != curTarget) {
                    return false;
                }
                if (other.IsTooHigh()) {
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
            ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
        }
    }

	protected override void OnHitBack(float v)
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
				caster.DamageTarget(other, GetStandardDmgAmount(), false, 0f);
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
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
		}
	}

	protected override void OnHitForward(float v)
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
				caster.DamageTarget(other, GetStandardDmgAmount(), false, 0f);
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
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
		}
	}

	protected override void OnHitTarget()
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
				caster.DamageTarget(other, GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(other, caster);
				}
				// Only the plain-hit variant calls DoEnemyHitInLocalEnd, and it does so before
				// PlayHurt.
				DoEnemyHitInLocalEnd(other);
				other.PlayHurt(hurtEffectId);
				OnRangedSpellHitTarget(other);

                if (destroyOnTrigger)
                {
                    return true;
                }
			    return false;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
		}
	}

	public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		// Each entry names a unit by idbeattack; entries whose unit cannot be found are skipped.
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (!(unit == null))
			{
				// Damage, hit result and remaining hp all come from the server entry; nothing is
				// calculated here.
				unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
				DoEnemyHitInLocalEnd(unit);
				if (hitMode == (short)HIT_MODE.FLY)
				{
					// Parameters arrive as integers scaled by 10000; for example, param1 = 5000
					// gives a fly time of 0.5.
					float time = (float)param1 / 10000f;
					float distance = (float)param2 / 10000f;
					float height = (float)param3 / 10000f;
					float height2 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, time, distance, height, height2);
					// In fly mode PlayHurt is not called; the hurt effect is created directly, and
					// only when hurtEffectId is nonzero.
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
		// Unlike the local variants, no DamageTarget call is made here; the hit is reported
		// through the message below.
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
				// Invisible targets are skipped only in this server path.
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
					// Decodes the scaled parameters for the local fly animation, while the message
					// below carries the raw integers unchanged.
					other.PlayHitFly(caster, (float)param1 / 10000f, (float)param2 / 10000f, (float)param3 / 10000f, (float)param4 / 10000f);
				}
				// A single pid with count 1, because only curTarget can reach this point.
				int[] vecBeAttackPlayerID = new int[1] { other.pid };
				MsgSkill msgSkill = new MsgSkill();
				msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecBeAttackPlayerID, 1, hitMode, param1, param2, param3, param4);
				msgSkill.SendMsg();
				OnRangedSpellHitTarget(other);

                if (destroyOnTrigger)
                {
                    return true;
                }
			    return false;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, onHit, curTarget, MaxDist);
		}
	}
}
