/*
 * Teleports the caster when the spell hits: toward an enemy target when blinkToTarget is set,
 * otherwise a fixed distance forward or backward along its facing. OnSpellStart plays the cast
 * state and turns the caster toward a real target. OnHitTarget then computes the destination,
 * snaps it to the navigation mesh and warps the agent there.
 */
using UnityEngine;

public class BlinkSpell : NormalSpellBase
{
    [HideInInspector]
    public bool blinkToTarget;

    public string stateName = "StateName";

    public FormulaFloat maxBlinkDistance = 5f;

    public bool forward = true;

    public FormulaFloat range = 8;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(maxBlinkDistance);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null && curTarget != caster)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Falls back to the caster itself unless the candidate exists, is an enemy of the caster
        // and is alive; a caster target sends OnHitTarget down the forward or backward branch.
        return (!(tint != null) || !GameUnit.IsEnemy(caster, tint) || tint.isDead) ? caster : tint;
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
        Vector3 blinkPos;
        if (curTarget != null && curTarget != caster && blinkToTarget)
        {
            Vector3 toTarget = curTarget.transform.position - caster.transform.position;
            // Within 1.5 units the caster stays put; otherwise it lands 1.5 units short of the
            // target, capped at maxBlinkDistance. For example, a target 10 units away with a cap
            // of 5 gives 8.5, which is clamped to 5 along the same line.
            if (toTarget.magnitude < 1.5f)
            {
                blinkPos = caster.transform.position;
            }
            else
            {
                toTarget = curTarget.transform.position - caster.transform.position;
                toTarget.Normalize();
                blinkPos = curTarget.transform.position - toTarget * 1.5f;
                if ((blinkPos - caster.transform.position).magnitude > maxBlinkDistance)
                {
                    blinkPos = caster.transform.position + toTarget * maxBlinkDistance;
                }
            }
        }
        else if (forward)
        {
            blinkPos = caster.transform.position + caster.transform.forward * maxBlinkDistance;
        }
        else
        {
            blinkPos = caster.transform.position - caster.transform.forward * maxBlinkDistance;
        }

        NavMeshHit navMeshHit;
        // Searches within 10 units of the point in all areas (mask -1); if no mesh point is found,
        // the blink is dropped and the caster does not move.
        if (NavMesh.SamplePosition(blinkPos, out navMeshHit, 10f, -1))
        {
            blinkPos = navMeshHit.position;
        }
        else
        {
            return;
        }

        caster.navAgent.Warp(blinkPos);
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }
}
