/*
 * Moves the caster to the level's spell point after a delay, then damages enemies around wherever
 * the caster stands when the hit fires. OnSpellStart plays the state and starts the DelayMove
 * coroutine. OnHitTarget deals damage, applies the optional extra effect and plays hurt effects.
 * The server-side overrides are empty, so only the local path acts.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

/// <summary>
/// 改变主角位置到Spell点
/// </summary>
public class MoveToPositionSpell : NormalSpellBase {

    public string stateName = "StateName";
    public float range = 2.0f;
    public SpellEffectBase additionalEffect;
    public float damageCircleRadius = 3f;
    public float delaytime = 0.5f;
    public float moveTime = 0.4f;
    public int hurtEffectId;
    public int soundId;
    public bool isShowWarning = true;
    private float fDistance;

    public override float spellRantrge
    {
        get
        {
            return range;
        }
    }

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitSpellEffectFormulaFloat(additionalEffect);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        StartCoroutine(DelayMove());
    }

    System.Collections.IEnumerator DelayMove()
    {
        // Without a LevelPoints component or a spell point, the coroutine ends and the caster
        // stays where it is.
        LevelPoints points = LevelScript.Instance.gameObject.GetComponent<LevelPoints>();
        if (points == null || points.spellPoint == null)
            yield break;

        Vector3 pos = points.spellPoint.position;
        // The start point is this spell's transform, captured before the delay begins.
        Vector3 curPos = this.transform.position;

        float time = 0;
        yield return new WaitForSeconds(delaytime);
        while (time < moveTime)
        {
            // Linear interpolation over moveTime: with moveTime 0.4, at time 0.2 the caster is
            // halfway there.
            caster.SetPosition(Vector3.Lerp(curPos, pos, time / moveTime));
            time += Time.deltaTime;
            yield return null;
        }
        // The loop stops before the fraction reaches 1, so this line snaps the caster to the exact
        // end point.
        caster.SetPosition(pos);

    }


    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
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
        // The warning circle is drawn with damageCircleRadius around the target, while the damage
        // search is centred on the caster.
        if (curTarget != null && isShowWarning)
        {
            ShowCircleWarningAtTarget(damageCircleRadius, SpellWarningType.Hostile, curTarget);
        }
    }

    protected override void OnHitTarget()
    {
        if (curTarget == null)
        {
            return;
        }

        bool soundPlayed = false;
        // The damage search uses the caster's position after any movement so far.
        var enemies = caster.FindEnemiesInRadius(caster.transform.position, damageCircleRadius);
        foreach (var target in enemies)
        {
            // Units that are too high are skipped entirely and get no damage, effect or sound.
            if (target.IsTooHigh())
                continue;
            caster.DamageTarget(target, GetStandardDmgAmount(), false);
            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(target, caster);
            }
            // The sound plays once, for the first damaged unit only.
            if (!soundPlayed)
            {
                caster.soundSource.PlaySound(soundId);
                soundPlayed = true;
            }
            target.PlayHurt(hurtEffectId);
        }
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }


    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }
}
