/*
 * Fires one or more missiles from named points on the caster, each driven by a HeartMissile
 * component using the HeartParams curve settings. Enemies are damaged when a missile lands or
 * reaches its target. OnSpellFace first turns the caster toward joystick input or toward the best
 * enemy in range. HitTargetInLocal chooses ground or homing mode by isHitGround and starts a
 * coroutine that waits out the per-shot delays, loads the missile asset and launches each missile
 * with a hit callback. In server mode HitTargetInServer sends filtered enemy ids and
 * HitTargetFromServer replays the returned damage.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Serializable so the curve coefficients can be edited on the spell component; the whole object is
/// handed unchanged to HeartMissile.Launch.
/// </summary>
[Serializable]
public class HeartParams
{
    public float a1;//系数1
    public float a2;//系数2
    public float b1;//指数1
    public float c1;//模拟三角形外侧的正弦函数
    public float d1;//高度除数 （d1越大 高度越矮）
	
    public float b2;//指数2
    public float c2;//模拟三角形外侧的正弦函数
    public float d2;//高度除数 （d2越大 高度越矮）
}

public class HeartSpell : NormalSpellBase
{
    #region EditTime Config
	public string stateName = "StateName";
	public float range = 3;
    public string missileName = "missile_01";
    public float dmgRadius = 10;
    public string vibrationName = string.Empty;
    public float width;
    public float length;
    public int explosionEffectId;
    /// <summary>
    /// shootPoint names child transforms of the caster, and each entry fires one missile.
    /// delayShoot is read by the same index and may be shorter; shots beyond its length fire
    /// without waiting.
    /// </summary>
    public string[] shootPoint;
    public float[] delayShoot;
    public int hurtEffectId;
	public int soundId;
    #endregion
    public override float spellRantrge
    {
        get { return range; }
    }

	/// <summary>
	/// True fires missiles that land and damage an area; false fires missiles aimed at curTarget
	/// that damage only that unit.
	/// </summary>
	public bool isHitGround = true;
    public HeartParams heartParams;
	/// <summary>
	/// initSpeed and differentialAcceleration are passed straight through to HeartMissile.Launch.
	/// </summary>
	public float initSpeed = 1;
	public float differentialAcceleration;

    protected override void OnSpellFace()
    {
        // Manual facing applies only to the active warrior while the joystick is in use. It is
        // turned off for combined sub-spells whenever a PK battle controller exists.
        bool handControl = this.caster == FightMgr.Instance.activeWarrior && KofJoystickEvent.IsWorking();
        if (ControllerPKBattle.Instance != null && combinSubSpell)
        {
            handControl = false;
        }
        if (handControl)
        {
            var dir = KofJoystickEvent.VelocityDir();
            this.caster.FaceToImmediate(caster.transform.position + dir);
        }
        else
        {
            // Among living enemies in range, the two with the smallest angle from the caster's
            // forward direction are tracked. Vector3.Angle returns 0 to 180, so the starting value
            // of 360 guarantees the first valid enemy becomes the best.
            GameUnit[] targets = caster.FindEnemiesInRadius(range);
            if (targets.Length > 0)
            {
                if (targets.Length >= 2)
                {
                    float minAngle = 360;
                    float secondMinAngle = 360;
                    int index1nd = -1;
                    int index2rd = -1;
                    for (int i = 0; i < targets.Length; i++)
                    {
                        if (targets[i] == null || targets[i].isDead)
                            continue;
                        float angle = Vector3.Angle(caster.transform.forward, targets[i].transform.position - caster.transform.position);
                        // A new best pushes the old best into second place, so one pass keeps both
                        // indices correct.
                        if (angle < minAngle)
                        {
                            secondMinAngle = minAngle;
                            index2rd = index1nd;
                            minAngle = angle;
                            index1nd = i;
                        }
                        else if (angle < secondMinAngle)
                        {
                            secondMinAngle = angle;
                            index2rd = i;
                        }
                    }
                    // If every found enemy was null or dead, facing is left unchanged; if only one
                    // enemy was valid, it is faced directly.
                    if (index1nd == -1)
                    {
                        return;
                    }
                    if (index2rd == -1)
                    {
                        caster.FaceToImmediate(targets[index1nd].transform.position);
                        return;
                    }
                    // When the two best angles are close, the nearer enemy wins over the more
                    // centered one. With faceToAngle at 15, angles 10 and 18 differ by 8, so the
                    // closer of the two is faced. Angles 10 and 40 differ by 30, so the 10-degree
                    // enemy is faced.
                    if (Mathf.Abs(minAngle - secondMinAngle) < NormalSpellBase.faceToAngle)
                    {
                        int nearestIndex = index1nd;
                        var dir1 = targets[index1nd].transform.position - caster.transform.position;
                        var dir2 = targets[index2rd].transform.position - caster.transform.position;
                        nearestIndex = (dir1.magnitude <= dir2.magnitude) ? index1nd : index2rd;
                        caster.FaceToImmediate(targets[nearestIndex].transform.position);
                    }
                    else
                    {
                        caster.FaceToImmediate(targets[index1nd].transform.position);
                    }
                }
                else
                {
                    if (targets[0] != null)
                        caster.FaceToImmediate(targets[0].transform.position);
                }
            }
        }
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(this.caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return this.caster.FindNearestEnemy();
    }

    protected override void OnHitBackTarget(float v)
    {
    }
    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }

    protected override GameUnit[] SelectSpellTarget()
    {
        // The Server and Judge height modes use the height-aware search within dmgRadius; other
        // modes use the plain search.
        if (this.judgeHighType == JudgeHighType.Server || this.judgeHighType == JudgeHighType.Judge)
        {
            return caster.FindEnemiesInRadiusJudgeHigh(dmgRadius);
        }
        return caster.FindEnemiesInRadius(dmgRadius);
    }
    public override bool IsTargetInRange(GameUnit target)
    {
        if (null == target)
        {
            return false;
        }

        // Bosses and elites also count as in range when their center lies within range minus
        // RANGE_FIX. This check runs before the usual overlap-sphere test.
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < (range - RANGE_FIX))
            {
                return true;
            }
        }

        return TestInOverlapSphere(target, this.range);
    }

    public override void OnShowWarning()
    {
        // Unlike the other spells, this warning takes no target, and it uses dmgRadius.
        ShowCircleWarning(this.dmgRadius, SpellWarningType.Hostile);
    }

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // The sound plays once per server batch, on the first unit that resolves; if none resolve,
        // it does not play.
        bool soundPlayed = false;
        for (int i = 0; i < vecSkillDamage.Length; ++i)
        {
            GameUnit gameunit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (gameunit == null)
                continue;

            gameunit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            DoEnemyHitInLocalEnd(gameunit);
            if (hitMode == (short)HIT_MODE.FLY)
            {
                // The params are fixed-point values scaled by 10000, so param4 = 25000 gives a
                // speed of 2.5f.
                float x = ((float)param1) / 10000.0f;
                float z = ((float)param2) / 10000.0f;
                float yy = ((float)param3) / 10000.0f;
                float fSpeed = ((float)param4) / 10000.0f;

                gameunit.PlayHitFly(caster, x, z, yy, fSpeed);

				if(hurtEffectId != 0)
				{
					gameunit.specialEffectTarget.CreateMirrorEffect(this.hurtEffectId, "eff_hurt");
				}
            }
            else
            {
                gameunit.PlayHurt(hurtEffectId);
            }

            if (!soundPlayed)
            {
                caster.soundSource.PlaySound(this.soundId);
                soundPlayed = true;
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
		GameUnit[] arrUnits = caster.FindEnemiesInRadius(dmgRadius);
		if(arrUnits.Length <= 0)
		{
			return;
		}
		
        int index = 0;
        int[] arrayTarget = new int[arrUnits.Length];
        for (int i = 0; i < arrUnits.Length; ++i)
        {

            // Height filtering depends on judgeHighType. Server drops too-high units only for
            // NORMAL hits, so other hit modes can still reach them. Judge always drops them, and
            // any other mode keeps them. Invisible units are always dropped, and only the first
            // index ids are sent.
            if (this.judgeHighType == JudgeHighType.Server)
            {
                if (hitMode == (short)HIT_MODE.NORMAL && arrUnits[i].IsTooHigh())
                    continue;
            }
            else if (this.judgeHighType == JudgeHighType.Judge)
            {
                if (arrUnits[i].IsTooHigh())
                    continue;
            }
            if (arrUnits[i].invisible)
            {
                continue;
            }

            arrayTarget[index] = arrUnits[i].pid;
            index++;

        }

        msg.MsgSkill log = new msg.MsgSkill();
        log.CreateSKillHit(this.caster.pid, caster.transform.position, this.skillentry, arrayTarget, index, hitMode, param1, param2, param3, param4);
        log.SendMsg();
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        if (isHitGround)
        {
            Action<Vector3> onTriggerGround = (pos) =>
            {
                // Each landing searches for enemies around the impact point; if none are there,
                // the sound and explosion are skipped as well.
                var targets = caster.FindEnemiesInRadius(pos, this.dmgRadius);
                if (targets == null || targets.Length <= 0)
                    return;

                caster.soundSource.PlaySound(this.soundId);

                if (explosionEffectId > 0)
                {
                    EffectCreator.CreateEffectAt(explosionEffectId, pos, Vector3.zero,
                        (obj) =>
                        {
                        });
                }

                // Ground hits use standard damage without a ratio and play the hurt effect only
                // for a positive id.
                for (int i = 0; i < targets.Length; ++i)
                {
                    DoEnemyHitInLocalEnd(targets[i]);

                    caster.DamageTarget(targets[i], GetStandardDmgAmount());
                    if (hurtEffectId > 0)
                    {
                        targets[i].PlayHurt(hurtEffectId);
                    }
                }
            };

            StartCoroutine(ShootGroundMissle(onTriggerGround));
        }
        else
        {

            Func<GameUnit, bool> onTriggered =
                (other) =>
                {
                    // Only curTarget can be hit, and only while IsValidEnemy holds for it. The
                    // callback returns true only after applying the hit, and false for any other
                    // unit.
                    if (other != curTarget)
                        return false;

                    if (false == GameUnit.IsValidEnemy(caster, other))
                    {
                        return false;
                    }

                    caster.DamageTarget(other, GetStandardDmgAmount());
                    DoEnemyHitInLocalEnd(other);
                    if (explosionEffectId > 0)
                    {
                        other.specialEffectTarget.CreateEffect(explosionEffectId);
                    }
                    other.PlayHurt(hurtEffectId);
                    caster.soundSource.PlaySound(this.soundId);
                    return true;
                };

            StartCoroutine(
                ShootGameUnitMissle(onTriggered)
            );
        }
    }

    IEnumerator ShootGroundMissle(Action<Vector3> onTriggerGround)
    {
        int recordIndex = 0; // Record Current Index ...
        // Each pose is recorded when its shot fires, after its delay, so a moving caster shoots
        // from wherever the point is at that moment.
        Vector3[] poses = new Vector3[shootPoint.Length];
        Quaternion[] rots = new Quaternion[shootPoint.Length];
        for (int i = 0; i < shootPoint.Length; ++i)
        {
            if (delayShoot.Length > i && delayShoot[i] > 0)
            {
                yield return new WaitForSeconds(delayShoot[i]);
            }

            Transform shootTransform = GetDefaultMissileStartTransform(shootPoint[i]);
            poses[i] = shootTransform.position;
            rots[i] = shootTransform.rotation;

            MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
            if (null == template)
            {
                Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
                continue;
            }

            // The asset loads asynchronously. recordIndex advances once per callback, including
            // failed loads, so each instantiated missile takes the next recorded pose in callback
            // order.
            AssetLoader.LoadBy(gameObject, template.assetPath,
                (assetObj) =>
                {
                    if (null == assetObj)
                    {
                        Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                        ++recordIndex;
                        return;
                    }

                    GameObject missleObj = Instantiate(assetObj, poses[recordIndex], rots[recordIndex]) as GameObject;
                    ++recordIndex;

                    HeartMissile heart = missleObj.GetComponent<HeartMissile>();
                    if (heart == null)
                        heart = missleObj.AddComponent<HeartMissile>();
                    // The launch direction is the caster's backward vector, the reverse of its
                    // forward direction.
                    heart.Launch(
                        caster, width, length, initSpeed, differentialAcceleration, -caster.transform.forward.normalized, heartParams,
                        onTriggerGround);
                });
            
        }

        yield return null;
    }
    IEnumerator ShootGameUnitMissle(Func<GameUnit, bool> onTriggered)
    {
        int recordIndex = 0; // Record Current Index ...
        Vector3[] poses = new Vector3[shootPoint.Length];
        Quaternion[] rots = new Quaternion[shootPoint.Length];
        for (int i = 0; i < shootPoint.Length; ++i)
        {
            if (delayShoot.Length > i && delayShoot[i] > 0)
            {
                yield return new WaitForSeconds(delayShoot[i]);
            }

            Transform shootTransform = GetDefaultMissileStartTransform(shootPoint[i]);
            poses[i] = shootTransform.position;
            rots[i] = shootTransform.rotation;

            MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
            if (null == template)
            {
                Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
                continue;
            }

            AssetLoader.LoadBy(gameObject, template.assetPath,
                (assetObj) =>
                {
                    if (null == assetObj)
                    {
                        Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                        ++recordIndex;
                        return;
                    }

                    GameObject missleObj = Instantiate(assetObj, poses[recordIndex], rots[recordIndex]) as GameObject;
                    ++recordIndex;

                    HeartMissile heart = missleObj.GetComponent<HeartMissile>();
                    if (heart == null)
                        heart = missleObj.AddComponent<HeartMissile>();

                    // This coroutine matches ShootGroundMissle except that it gives each missile
                    // curTarget before launch and passes the unit-hit callback.
                    heart.target = curTarget;
                    heart.Launch(
                        caster, width, length, initSpeed, differentialAcceleration, -caster.transform.forward.normalized, heartParams,
                        onTriggered);
                });
        }

        yield return null;
    }

    protected Transform GetDefaultMissileStartTransform(string posName)
    {
        Transform shootPos = null;

        // The name is searched through all descendants of the caster. If it is not found, an error
        // is logged and the caster's own transform is used, so the missile starts at the caster's
        // origin.
        shootPos = TypeExtention.FindRecursively(caster.transform, posName);
        if (null == shootPos)
        {
            Debug.LogError("NormalParabolaSpell shootPos Config Error");
            return caster.transform;
        }

        return shootPos;
    }

    /// <summary>
    /// Local hits for this spell are applied by the missile callbacks set up in HitTargetInLocal
    /// instead.
    /// </summary>
    protected override void OnHitTarget()
    {
    }
	
	
}
