/*
 * Applies repeated damage to the current target when it stands in a 90-degree sector in front of
 * the caster. The damage comes from a GenericPeriodicBuff whose duration and tick interval are
 * formula values. Local hooks attach the buff and deal damage on each tick. In server mode the
 * buff only plays reactions, while a delayed coroutine gathers every unit in the sector and sends
 * one hit message; the server's damage comes back through HitTargetFromServer.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;
using System;

public class MultiHitsSpell : NormalSpellBase {
    public string stateName = "StateName";
    public float range = 3.0f;
    /// <summary>
    /// Duration and tick interval of the buff; both are initialised as formulas in Init before use.
    /// </summary>
    public FormulaFloat time = 1.0f;
    public FormulaFloat dmgInterval = 0.2f;
    public int hurtEffectId;
    /// <summary>
    /// Seconds the server hit message waits after HitTargetInServer runs.
    /// </summary>
    public float delayhit;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(time);
        InitFormulaFloat(dmgInterval);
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

    protected override void OnHitTarget()
    {
        // Only curTarget is affected, and only when it is inside this sector; other units in the
        // sector are ignored.
        var enemies = caster.FindEnemiesInSector(range, 90f);
        foreach (var target in enemies)
        {
            if (target == curTarget)
            {
                var periodicBuff = target.AddBuff<GenericPeriodicBuff>(caster);
                Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
                {
                    caster.DamageTarget(effected, GetStandardDmgAmount(), false);
                    effected.PlayHurt(hurtEffectId);
                };

                // The callback receives each tick's unit and deals standard damage to it; the last
                // two arguments are passed as null.
                periodicBuff.Init(time, dmgInterval, callback, null, null);
            }
        }
    }

    protected override void OnHitBackTarget(float v)
    {
        var enemies = caster.FindEnemiesInSector(range, 90f);
        foreach (var target in enemies)
        {
            if (target == curTarget)
            {

                target.HitBack(caster, v);
            }
        }
    }

    /// <summary>
    /// The time parameter hides the field, so the buff duration below is read as this.time.
    /// </summary>
    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
        var enemies = caster.FindEnemiesInSector(range, 90f);
        foreach (var target in enemies)
        {
            if (target == curTarget)
            {
                var periodicBuff = target.AddBuff<GenericPeriodicBuff>(caster);
                Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
                {
                    caster.DamageTarget(effected, GetStandardDmgAmount(), false);
                    effected.PlayHitFly(caster, time, distance, height, height2);
                };

                periodicBuff.Init(this.time, dmgInterval, callback, null, null);
            }
        }
    }

    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            GameUnit gameunit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (gameunit == null)
            {
                continue;
            }

            gameunit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);

            // Uses the same 10000 scaling, so a param1 of 3000 means 0.3; the hurt effect here
            // uses CreateEffect.
            if (hitMode == (short)HIT_MODE.FLY)
            {
                float nTime = (float)param1 / 10000f;
                float nDistance = (float)param2 / 10000f;
                float nHeight = (float)param3 / 10000f;
                float nHeight2 = (float)param4 / 10000f;
                gameunit.PlayHitFly(caster, nTime, nDistance, nHeight, nHeight2);
                if ( hurtEffectId != 0 )
                 {
                    gameunit.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
                 }
            }
            else
            {
                gameunit.PlayHurt(hurtEffectId);
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        var enemies = caster.FindEnemiesInSector(range, 90f);
        foreach (var target in enemies)
        {
            if (target == curTarget)
            {
                var periodicBuff = target.AddBuff<GenericPeriodicBuff>(caster);
                // In server mode each tick plays only visual reactions and deals no local damage.
                Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
                {
                    effected.PlayHurt(hurtEffectId);

                    if (hitMode == (short)HIT_MODE.FLY)
                    {
                        effected.PlayHitFly(caster, param1 / 10000f, param2 / 10000f, param3 / 10000f, param4 / 10000f);
                    }
                    else if (hitMode == (short)HIT_MODE.BACK)
                    {
                        effected.HitBack(caster, param1 / 10000f);
                    }
                };

                periodicBuff.Init(time, dmgInterval, callback, null, null);
            }
        }

        // The coroutine is started whether or not curTarget was found in the sector.
        StartCoroutine(delayHitTargetInServer(hitMode, param1, param2, param3, param4));
    }

    /// <summary>
    /// The int parameters are the raw scaled hit params, forwarded unchanged in the message.
    /// </summary>
    protected System.Collections.IEnumerator delayHitTargetInServer(short hitMode, int time, int distance, int height, int height2 = 0){
        yield return new WaitForSeconds(delayhit);
        GameUnit[] vecUnits = caster.FindEnemiesInSector(range, 90f);
        // When the sector is empty, nothing is sent.
        if (vecUnits.Length > 0)
        {
            int nNum = 0;
            // Sized for every unit found; skipped too-high or invisible units leave unused slots
            // at the end, and nNum, which may be zero, tells how many slots are filled.
            int[] vecHits = new int[vecUnits.Length];
            for (int i = 0; i < vecUnits.Length; i++)
            {
                if (vecUnits[i].IsTooHigh())
                    continue;
                if (vecUnits[i].invisible)
                    continue;
                vecHits[nNum] = vecUnits[i].pid;
                nNum++;
            }

            MsgSkill msgSkill = new MsgSkill();
            msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, time, distance, height, height2);
            msgSkill.SendMsg();
        }
    }
}
