/*
 * Fires one parabolic missile at the current target or the nearest enemy, and on impact damages
 * enemies within explosionRadius of the unit it triggers on. It can also spawn an explosion effect
 * whose area damage or heal traps get this spell and the caster. OnSpellStart only plays the
 * animation state. HitTargetInLocal builds the hit callback and calls ShootMissile, which aims at
 * a target bone, raises the aim to a randomized elevation, and launches the loaded missile asset.
 */
using UnityEngine;
using System;

public class ParabolaSpell : NormalSpellBase
{
	public SpellEffectBase additionalEffect;
	public float range = 8f;
	public string stateName = "Spell0";
	public string missileName = "missile_01";
	public float explosionRadius = 2f;
	public string shootPoint = "Bip01 L Hand";
	public string shootPointMirror = "Bip01 R Hand";
	public string targetBp = "target_point";
	public string explosionEffectId = string.Empty;
	public float MaxDist = 20;
	public float width = 1f;
	public float missileSpeed = 10f;
	public float angle = 45f;
	public float gravity = 9.8f;
	public int hurtEffectId;
    /// <summary>
    /// Per-index shoot bone names read only by GetMissileStartPosition; the single-missile path
    /// uses shootPoint and shootPointMirror instead.
    /// </summary>
    public MissileShootPos[] MultiMissile;

	public override float spellRantrge
	{
		get { return range; }
	}

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
	}

	protected Vector3 GetMissileStartPosition(int idx)
	{
        Transform shootTransform = null;
		// Mirrored casters use the mirror bone name. A missing bone falls back, without a log, to
		// a point the caster controller's height above this object.
		if (caster.isMirrored)
		{
            shootTransform = caster.transform.FindRecursively(MultiMissile[idx].shootPointMirror);  
			if (shootTransform == null)
			{
				return transform.position + Vector3.up * caster.characterController.height;
			}
		}
		else
		{
            shootTransform = caster.transform.FindRecursively(MultiMissile[idx].shootPoint);  
			if (shootTransform == null)
			{
				return transform.position + Vector3.up * caster.characterController.height;
			}
		}
        return shootTransform.position;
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
		if (target == null)
		{
			return false;
		}
		// The front rectangle is tried first. Bosses and elites are also accepted anywhere within
		// range of the caster's centre, whatever their direction.
		if (TestInFrontRect(target, width, range))
		{
			return true;
		}
		if(target.IsBoss || target.IsElite)
		{
			if (Vector3.Distance(target.transform.position, caster.transform.position) < range)
			{
				return true;
			}
		}
		return false;
	}

	public override void OnShowWarning()
	{
		if (curTarget != null)
		{
			ShowCircleWarningAtTarget(explosionRadius, SpellWarningType.Hostile, curTarget);
		}
	}

	protected override void OnHitBackTarget(float v)
	{
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float heigh2 = 0)
	{
	}

	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{

	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
	{
		Func<GameUnit, bool> onTriggered = (other) =>
		{
			if (other == caster)
				return false;

			if (!GameUnit.IsValidEnemy(caster, other))
				return false;

			var units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);

			foreach (var unit in units)
			{
				if (hitMode != (short)HIT_MODE.FLY && unit.IsTooHigh())
					continue;

				caster.DamageTarget(unit, GetStandardDmgAmount());

				if (additionalEffect!=null)
					additionalEffect.DoEffect(unit, caster);

				if (hitMode == (short)HIT_MODE.FLY)
				{
					unit.PlayHitFly(caster, param1, param2, param3, param4);
                    if (hurtEffectId > 0)
                        unit.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
				}
				else
				{
					unit.PlayHurt(hurtEffectId);
				}

				DoEnemyHitInLocalEnd(unit);
			}

			// Explosion effect on the unit that triggered the missile. When the effect object is
			// created, any PeriodicAreaDamageTrap or PeriodicAreaHealTrap on it is given this
			// spell and the caster.
			if (!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, (go) =>
					{
						PeriodicAreaDamageTrap a = go.GetComponent<PeriodicAreaDamageTrap>();
						if (a != null)
						{
							a.casterSpell = this;
							a.caster = caster;
						}
						PeriodicAreaHealTrap b = go.GetComponent<PeriodicAreaHealTrap>();
						if (b != null)
						{
							b.casterSpell = this;
							b.caster = caster;
						}
					}
				);
			}

			return true;
		};

		Vector3 direction = transform.forward;
		if (caster.offsetAngle > 0 || caster.offsetAngle < 0)
		{
			Quaternion quat = Quaternion.AngleAxis(caster.offsetAngle, Vector3.up);
			direction = quat * transform.forward;
			caster.SetForwardOffsetAngle(0);
		}

		ShootMissile(onTriggered);
	}

	protected override void OnHitTarget()
	{
	}

	protected Vector3 GetDefaultMissileStartPosition()
	{
		Transform shootTransform = null;
		if (caster.isMirrored)
		{
			shootTransform = caster.transform.FindRecursively(shootPointMirror);
			if (shootTransform == null)
			{
				Debug.LogError(shootPointMirror + " can not be found.");
				return transform.position + Vector3.up * caster.characterController.height;
			}
		}
		else
		{
			shootTransform = caster.transform.FindRecursively(shootPoint);
			if (shootTransform == null)
			{
				Debug.LogError(shootPoint + " can not be found.");
				return transform.position + Vector3.up * caster.characterController.height;
			}
		}
		return shootTransform.position;
	}

	protected void ShootMissile(Func<GameUnit, bool> onTriggered)
	{
		// With no current target, the nearest enemy within range is used. With no enemy at all,
		// the missile flies along the caster's forward direction.
		GameUnit enemy = curTarget != null ? curTarget : caster.FindNearestEnemy(range);
		Vector3 dir;
		Transform targetTransform;
		if (enemy != null)
		{
			targetTransform = enemy.transform.FindRecursively(targetBp) ?? enemy.transform;
			// Aims from the shoot bone to the targetBp bone, or to the enemy's root when that bone
			// is missing.
			dir = targetTransform.position - GetDefaultMissileStartPosition();
		}
		else
		{
			dir = caster.transform.forward;
		}
		
		var s = Mathf.Sqrt(dir.x*dir.x +dir.z*dir.z);
		// The vertical part of dir is replaced by h = horizontal distance × tan(angle ± 3°). For a
		// target 10 units away and angle 45, h ≈ 10, a 45 degree launch; the length is later
		// removed by normalizing.
		var h = s * Mathf.Tan((angle + (float)UnityEngine.Random.Range(-3f, 3f)) * Mathf.Deg2Rad);

		var shootDir = new Vector3(dir.x, h, dir.z);

		var missileTemplate = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
		if (missileTemplate == null)
		{
			Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
			return;
		}

		AssetLoader.LoadBy(
			gameObject, missileTemplate.assetPath,
			(UnityEngine.Object assetObj) =>
				{
					if (assetObj == null)
					{
						Debug.LogWarning(missileName + " loading failed. Asset path:" + missileTemplate.assetPath);
						return;
					}
					// The start position is looked up again when the asset arrives, so it follows
					// the bone's position at that moment.
					GameObject missilObj = UnityEngine.Object.Instantiate(assetObj, GetDefaultMissileStartPosition(), Quaternion.LookRotation(shootDir.normalized)) as GameObject;
					var missile =  missilObj.GetComponent<ParabolaMissile>();
					if (missile == null)
						missile = missilObj.AddComponent<ParabolaMissile>();
					// Speed is scaled by 0.9 to 1.1, so 10 becomes 9 to 11. Zero effect ids and a
					// null caster are passed to the missile.
					missile.Launch(shootDir.normalized * missileSpeed * UnityEngine.Random.Range(0.9f, 1.1f), gravity, MaxDist, 0, 0, null, onTriggered);
				},
			GameAsset.AssetLoadPriority.Middle, null, true);
	}
}
