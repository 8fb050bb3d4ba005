/*
 * Casts a skill that, on start, fires a missile along a ballistic arc from the caster's left or
 * right shoot point toward the current target or the nearest enemy. The launch angle is worked out
 * from horizontal distance, missileSpeed and gravity. The loaded missile prefab gets a
 * ParabolaMissile carrying the hit callback, and each valid enemy it triggers on takes standard
 * damage, the optional extra effect and a hurt or knock-up reaction.
 */
using UnityEngine;
using msg;

/// <summary>
/// 自动调整角度抛物线技能
/// </summary>
public class AutoAdjustAngleParabolaSpell : NormalCaptainSpell
{
    public SpellEffectBase additionalEffect;//额外附加的状态
    public int hurtEffectId;//受伤特效
    public string shootPointLeft;         //射出的起始点            
    public string shootPointRight;       //射出的起始点            
    public string targetPoint = "target_point";         //约定的目标命中点            
    public string missileName = "missile_01";
    public int shootEffectId;
    public int exploreSeaEffectId;
    public int explosionShipEffectId;
    public float MaxDist = 100f;
    public float missileSpeed = 10f;
    public float gravity = 9.8f;  

    public override float spellRantrge
    {
        get
        {
            return range;
        }
    }

    protected override void OnSpellStart()
    {
        OnSpellHit();
    }

    public override void OnShowWarning()
    {

    }

    /// <summary>
    /// The given unit is kept only if it is a living enemy. Otherwise the nearest enemy within
    /// MAX_SEARCH_TARGET_RANGE is searched for.
    /// </summary>
    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && tint.isDead == false)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
        }
    }

    /// <summary>
    /// Bosses and elites pass when their centre lies closer than range minus RANGE_FIX. If that
    /// fails, they still get the overlap-sphere test that every other target goes through.
    /// </summary>
    public override bool IsTargetInRange(GameUnit target)
    {
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
                return true;
        }

        return TestInOverlapSphere(target, range);
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float heigh2 = 0)
    {
    }

    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
    }

    /// <summary>
    /// 技能击中后的逻辑
    /// </summary>
    /// <param name="hitMode"></param>
    ///<param name="param1">受击方位置</param>
    ///<param name="param2">受击方位置</param>
    ///<param name="param3">受击方位置</param>
    ///<param name="param4">受击方朝向</param>
    protected void OnSpellHit(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {

        // The callback returns false, dealing no damage, for the caster and for anything
        // IsValidEnemy rejects, and true after a hit. OnSpellStart passes only defaults, so
        // hitMode and the params are those defaults here.
        System.Func<GameUnit, bool> OnTriggered = (GameUnit other) =>
        {
            if (other == caster) return false;

            if (!GameUnit.IsValidEnemy(caster, other)) return false;
            caster.DamageTarget(other, GetStandardDmgAmount(), false, 0);

            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(other, caster);
            }

            // In fly mode the four params go to PlayHitFly and the hurt effect is mirrored.
            // Otherwise PlayHurt receives the effect id.
            if (hitMode == (short)HIT_MODE.FLY) //击飞请求
            { 
                other.PlayHitFly(caster, param1, param2, param3, param4);
                if (hurtEffectId > 0)
                {
                    other.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
            {
                other.PlayHurt(hurtEffectId);
            }

            DoEnemyHitInLocalEnd(other);
            return true;
        };

        ShootMissile(OnTriggered);
    }

    protected void ShootMissile(System.Func<GameUnit, bool> onTriggered)
    {
        // With no current target, the nearest enemy within 999 units is used. If there is none,
        // nothing is fired.
        GameUnit target = curTarget;
        if (target == null)
            target = caster.FindNearestEnemy(999);
        if (target == null)
            return;
        // Vector3.Angle is unsigned, from 0 to 180, so over 90 means the target lies on the
        // caster's left. A target straight to the left gives 180.
        float angle = Vector3.Angle(caster.transform.right, (target.transform.position - caster.transform.position));//计算角度，左右

        bool isLeft = false;
        if (angle > 90)
            isLeft = true;
        else
            isLeft = false;

        Transform ts = GetDefaultMissileStartTransform(isLeft);
        // The missile aims at the target's named child when one exists, else at its root.
        Transform targettransform = target.transform.FindRecursively(targetPoint) ?? target.transform;

        #region 抛体运动轨迹
        Vector3 offset_xz = targettransform.position - ts.position;
        offset_xz.y = 0;
        float distance_xz = offset_xz.magnitude;//水平距离
        // This follows the range equation R = v²·sin(2θ)/g, so deltaValue is sin(2θ). Distance 5,
        // gravity 9.8 and speed 10 give 0.49; asin is about 29.3°, halved to about 14.7°. Out of
        // reach (above 1) keeps 45°, and so does a speed of 0.
        float deltaValue = (distance_xz * gravity) / (missileSpeed * missileSpeed);

        float angleRatio = 45f;//一定会有角度和速度值，初始化
        if (deltaValue >= -1 && deltaValue <= 1)
            angleRatio = Mathf.Asin(deltaValue) / Mathf.Deg2Rad * 0.5f;
        Vector3 dir = isLeft ? caster.transform.right : -caster.transform.right;
        dir = target.transform.position - caster.transform.position;
        // The caster-to-target vector keeps its horizontal part, and its height becomes horizontal
        // distance times tan(angle), so shootDir rises at the launch angle. At 45° the rise equals
        // the horizontal distance.
        float disxz = Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z);
        float disy = disxz * Mathf.Tan(angleRatio * Mathf.Deg2Rad);

        Vector3 shootDir = new Vector3(dir.x, disy, dir.z);
        #endregion

        // A missileName with no template row logs a warning and fires nothing.
        MissileAvatarTemplate missileTemplate = TemplateDict<string,MissileAvatarTemplate>.GetTemplate(missileName);
        if (missileTemplate == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return ;
        }
        // Loading may finish later. ts is read when the asset arrives, so the missile starts from
        // where the shoot point is then, but it flies along the shootDir computed now.
        AssetLoader.LoadBy(gameObject, missileTemplate.assetPath, delegate(Object assetObj)
        {
            if (assetObj == null)
            {
                Debug.LogWarning(missileName + " loading failed. Asset path:"+missileTemplate.assetPath);
                return;
            }
            GameObject missile = (GameObject)GameObject.Instantiate(assetObj, ts.position, Quaternion.LookRotation(shootDir.normalized));
            if (shootEffectId != 0 && caster != null && caster.specialEffectTarget != null)
            {
                caster.specialEffectTarget.CreateEffect(shootEffectId, ts.position, ts.eulerAngles);
            }

            // A ParabolaMissile already on the prefab is reused, and one is added otherwise. It
            // launches at missileSpeed along shootDir with the hit callback.
            var _missile = missile.GetComponent<ParabolaMissile>();
            if (_missile == null)
                _missile = missile.AddComponent<ParabolaMissile>();
            _missile.Launch(shootDir.normalized * missileSpeed, gravity, MaxDist, exploreSeaEffectId, explosionShipEffectId, caster, onTriggered);
        });
    }

    /// <summary>
    /// A missing shoot point logs an error and falls back to the caster's root.
    /// </summary>
    protected Transform GetDefaultMissileStartTransform(bool isLeft)
    {
        string transformName = isLeft ? shootPointLeft : shootPointRight;

        Transform result = null;
        result = caster.transform.FindRecursively(transformName);
        if (result == null)
        {
            Debug.LogError("NormalParabolaSpell shootPos Config Error");
            return caster.transform;
        }
        else
        {
            return result;
        }
    }

    protected override void OnHitTarget()
    {
    }

    public virtual void CastImmdiate()
    {
    }

    public virtual void CastToTarget(GameUnit target)
    {
    }

    public virtual void CastAtPosition(Vector3 position)
    {
    }
}
