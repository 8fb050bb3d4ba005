/*
 * Lobs a single arcing missile ahead of the caster and, where it comes down, hits every enemy
 * within damageCircleRadius of the impact point. OnSpellStart plays the cast animation and faces
 * curTarget, and OnShowWarning draws a circle range units in front of the caster where the shot is
 * aimed. Each hit override builds a callback that receives the impact Transform, spawns the
 * optional ground effect there, then applies its own reaction to every enemy found in the circle.
 * HitTargetInServer collects the hit ids into one message per impact. HitTargetFromServer applies
 * damage records.
 */
using System;
using UnityEngine;

public class RangedParabolicSpell : RangedSpellBase
{
    public Vector2 warningSize = new Vector2(1f, 20f);

    public float range = 8f;

    public SpellEffectBase additionalEffect;

    public string stateName = "Spell0";

    public string missileName = "missile_01";

    public float[] shootAngles = new float[1];

    public int hurtEffectId;

    /// <summary>
    /// Converted to the y component of the launch direction by dividing by 90, so 45 gives 0.5 and
    /// 90 gives 1.
    /// </summary>
    public float verticalAngle;

    /// <summary>
    /// Not read by any method in this class.
    /// </summary>
    public int triggerEffectId;

    public int groundEffectId;

    /// <summary>
    /// Radius of the impact circle and of the warning circle, so what the player sees matches what
    /// is searched.
    /// </summary>
    public float damageCircleRadius = 3f;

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
        if (tint != null && GameUnit.IsEnemy(caster, tint) && tint.isDead == false)
        {
            return tint;
        }
        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    /// <summary>
    /// The range here is also the distance handed to ShootParabolicMissile and the offset of the
    /// warning circle.
    /// </summary>
    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        // The warning centre is range units along the caster's forward, for example 8 units ahead
        // with the defaults.
        Vector3 pos = caster.transform.position + caster.transform.forward * range;
        ShowCircleWarningAtPosition(damageCircleRadius, SpellWarningType.Hostile, pos);
    }

    protected override void OnHitBack(float v)
    {
        // Called with the impact Transform: its position is both where the ground effect spawns
        // and the centre of the enemy search, so all units in the circle are hit, not only the one
        // touched.
        Func<Transform, bool> func = delegate (Transform other)
        {
            // A groundEffectId of zero means no ground effect is spawned.
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            foreach (GameUnit unit in units)
            {
                caster.DamageTarget(unit, GetStandardDmgAmount());
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(unit, caster);
                }
                // Every unit in the circle gets the same hurt effect and is pushed back by v from
                // the caster.
                unit.PlayHurt(hurtEffectId);
                unit.PlayBack(caster, v);
                OnRangedSpellHitTarget(unit);
            }
            // The returned flag mirrors destroyOnTrigger whether or not any enemy was in the
            // circle.
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = caster.transform.forward;
        // Only y is replaced, so with forward (0, 0, 1) and verticalAngle 45 the direction is (0,
        // 0.5, 1) before scaling by missileSpeed.
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        // The range also caps the shot, the same distance at which OnShowWarning places its
        // circle.
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }

    //击飞技能
    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
        Func<Transform, bool> func = delegate (Transform other)
        {
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            foreach (GameUnit unit in units)
            {
                caster.DamageTarget(unit, GetStandardDmgAmount());
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(unit, caster);
                }
                unit.PlayHurt(hurtEffectId);
                // Each unit in the circle is thrown with the same time, distance and two heights
                // given to this override.
                unit.PlayHitFly(caster, time, distance, height, height2);
                OnRangedSpellHitTarget(unit);
            }
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = caster.transform.forward;
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }

    //拖拽
    protected override void OnHitBackToDest(float v, float time = 0f, float stiffTime = 0f)
    {
        Func<Transform, bool> func = delegate (Transform other)
        {
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            foreach (GameUnit unit in units)
            {
                // Units in the circle are pulled toward the caster with the given speed, time and
                // stiff time, and this reaction deals no damage and plays no hurt effect.
                unit.BackToDest(caster, v, time, stiffTime);
                OnRangedSpellHitTarget(unit);
            }
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = caster.transform.forward;
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }
    //翻滚
    protected override void OnHitForward(float v)
    {
        Func<Transform, bool> func = delegate (Transform other)
        {
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            foreach (GameUnit unit in units)
            {
                caster.DamageTarget(unit, GetStandardDmgAmount());
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(unit, caster);
                }
                unit.PlayHurt(hurtEffectId);
                unit.PlayForward(caster, v);
                OnRangedSpellHitTarget(unit);
            }
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = caster.transform.forward;
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }

    //普通
    protected override void OnHitTarget()
    {
        Func<Transform, bool> func = delegate (Transform other)
        {
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            foreach (GameUnit unit in units)
            {
                caster.DamageTarget(unit, GetStandardDmgAmount());
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(unit, caster);
                }
                unit.PlayHurt(hurtEffectId);
                OnRangedSpellHitTarget(unit);
            }
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };


        Vector3 forward = caster.transform.forward;
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }

    /// <summary>
    /// Same handling as the other ranged spells: unknown unit ids are skipped, damage comes from
    /// the record, and the four ints are ten-thousandths.
    /// </summary>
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
            if (hitMode == (short)HIT_MODE.FLY)
            {
                float backDist = param1 / 10000.0f;
                float distance = param2 / 10000.0f;
                float height = param3 / 10000.0f;
                float height2 = param4 / 10000.0f;
                unit.PlayHitFly(caster, backDist, distance, height, height2);
                // In FLY mode the hurt effect is created directly, and only for a nonzero id.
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
        Func<Transform, bool> func = delegate (Transform other)
        {
            if (groundEffectId != 0)
            {
                EffectCreator.CreateEffectAt(groundEffectId, other.position, Vector3.zero, null);
            }
            GameUnit[] units = caster.FindEnemiesInRadius(other.position, damageCircleRadius);
            // No message is sent when the circle holds no enemies; a nonempty circle sends one
            // message even if every unit is then skipped.
            if (units.Length > 0)
            {
                int nNum = 0;
                // Sized for the worst case, but only the first nNum slots are filled, and nNum is
                // passed as the count so the unused tail is ignored.
                int[] vecHits = new int[units.Length];
                for (int i = 0; i < units.Length; i++)
                {
                    // Units that are too high or invisible are left out both of the local reaction
                    // and of the id list.
                    if (units[i].IsTooHigh())
                    {
                        continue;
                    }
                    if (units[i].invisible)
                    {
                        continue;
                    }
                    units[i].PlayHurt(hurtEffectId);
                    OnRangedSpellHitTarget(units[i]);
                    if (hitMode == (short)HIT_MODE.FLY)
                    {
                        // Reaction params are ten-thousandths, as in HitTargetFromServer, while
                        // the raw ints are sent on unchanged in the message.
                        units[i].PlayHitFly(caster, param1 / 10000.0f, param2 / 10000.0f, param3 / 10000.0f, param4 / 10000.0f);
                    }
                    else if (hitMode == (short)HIT_MODE.BACK)
                    {
                        units[i].PlayBack(caster, param1 / 10000.0f);
                    }
                    vecHits[nNum] = units[i].pid;
                    nNum++;
                }
                // A single message lists all hit units for this impact, unlike the
                // straight-missile spell that sends one per unit.
                msg.MsgSkill msg = new msg.MsgSkill();
                msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
                msg.SendMsg();
            }
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = caster.transform.forward;
        forward.y = verticalAngle / 90;
        Vector3 position = GetDefaultMissileStartPosition();
        ShootParabolicMissile(missileName, position, forward * missileSpeed, func, range);
    }
}
