/*
 * Turns the caster toward a target, plays its cast state, then fires one tracking missile per
 * shoot point, each with an optional delay and angle offset. Missiles either hit the ground and
 * strike enemies within dmgRadius of the impact, or strike a single unit on contact.
 * HitTargetInLocal deals damage on the client, HitTargetInServer only detects hits and reports
 * them in a MsgSkill, and HitTargetFromServer applies the damage results that come back. Both
 * shoot coroutines load the missile asset asynchronously and launch a TrackMissile from the load
 * callback.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using msg;

public class TrackTargetSpell : NormalSpellBase
{
    
    //实际每个导弹命中检测球半径
    public float width;
    public float length;
    public int explosionEffectId;
    public string[] shootPoint;
    public float[] delayShoot;
    public int hurtEffectId;
    public int soundId;
    public float speedAcceleration;
    [Header("(0-1) = at^b")]
    public AngleScale angleScale;
    /// <summary>
    /// Per-shot Euler offsets added to the spawned missile's x and y angles; shorter arrays leave
    /// later missiles unchanged.
    /// </summary>
    public float [] xangle;
    public float [] yangle;
    
    public string stateName = "StateName";
    /// <summary>
    /// Used for the facing search and the in-range test; dmgRadius governs hit detection and the
    /// warning circle.
    /// </summary>
    public float range = 3;
    public string missileName = "missile_01";
    public float dmgRadius=10f;
    public string vibrationName = string.Empty;
    /// <summary>
    /// Chooses between the ground-impact path and the unit-contact path in both hit methods.
    /// </summary>
    public bool isHitGround = true;
    public float initSpeed=1f;
    public float maxDistance = 4f;        //最大的导弹轨迹长度
    
    
    #region implemented abstract members of SpellBase
    public override float spellRantrge { get{ return range;}}
    
	protected override void OnSpellFace ()
	{
        //caster代表着法术的发起者
        bool useJoystickDir = caster == FightMgr.Instance.activeWarrior  &&
            (KofJoystickEvent.IsWorking());

        // In a PK battle, a combined sub-spell ignores the joystick and falls back to auto-facing.
        if (ControllerPKBattle.Instance != null  &&  combinSubSpell)
        {
            useJoystickDir = false;
        }

        if (useJoystickDir)
        {
            Vector3 axisDir = KofJoystickEvent.VelocityDir();
            // Faces a point offset from the caster by the stick direction.
            caster.FaceToImmediate(caster.transform.position + axisDir);
        }
        else
        {
            GameUnit[] units = caster.FindEnemiesInRadius(range);
            if (units.Length > 0)
            {
                // With two or more enemies, the loop keeps the smallest and second smallest angle
                // from the caster's forward, skipping null and dead units. The start value of 360
                // exceeds any Vector3.Angle result, so the first valid unit always takes the lead.
                if (units.Length >= 2)
                {
                    float angleOne = 360;
                    float angleOther = 360;
                    int indexOne = -1;
                    int indexOther = -1;
                    for (int i = 0; i < units.Length; i++)
                    {
                        if (units[i] == null || units[i].isDead)
                            continue;
                        float angle = Vector3.Angle(caster.transform.forward, units[i].transform.position - caster.transform.position);
                        if (angle < angleOne)
                        {
                            angleOther = angleOne;
                            indexOther = indexOne;
                            angleOne = angle;
                            indexOne = i;
                        }
                        else if (angle < angleOther)
                        {
                            angleOther = angle;
                            indexOther = i;
                        }
                    }

                    // If no living enemy is found, facing is left unchanged.
                    if (indexOne == -1)   
                        return;
                    // With only one valid enemy, the caster faces it.
                    if (indexOther == -1)
                        caster.FaceToImmediate(units[indexOne].transform.position);
                    else if(Mathf.Abs(angleOne - angleOther) < NormalSpellBase.faceToAngle){
                        Vector3 vec3One = units[indexOne].transform.position - caster.transform.position;
                        Vector3 vec3Other = units[indexOther].transform.position - caster.transform.position;
                        var index = vec3One.magnitude > vec3Other.magnitude ? indexOther : indexOne;
                        caster.FaceToImmediate(units[index].transform.position);
                    }
                    else
                    { 
                        // Otherwise the smallest angle wins.
                        caster.FaceToImmediate( units[indexOne].transform.position);
                    }
                }
                else 
                {
                    // A single enemy is faced without a dead check.
                    if(units[0] != null)
                        caster.FaceToImmediate ( units[0].transform.position);
                }
            }
        }
	}
	
	protected override void OnSpellStart ()
	{
        
        // Only cross-fades to stateName; the missiles launch from HitTargetInLocal or
        // HitTargetInServer.
        CrossFadeState(stateName);

	}

    public override GameUnit SelectTarget(GameUnit tint) 
    {
        // Keeps the suggested unit if it is a living enemy of the caster; otherwise picks the
        // nearest enemy within MAX_SEARCH_TARGET_RANGE.
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
        }
    }
    /// <summary>
    /// The knock-back and hit-fly hooks do nothing for this spell.
    /// </summary>
    protected override void OnHitBackTarget(float v) {
    }
    
    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
       
    }
    
    protected override GameUnit[] SelectSpellTarget (){
        // Judge_NON and Judge use the height-judging search; other types use the plain radius
        // search, both with dmgRadius.
        if( judgeHighType == JudgeHighType.Judge_NON || judgeHighType == JudgeHighType.Judge ){
		    return caster.FindEnemiesInRadiusJudgeHigh(dmgRadius);
		}else{
            return caster.FindEnemiesInRadius(dmgRadius);
        }
	}
	
	public override bool IsTargetInRange (GameUnit target)
	{
        if (target == null)
            return false;
        // Bosses and elites also pass if their center distance is under range minus RANGE_FIX; if
        // that fails, they still get the overlap-sphere test.
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
            {
                return true;
            }
        }
        return TestInOverlapSphere(target, range);
	}
    //显示红圈范围提示
    public override void OnShowWarning() {
        // The warning circle uses dmgRadius, not range.
        ShowCircleWarning( dmgRadius, SpellWarningType.Hostile);
    }
    
    /// <summary>
    /// Applies server-computed damage to each listed unit, skipping ids that FightMgr no longer
    /// knows.
    /// </summary>
    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0) 
    {
        bool playSound = false;
        for (int i = 0; i < vecSkillDamage.Length; ++i)
        {
            GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (unit == null)
                continue;

            unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);            
            DoEnemyHitInLocalEnd(unit);
        
            if (hitMode == (short)HIT_MODE.FLY)
            {
                // Fly parameters arrive as integers scaled by 10000; for example, param2 of 25000
                // gives a distance of 2.5.
                float hitDir = param1 / 10000f;
                float distance = param2 / 10000f;
                float height = param3 / 10000f;
                float height2 = param4 / 10000f;

                unit.PlayHitFly(caster, hitDir, distance, height, height2);
                if (hurtEffectId != 0)
                {
                    // In fly mode the hurt effect is a mirror effect at the eff_hurt point;
                    // otherwise PlayHurt handles it.
                    unit.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt", null);
                }
            }
            else
            {
                unit.PlayHurt(hurtEffectId);
            }

            // The hit sound plays once per call, on the first unit found.
            if (!playSound)
            {
                caster.soundSource.PlaySound(soundId);
                playSound = true;
            }
        }
    }
    
    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0) 
    {
        if (isHitGround)
        {
            // Handed to every launched missile; given a position, it looks for enemies within
            // dmgRadius of it.
            Action<Vector3> onTriggerGround = delegate(Vector3 pos)
            { 
                GameUnit[] units = caster.FindEnemiesInRadius(pos , dmgRadius );
                // With no enemies near the impact, nothing happens: no sound, no explosion and no
                // message.
                if (units == null || units.Length <= 0)
                    return;

                caster.soundSource.PlaySound(soundId);

                if (explosionEffectId > 0)
                {
                    EffectCreator.CreateEffectAt(explosionEffectId, pos, Vector3.zero, delegate(GameObject obj) { });
                }

                //伤害计算在本地表现处。这里仅仅是检测。
                int hitCount = 0;
                // Collects the pid of every enemy hit; hitCount ends equal to units.Length.
                int[] vec = new int[units.Length];
                for (int i = 0; i < units.Length; ++i)
                {
                    vec[i] = units[i].pid;
                    hitCount++;

                    if (hurtEffectId > 0)
                    {
                        units[i].PlayHurt(hurtEffectId);
                    }
                }
                //发击中协议给服务器
                MsgSkill msgSkill = new MsgSkill();
                // Sends one hit message per impact, reporting the caster's current position rather
                // than the impact point.
                msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vec, hitCount, hitMode, param1, param2, param3, param4);
                msgSkill.SendMsg();
            };
            StartCoroutine(ShootGroundMissle(onTriggerGround));
        }
        else
        {
            // For anything that is not a valid enemy, it returns false with no other effect;
            // otherwise it reports that single unit, plays the effects and returns true.
            Func<GameUnit, bool> onTriggered = delegate(GameUnit other)
            { 
                if (!GameUnit.IsValidEnemy(caster, other))
                    return false;
                
                //发击中者和被击中者给服务器
                MsgSkill msgSkill = new MsgSkill();
                msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, new int[1] { other.pid }, 1, hitMode, param1, param2, param3, param4);
                msgSkill.SendMsg();

                if (explosionEffectId > 0)
                {
                    other.specialEffectTarget.CreateEffect(explosionEffectId, string.Empty, null);
                }

                other.PlayHurt(hurtEffectId);
                caster.soundSource.PlaySound(soundId);
                return true;
            };

            // Given a position, spawns the hurt effect there when hurtEffectId is positive.
            Action<Vector3> triggerNone = delegate(Vector3 pos)
            { 
                if (hurtEffectId > 0)
                {
                    EffectCreator.CreateEffectAt(hurtEffectId, pos, Vector3.zero, null);
                }
            };
            StartCoroutine(ShootGameUnitMissle(onTriggered, triggerNone));
        }
    }


    /// <summary>
    /// Takes the same missile paths as HitTargetInServer, but deals the damage here instead of
    /// reporting it.
    /// </summary>
    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0) 
    {
        if (isHitGround)
        {
            //到达地面之后调用的匿名函数
            Action<Vector3> onTriggerGround = delegate(Vector3 pos)
            { 
                // Unlike the server path, the sound, explosion and camera shake happen even when
                // no enemy is near the impact.
                GameUnit[] units = caster.FindEnemiesInRadius(pos , dmgRadius );
                caster.soundSource.PlaySound(soundId);
                //爆炸特效
                if (explosionEffectId > 0)
                {
                    EffectCreator.CreateEffectAt(explosionEffectId, pos, Vector3.zero, delegate(GameObject obj) { });
                }

              if (string.IsNullOrEmpty(vibrationName) == false)
              {
                  CameraVibrationHelper.Vibrate(Camera.main, vibrationName, true, true);
              }

              if (units == null || units.Length <= 0)
                  return;
              //对玩家目标造成伤害 & 播放特效
              for (int i = 0; i < units.Length; ++i)
              {
                  DoEnemyHitInLocalEnd(units[i]);
                  // Each enemy within dmgRadius takes the standard damage amount, scaled by
                  // finalDmgRatio.
                  caster.DamageTarget(units[i], GetStandardDmgAmount(), true , (float)finalDmgRatio);
                  if (hurtEffectId > 0)
                  {
                      units[i].PlayHurt(hurtEffectId);
                  }
              }
            };
            StartCoroutine(ShootGroundMissle(onTriggerGround));
        }
        else
        {
            Func<GameUnit , bool> onTriggered = delegate(GameUnit other)
            {
                if (!GameUnit.IsValidEnemy(caster, other))
                    return false;

                // The camera shake needs both a vibration name and an effect target on the caster.
                if (string.IsNullOrEmpty(vibrationName) == false && caster.specialEffectTarget != null)
                {
                    caster.specialEffectTarget.VibrateCamera(vibrationName);
                }

                caster.DamageTarget(other, GetStandardDmgAmount(), true , (float)finalDmgRatio);
                DoEnemyHitInLocalEnd(other);

                if (explosionEffectId > 0)
                {
                    other.specialEffectTarget.CreateEffect(explosionEffectId, string.Empty, null);
                }

                other.PlayHurt(hurtEffectId);
                caster.soundSource.PlaySound(soundId);
                return true;
            };

            Action<Vector3> triggerNone = delegate(Vector3 pos)
            {
                if (hurtEffectId > 0)
                {
                    EffectCreator.CreateEffectAt(hurtEffectId, pos, Vector3.zero, null);
                }
            };
            StartCoroutine(ShootGameUnitMissle(onTriggered, triggerNone));
        }
    }

    /// <summary>
    /// A coroutine that fires one ground-seeking missile per shoot point.
    /// </summary>
    IEnumerator ShootGroundMissle(Action<Vector3> onTriggerGround)
    {
        int recordIndex = 0;
        Vector3 [] poses = new Vector3[shootPoint.Length];
        Quaternion[] rots = new Quaternion[shootPoint.Length];
        for (int i = 0; i < shootPoint.Length; i++)
        {
            // Delays are read by index; a missing or non-positive entry fires without waiting.
            if (delayShoot.Length > i && delayShoot[i] > 0.0)
            {
                yield return new WaitForSeconds(delayShoot[i]);
            }

            // The start pose is sampled after the delay, so later shots leave from wherever the
            // shoot point is at that moment.
            Transform shootTransform = GetDefaultMissileStartTransform(shootPoint[i]);
            poses[i] = shootTransform.position;
            rots[i] = shootTransform.rotation;

            MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
            // An unknown template skips this shot but keeps the loop going.
            if (template == null)
            {
                Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
                continue;
            }

            // Runs when the asset load finishes. recordIndex advances once per successfully loaded
            // missile, so the n-th missile to load uses the n-th stored pose and angle offsets.
            Action<UnityEngine.Object> handler = (assetObj) =>
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                    return;
                }

                // The missile spawns at the stored pose, then the x and y offsets for that index
                // are added to its local Euler angles.
                GameObject missile = Instantiate(assetObj, poses[recordIndex], rots[recordIndex]) as GameObject;
                Vector3 euler = missile.transform.localEulerAngles;
                //设置偏移量
                if (xangle.Length > recordIndex)
                {
                    euler.x += xangle[recordIndex];
                }
                if (yangle.Length > recordIndex)
                {
                    euler.y += yangle[recordIndex];
                }
                missile.transform.localEulerAngles = euler;
                recordIndex++;
                // Reuses a TrackMissile already on the prefab, or adds one.
                TrackMissile script = missile.GetComponent<TrackMissile>();
                if (script == null)
                    script = missile.AddComponent<TrackMissile>();
                script.Launch(caster, width, length, initSpeed, speedAcceleration, angleScale.angleAcceleration, angleScale.anglePower
                    , maxDistance, onTriggerGround);
            };
            AssetLoader.LoadBy(gameObject, template.assetPath, handler, GameAsset.AssetLoadPriority.Middle, null, true);
        }
        // Ends one frame after the last load is requested.
        yield return null;
    }

    /// <summary>
    /// Follows the same firing sequence as ShootGroundMissle, but launches each missile with the
    /// spell itself and the unit-hit and no-hit callbacks.
    /// </summary>
    IEnumerator ShootGameUnitMissle( Func<GameUnit, bool> onTriggered, Action<Vector3> triggerNone)
    {
        int recordIndex = 0;
        Vector3[] poses = new Vector3[shootPoint.Length];
        Quaternion[] rots = new Quaternion[shootPoint.Length];
        for (int i = 0; i < shootPoint.Length; i++)
        {
            if (delayShoot.Length > i && delayShoot[i] > 0.0)
            {
                yield return new WaitForSeconds(delayShoot[i]);
            }

            Transform shootTransform = GetDefaultMissileStartTransform(shootPoint[i]);
            poses[i] = shootTransform.position;
            rots[i] = shootTransform.rotation;

            MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
            if (template == null)
            {
                Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
                continue;
            }

            Action<UnityEngine.Object> handler = (assetObj) =>
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                    return;
                }

                GameObject missile = Instantiate(assetObj, poses[recordIndex], rots[recordIndex]) as GameObject;
                Vector3 euler = missile.transform.localEulerAngles;
                if (xangle.Length > recordIndex)
                {
                    euler.x += xangle[recordIndex];
                }
                if (yangle.Length > recordIndex)
                {
                    euler.y += yangle[recordIndex];
                }
                missile.transform.localEulerAngles = euler;
                recordIndex++;

                TrackMissile script = missile.GetComponent<TrackMissile>();
                if (script == null)
                    script = missile.AddComponent<TrackMissile>();
                script.Launch(caster, this, angleScale.angleAcceleration, angleScale.anglePower, onTriggered, triggerNone);
            };
            AssetLoader.LoadBy(gameObject, template.assetPath, handler, GameAsset.AssetLoadPriority.Middle, null, true);
        }
        yield return null;
    }

    #endregion

    /// <summary>
    /// Looks for the named child anywhere under the caster; if none is found, it logs an error and
    /// falls back to the caster's own transform.
    /// </summary>
    protected Transform GetDefaultMissileStartTransform(string posName)
    {
        Transform shootTransform = null;

        shootTransform = TypeExtention.FindRecursively(caster.transform, posName);


        if (shootTransform == null)
        {
            Debug.LogError("NormalParabolaSpell shootPos Config Error");
            return caster.transform;
        }
        return shootTransform;
    }

    /// <summary>
    /// Hit handling lives in the missile callbacks, so this hook is empty.
    /// </summary>
    protected override void OnHitTarget()
    {
    }



}
