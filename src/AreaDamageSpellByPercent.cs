/*
 * Variant of the area spell whose local damage is a fraction of each target's maximum HP and whose
 * hits can be forced to pure. Init subscribes OnPreDamageTarget to the caster's onPreDamageTarget
 * event, so it sees every damage the caster deals. Only the local hit path is replaced; the server
 * paths are inherited.
 */
using UnityEngine;




public class AreaDamageSpellByPercent : AreaDamageSpell
{

    /// <summary>
    /// Fraction of the target's maxHp; 0.1 against 5000 maxHp deals 500.
    /// </summary>
    public float dmgPercent;
    public bool isPure;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);

        if (caster != null)
        {
            caster.onPreDamageTarget += this.OnPreDamageTarget;
        }
    }

    public float GetDmgAmount(GameUnit unit)
    {
        // Returns 0 whenever the spell has no current target.
        if (null == this.curTarget)
        {
            return 0;
        }
        return (unit.maxHp * this.dmgPercent);
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        bool w_PlaySound = false;
        GameUnit[] units = this.caster.FindEnemiesInRadius(this.dmgRadius);
        foreach (GameUnit u in units)
        {
            // Too-high enemies are skipped for every non-FLY hit regardless of judgeHighType.
            if ((hitMode != (short)HIT_MODE.FLY) && u.IsTooHigh())
            {
                continue;
            }

            caster.DamageTarget(u, this.GetDmgAmount(u), false);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(u, this.caster);
            }

            if (hitMode == (short)HIT_MODE.FLY)
            {
                u.PlayHitFly(this.caster, param1, param2, param3, param4);
                if (this.hurtEffectId > 0)
                {
                    u.specialEffectTarget.CreateMirrorEffect(this.hurtEffectId, "eff_hurt", null);
                }
            }
            else
            {
                u.PlayHurt(this.hurtEffectId);
            }
            if (!w_PlaySound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                w_PlaySound = true;
            }

            this.DoEnemyHitInLocalEnd(u);
        }
    }

    public void OnPreDamageTarget(DamageTargetEventParam dmgTargetEventParam)
    {
        // Rewrites the hit result only while this spell is processing, so other damage by the
        // caster is left alone.
        if (isPure && this.isProcessing)
            dmgTargetEventParam.hitResult = HitResult.Pure;
    }
    
}
