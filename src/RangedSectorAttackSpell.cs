/*
 * Fires one missile each at up to targetCount enemies inside a sector in front of the caster,
 * putting curTarget first. Both hit paths gather the enemies in the sector, sort them by distance
 * from this component, move curTarget to the front, take the first targetCount, and give each its
 * own missile whose callback reacts only to that unit. OnHitTarget deals damage locally,
 * HitTargetInServer sends one message per unit hit, and HitTargetFromServer applies damage
 * records. The fly reaction does nothing here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RangedSectorAttackSpell : RangedSpellBase
{
	public float sectorAngle = 60f;

	public float sectorRadius = 6f;

	public SpellEffectBase additionalEffect;

	public string stateName = "Spell0";

	public string missileName = "missile_01";

	public int hurtEffectId;

	/// <summary>
	/// Maximum number of missiles per cast; the value is cast to float and truncated to int, so 3.7
	/// gives 3.
	/// </summary>
	public FormulaFloat targetCount = 3;

	public float MaxDist = 20f;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitFormulaFloat(targetCount);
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
		if (tint != null && GameUnit.IsEnemy(caster, tint) && tint.isDead == false)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		// The range test uses the sector radius only, not the sector angle.
		return TestInOverlapSphere(target, sectorRadius);
	}

	public override void OnShowWarning()
	{
	}

	protected override void OnHitTarget()
	{
		int maxTargets = (int)((float)targetCount);
		List<GameUnit> enemies = new List<GameUnit>(caster.FindEnemiesInSector(sectorRadius, sectorAngle));
		// Sorting by squared distance gives the same order as by distance without a square root.
		enemies.Sort((GameUnit a, GameUnit b) => ((a.transform.position - base.transform.position).sqrMagnitude).CompareTo((b.transform.position - base.transform.position).sqrMagnitude));
		if (curTarget != null)
		{
			// curTarget is moved or added to the front whether or not the sector search found it,
			// so it always gets the first missile.
			enemies.Remove(curTarget);
			enemies.Insert(0, curTarget);
		}
		List<GameUnit> targets = new List<GameUnit>();
		// Stops early when fewer enemies are in range: with five enemies at distances 2, 4, 5, 6
		// and 7, curTarget at 5 and targetCount 3, the picks are the units at 5, 2 and 4.
		for (int i = 0; i < maxTargets; i++)
		{
			if (i >= enemies.Count)
			{
				break;
			}
			targets.Add(enemies[i]);
		}
		foreach (GameUnit item in targets)
		{
			// Each delegate captures its own unit, so a missile reacts only to the unit it was
			// fired for.
			GameUnit target = item;
			Func<GameUnit, bool> func = delegate(GameUnit other)
			{
				// Other units touched in flight are passed over with false; the chosen unit is
				// skipped too when it is too high.
				if (other != target)
				{
					return false;
				}
				if (other.IsTooHigh())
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
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, func, target, MaxDist);
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2)
	{
	}

	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (unit == null)
			{
				continue;
			}
			unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
			// Damage comes from each record, and the four ints are ten-thousandths, so 20000 is 2.
			if (hitMode == (short)HIT_MODE.FLY)
			{
				float backDist = param1 / 10000.0f;
				float distance = param2 / 10000.0f;
				float height = param3 / 10000.0f;
				float height2 = param4 / 10000.0f;
				unit.PlayHitFly(caster, backDist, distance, height, height2);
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
		int maxTargets = (int)((float)targetCount);
		List<GameUnit> enemies = new List<GameUnit>(caster.FindEnemiesInSector(sectorRadius, sectorAngle));
		enemies.Sort(delegate(GameUnit a, GameUnit b)
			{
				float sqrMagnitude = (a.transform.position - base.transform.position).sqrMagnitude;
				return sqrMagnitude.CompareTo((b.transform.position - base.transform.position).sqrMagnitude);
			});
		if (curTarget != null)
		{
			enemies.Remove(curTarget);
			enemies.Insert(0, curTarget);
		}
		List<GameUnit> targets = new List<GameUnit>();
		for (int i = 0; i < maxTargets; i++)
		{
			if (i >= enemies.Count)
			{
				break;
			}
			targets.Add(enemies[i]);
		}
		foreach (GameUnit item in targets)
		{
			GameUnit target = item;
			Func<GameUnit, bool> func = delegate(GameUnit other)
			{
				if (other != target)
				{
					return false;
				}
				if (other.IsTooHigh())
				{
					return false;
				}
				// Invisible units are skipped on this path as well, and damage is not applied here
				// but reported in one message per unit hit.
				if (other.invisible)
				{
					return false;
				}
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(other, caster);
				}
				other.PlayHurt(hurtEffectId);
				int[] dataList = new int[1] { other.pid };
				msg.MsgSkill msg = new msg.MsgSkill();
				msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, dataList, 1, hitMode, param1, param2, param3, param4);
				msg.SendMsg();
				OnRangedSpellHitTarget(other);
				if (destroyOnTrigger)
				{
					return true;
				}
				return false;
			};
			ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, func, target, MaxDist);
		}
	}
}
