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
        Vector3 vector;
        if (curTarget != null && curTarget != caster && blinkToTarget)
        {
            Vector3 vector2 = curTarget.transform.position - caster.transform.position;
            if (vector2.magnitude < 1.5f)
            {
                vector = caster.transform.position;
            }
            else
            {
                vector2 = curTarget.transform.position - caster.transform.position;
                vector2.Normalize();
                vector = curTarget.transform.position - vector2 * 1.5f;
                if ((vector - caster.transform.position).magnitude > maxBlinkDistance)
                {
                    vector = caster.transform.position + vector2 * maxBlinkDistance;
                }
            }
        }
        else if (forward)
        {
            vector = caster.transform.position + caster.transform.forward * maxBlinkDistance;
        }
        else
        {
            vector = caster.transform.position - caster.transform.forward * maxBlinkDistance;
        }

        NavMeshHit navMeshHit;
        if (NavMesh.SamplePosition(vector, out navMeshHit, 10f, -1))
        {
            vector = navMeshHit.position;
        }
        else
        {
            return;
        }

        caster.navAgent.Warp(vector);
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }
}
