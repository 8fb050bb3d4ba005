/*
 * Fires a volley of parabolic missiles out of the caster's left or right side and damages enemies
 * within explosionRadius of whatever enemy a missile triggers on. OnSpellStart calls
 * HitTargetInLocal directly, which builds the hit callback and starts the DelayShoot coroutine.
 * Each step of that coroutine calls ShootMissile, which loads the missile asset asynchronously and
 * launches a ParabolaMissile that carries the callback. shootPoint and delayShoot are paired by
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NormalParabolaSpell : NormalSpellBase
{
	public SpellEffectBase additionalEffect;
	public float range = 8f;
	public string stateName = "Spell0";
	public string missileName = "missile_01";
	public float explosionRadius = 2f;
	public string targetBp = "target_point";
	public float MaxDist = 20;
	public float width = 1f;
	public float missileSpeed = 10f;
    public float missileSpeedDeviation = 3f;
	public float angle = 45f;
    public float angleDeviation = 2f;
	public float gravity = 9.8f;
    public string leftName = "_L";
    public string rightName = "_R";
    public int shootEffectId;
    public int exploreSeaEffectId;
    public int explosionShipEffectId;
	public int hurtEffectId;
    /// <summary>
    /// Bone name prefixes; GetDefaultMissileStartTransform appends leftName or rightName to each,
    /// so "gun" becomes "gun_L" or "gun_R" with the defaults.
    /// </summary>
    public string[] shootPoint;
	/// <summary>
	/// Wait in seconds before the missile with the same index fires; zero or a negative value fires
	/// it without waiting.
	/// </summary>
	public float[] delayShoot;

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
        HitTargetInLocal();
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
		Vector3 dis = caster.transform.InverseTransformPoint(target.transform.position);
		// Test in the caster's local space: the sideways offset x must be under range and the
		// forward offset z under width. With the defaults (8 and 1), a target at local (5, 0, 0.5)
		// is in range and one at (5, 0, 1.5) is not.
		return Mathf.Abs(dis.x) < range && Mathf.Abs(dis.z)<width;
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
		
		// A missile calls this with the unit it touched. It returns false for the caster or a unit
		// that is not a valid enemy, and true once the blast around that unit has been applied.
		Func<GameUnit, bool> onTriggered = (other) =>
		{
			if (other == caster)
				return false;

			if (!GameUnit.IsValidEnemy(caster, other))
				return false;

			var units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);

			foreach (var unit in units) 
			{
				// Outside FLY mode, units for which IsTooHigh is true are skipped and take no
				// damage.
				if (hitMode != (short)HIT_MODE.FLY && unit.IsTooHigh())
					continue;

				caster.DamageTarget(unit, GetStandardDmgAmount());

				if (additionalEffect != null)
					additionalEffect.DoEffect(unit, caster);

				// FLY mode passes the four params to PlayHitFly and adds a mirrored hurt effect
				// only when hurtEffectId is positive; other modes pass hurtEffectId to PlayHurt.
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

			return true;
		};

		StartCoroutine(DelayShoot(onTriggered));
    }

	IEnumerator DelayShoot(Func<GameUnit, bool> onTriggered)
	{
		// The shorter of the two arrays sets the shot count, so 3 shoot points with 2 delays fire
		// 2 missiles.
		int shootNum = shootPoint.Length <= delayShoot.Length ? shootPoint.Length : delayShoot.Length;
        GameUnit target = curTarget ?? caster.FindNearestEnemy(999);
        bool isLeft = true;
        if (target != null)
        {
            // Angle between the caster's right vector and the direction to the target. Above 90
            // degrees the target is on the left half, so left points are used for the whole
            // volley; with no target, isLeft stays true.
            float tempangle = Vector3.Angle(caster.transform.right, target.transform.position - caster.transform.position);
            isLeft = tempangle > 90;
        }
        
		for (int i = 0; i < shootNum; i++)
		{
			if (delayShoot[i] > 0)
				yield return new WaitForSeconds(delayShoot[i]);

            // Checked before each shot because earlier delays may outlast the caster. A dead or
            // missing caster skips its shot, but the remaining delays still run.
            if (caster != null && !caster.isDead)
            {
                ShootMissile(i, isLeft, onTriggered);   
            }
		}

		yield return null;
	}

	protected override void OnHitTarget()
	{
	}

    protected Transform GetDefaultMissileStartTransform(string pos, bool isLeft)
    {
        string Posmental = pos + (isLeft ? leftName : rightName);
        Transform shootTransform = null;

        shootTransform = caster.transform.FindRecursively(Posmental);

        // A missing bone is logged and the caster's own transform is used as the launch point.
        if (shootTransform == null)
        {
            Debug.LogError("NormalParabolaSpell shootPos Config Error");
            return caster.transform;
        }

        return shootTransform;
    }

    protected void ShootMissile(int index, bool isLeft, Func<GameUnit, bool> onTriggered)
    {
        Transform shooTransform = GetDefaultMissileStartTransform(shootPoint[index], isLeft);
        // The horizontal aim is straight out of the chosen side; the target's position only
        // decided which side.
        var dirH = isLeft ? -caster.transform.right : caster.transform.right;
		float s = Mathf.Sqrt(dirH.x*dirH.x + dirH.z*dirH.z);
        // s is the horizontal length of the aim, and h = s × tan(angle ± angleDeviation) lifts it.
        // With s = 1 and angle 45, h = 1, giving a 45 degree climb.
        var h = s * Mathf.Tan((angle + UnityEngine.Random.Range(-angleDeviation, angleDeviation)) * Mathf.Deg2Rad);
        var shootDir = new Vector3(dirH.x, h, dirH.z);

        var missileTemplate = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (missileTemplate == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }

        // The callback captures shooTransform and shootDir, so the missile spawns at that
        // transform's position when the asset arrives, not when the shot was requested.
        AssetLoader.LoadBy(gameObject, missileTemplate.assetPath, 
            (UnityEngine.Object assetObj) =>
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + missileTemplate.assetPath);
                    return;
                }
                //发射炮弹
                GameObject missilObj = UnityEngine.Object.Instantiate(assetObj, shooTransform.position, Quaternion.LookRotation(shootDir.normalized)) as GameObject;
                //发射特效
                if (shootEffectId != 0 && caster != null && caster.specialEffectTarget != null)
                {
                    caster.specialEffectTarget.CreateEffect(shootEffectId, shooTransform.position, shooTransform.eulerAngles, null);
                }

                var missile = missilObj.GetComponent<ParabolaMissile>();
                if (missile == null)
                    missile = missilObj.AddComponent<ParabolaMissile>();
                // Launch speed is missileSpeed plus a random offset within ±missileSpeedDeviation,
                // so 10 ± 3 gives about 7 to 13. The effect ids and the caster are passed to the
                // missile.
                missile.Launch(shootDir.normalized * (missileSpeed + UnityEngine.Random.Range(-missileSpeedDeviation, missileSpeedDeviation)), gravity, MaxDist, exploreSeaEffectId, explosionShipEffectId, caster, onTriggered);
            },
            GameAsset.AssetLoadPriority.Middle, null, true);
    }
}
