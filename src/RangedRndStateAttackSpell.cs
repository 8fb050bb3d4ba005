/*
 * Fires one homing missile at curTarget, with an animation and hurt effect picked at random from
 * subSpellConfig on each cast. OnSpellStart picks the index and plays its state, and both hit
 * paths later read the same index to choose the hurt effect, so OnSpellStart must run before a hit
 * is handled. The missile callback reacts only to curTarget and returns true on that hit.
 */
using UnityEngine;
using System;

public class RangedRndStateAttackSpell : RangedSpellBase
{
    /// <summary>
    /// One random variant: the animation state to cross-fade and the hurt effect id played on the
    /// target.
    /// </summary>
    [Serializable]
    public class SubSpellConfig
    {
        public string stateName;
        public int hurEffectId;
    }

    public float range = 8f;

    public SpellEffectBase additionalEffect;

    public SubSpellConfig[] subSpellConfig = new SubSpellConfig[]{
        new SubSpellConfig(){ stateName = "Spell0_0" },
        new SubSpellConfig(){ stateName = "Spell0_1" },
        new SubSpellConfig(){ stateName = "Spell0_2" },
    };

    public string missileName = "missile_01";

    /// <summary>
    /// Index chosen by OnSpellStart and shared by the hit callbacks; it stays -1 until the first
    /// cast.
    /// </summary>
    int index = -1;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitSpellEffectFormulaFloat(additionalEffect);
    }

    protected override void OnSpellStart()
    {
        // The int overload of Random.Range excludes the upper bound, so with three configs the
        // index is 0, 1 or 2.
        index = UnityEngine.Random.Range(0, subSpellConfig.Length);
        CrossFadeState(subSpellConfig[index].stateName);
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
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
    }

    protected override void OnHitTarget()
    {
        // No missile is fired when there is no current target.
        if (curTarget != null)
        {
            Func<GameUnit, bool> func = delegate(GameUnit other)
            {
                // Contacts with any unit other than curTarget are ignored, as are targets that are
                // too high.
                if (other != curTarget)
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
                other.PlayHurt(subSpellConfig[index].hurEffectId);
                OnRangedSpellHitTarget(other);
                // Returns true as soon as the target is hit, regardless of destroyOnTrigger.
                return true;
            };
            ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, func, curTarget);
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        if (curTarget != null)
        {
            Func<GameUnit, bool> func = delegate(GameUnit other)
            {
                if (other != curTarget)
                {
                    return false;
                }
                if (other.IsTooHigh())
                {
                    return false;
                }
                if (other.invisible)
                {
                    return false;
                }
                // The hit is reported to the server before the local effect and hurt animation
                // play, and invisible targets are ignored entirely.
                int[] dataList = new int[1] { other.pid };
                msg.MsgSkill msg = new msg.MsgSkill();
                msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, dataList, 1, hitMode, param1, param2, param3, param4);
                msg.SendMsg();
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(other, caster);
                }
                other.PlayHurt(subSpellConfig[index].hurEffectId);
                OnRangedSpellHitTarget(other);
                return true;
            };
        	ShootMissile(missileName, GetDefaultMissileStartPosition(), GetDefaultMissileStartDirection(curTarget) * missileSpeed, func, curTarget);
        }
    }
}
