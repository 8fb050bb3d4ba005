/*
 * Stomp attack: on hit it gathers enemies within stompRadius of the caster and snaps each one that
 * has an enabled nav agent to just outside the caster, along its current direction. Each moved
 * enemy then plays the hurt effect and receives every configured spell effect. Init must run
 * before casting so that stompRadius and the effect formulas are prepared.
 */
using UnityEngine;

public class StompSpell : NormalSpellBase
{
    public SpellEffectBase[] spellEffects;

    public int hurtEffectId = 0;
    public string stateName = "StateName";

    public float range = 3.0f;
    public FormulaFloat stompRadius = (FormulaFloat)10f;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);

        InitFormulaFloat(stompRadius);
        InitSpellEffectFormulaFloat(spellEffects);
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
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy();
        }
    }

    /// <summary>
    /// range decides when the spell can be cast, while stompRadius decides who is affected.
    /// </summary>
    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        ShowCircleWarning((float)stompRadius, SpellWarningType.Hostile);
    }

    protected override void OnHitTarget()
    {
        var enemies = caster.FindEnemiesInRadius((float)stompRadius);
        foreach (var e in enemies)
        {
            // Units without an enabled nav agent are skipped entirely, including the hurt effect
            // and spell effects, because the move goes through the agent.
            if (e.navAgent == null || !e.navAgent.enabled)
            {
                continue;
            }
            // calc dir
            var dir = e.transform.position - transform.position;
            dir.Normalize();
            // The target distance is the sum of both controller radii; for example, radii of 0.5
            // and 0.4 put an enemy standing 3 units east at 0.9 east of the caster.
            e.navAgent.Warp(transform.position + dir * (caster.characterController.radius + e.characterController.radius));

            e.PlayHurt(hurtEffectId);

            if (spellEffects != null && spellEffects.Length > 0)
            {
                foreach (var effect in spellEffects)
                {
                    effect.DoEffect(e, caster);
                }
            }
        }
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
    {
    }
}
