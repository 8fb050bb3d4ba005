/*
 * Launches a missile at the cast target. On each hit it damages that unit and spawns a new missile
 * toward an unhit enemy nearby, until the bounce budget runs out. OnSpellStart resets the hit set,
 * stores the target as a safe reference and refills chainRemain, and OnHitTarget fires the first
 * missile. Each missile's trigger callback builds the callback for the next missile, and all of
 * them share effectedTarget and chainRemain.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;
using System;

/// <summary>
/// 弹跳类技能：飞弹弹射到第一个目标时，通过相同的特效，弹向附近的其他目标
/// </summary>
public class MissileChainSpell : RangedSpellBase {
    public string stateName = "Spell0";

    public string missileName = "missile_01";
    public float subMissileSpeed = 8f;
    public int chainCount = 3;
    public float chainRadius = 6f;
    public float range = 8f;
    public int hurtEffectId;

    /// <summary>
    /// Hash codes of units already hit during this cast; cleared on spell start so bounces skip
    /// them within one cast.
    /// </summary>
    private HashSet<int> effectedTarget = new HashSet<int>();
    private Func<GameUnit> missileTargetRefGetter;
    /// <summary>
    /// Holds the target through MakeSafeRef instead of a direct reference; assigning null clears
    /// the getter, after which reads return null.
    /// </summary>
    protected GameUnit missileTarget
    {
        get { return missileTargetRefGetter == null ? null : missileTargetRefGetter(); }
        set { missileTargetRefGetter = (value == null) ? null : value.MakeSafeRef(); }
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }

        effectedTarget.Clear();
        missileTarget = curTarget;
        // With chainCount 3, the first hit plus three bounces gives at most four hits per cast.
        chainRemain = chainCount;
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster,tint) && !tint.isDead)
        {
            return (tint);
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

    private int chainRemain;
    /// <summary>
    /// Builds the trigger for a missile aimed at mTarget; the callback returns false for any other
    /// unit it touches, without damaging it.
    /// </summary>
    private Func<GameUnit, bool> MakeOnTriggerCallback(GameUnit mTarget)
    {
        var targetGetter = mTarget.MakeSafeRef();

        Func<GameUnit, bool> callback = other =>
        {
            if (caster == null)
            {
                // If the caster is gone, the callback returns true without dealing damage or
                // bouncing.
                return true;
            }

            var target = targetGetter();
            if (other != target)
            {
                return false;
            }

            caster.DamageTarget(other, GetStandardDmgAmount(), false);
            other.PlayHurt(hurtEffectId);

            OnRangedSpellHitTarget(other);

            effectedTarget.Add(other.GetHashCode());

            if (chainRemain > 0)
            {
                chainRemain--;

                GameUnit nearestEnemy = null;

                // Picks the first unhit unit, in the order FindEnemiesInRadius returns them,
                // within chainRadius of the unit just hit.
                var enemies = caster.FindEnemiesInRadius(other.transform.position, chainRadius);
                foreach (var enemy in enemies)
                {
                    if (effectedTarget.Contains(enemy.GetHashCode()))
                    {
                        continue;
                    }
                    nearestEnemy = enemy;
                    break;
                }

                if (nearestEnemy != null)
                {
					string hurt_dummy_name = "eff_hurt";
					// The bounce missile starts from the hit unit's eff_hurt bone, or from its
					// root when that bone is missing.
					Transform hurt_dummy = other.transform.FindRecursively(hurt_dummy_name);
					if (hurt_dummy == null)
					{
						hurt_dummy = other.transform;
					}
					
                    var dir = nearestEnemy.transform.position - other.transform.position;
                    // Zeroing the vertical component keeps the bounce level; the missile moves at
                    // subMissileSpeed along that flattened direction.
                    dir.y = 0;

                    ShootMissile(missileName, hurt_dummy.position, dir.normalized * subMissileSpeed, MakeOnTriggerCallback(nearestEnemy), nearestEnemy);
                }
            }

            return true;
        };

        return callback;
    }

    protected override void OnHitTarget()
    {
        // Nothing is fired if the stored target was never set or its safe reference now yields
        // null.
        if (missileTarget != null)
        {
            ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, MakeOnTriggerCallback(missileTarget), missileTarget);
        }
    }
}
