/*
 * Single-target strike on curTarget with both a local and a server-driven hit path.
 * HitTargetInServer sends only curTarget's pid, and HitTargetFromServer applies the damage each
 * returned entry carries and moves the caster next to the hit unit. HitTargetInLocal does the same
 * damage work without a server round trip.
 */
using UnityEngine;
using msg;

public class SingleTargetSpell : NormalSpellBase
{
    public string stateName = "StateName";

    public SpellEffectBase additionalEffect;

    public int hurtEffectId;
    public int soundId;

    public float range = 3;

    /// <summary>
    /// Reports range as the spell's reach.
    /// </summary>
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
    }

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

    public override bool IsTargetInRange(GameUnit target)
    {
        if (target == null)
        {
            return false;
        }

        // A boss or elite counts as in range when the distance between centers is below range
        // minus RANGE_FIX; if that fails, the sphere test still decides.
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
                return true;
        }

        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
    }

    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Makes the sound play once per server batch, not once per hit unit.
        bool isWarning = false;
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            GameUnit other = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (other == null) continue;

            other.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult,vecSkillDamage[i].hp);
            DoEnemyHitInLocalEnd(other);
            // Moves the caster to 1.5 units short of the hit unit along the caster's facing; with
            // several entries it ends up at the last one.
            caster.SetPosition(other.transform.position - caster.transform.forward * 1.5f, false);
            
            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(other, caster);
            }
            if (hitMode == (short)HIT_MODE.FLY)//击飞请求
            {
                // Integer parameters are scaled by 10000, so 25000 becomes 2.5.
                float param11 = ((float)param1) / 10000;
                float param21 = ((float)param2) / 10000;
                float param31 = ((float)param3) / 10000;
                float param41 = ((float)param4) / 10000;
                other.PlayHitFly(caster,param11, param21, param31, param41);
                if (hurtEffectId != 0)
                {
                    other.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
            {
                other.PlayHurt(hurtEffectId);
            }
            if (isWarning == false)
            {
                caster.soundSource.PlaySound(soundId);
                isWarning = true;
            }

        }

    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Nothing is sent without a visible target.
        if (curTarget == null || curTarget.invisible)
        {
            return;
        }

        int enemiesNum = 1;
        int[] enemyIds = new int[1];
        enemyIds[0] = curTarget.pid;

        MsgSkill msg = new MsgSkill();
        msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, enemyIds, enemiesNum, hitMode, param1, param2, param3, param4);
        msg.SendMsg();
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        // Unlike the server path, this path does not move the caster, and it plays the sound on
        // every call.
        if (caster == null || curTarget == null)
        {
            return;
        }
        caster.DamageTarget(curTarget, GetStandardDmgAmount(), false, 0);
        if (additionalEffect != null)
        {
            additionalEffect.DoEffect(curTarget, caster);
        }
        if (hitMode == (short)HIT_MODE.FLY) //击飞请求
        {
            curTarget.PlayHitFly(caster, param1, param2, param3, param4);
            // Here the hurt effect needs a positive id, while the server path accepts any nonzero
            // id.
            if (hurtEffectId > 0)
            {
                curTarget.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
            }
        }
        else
        {
            curTarget.PlayHurt(hurtEffectId);
        }
        caster.soundSource.PlaySound(soundId);
        DoEnemyHitInLocalEnd(curTarget);
    }

    /// <summary>
    /// These hooks are empty; this class does its hit work in the HitTarget methods above.
    /// </summary>
    protected override void OnHitTarget()
    {
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }

    protected override void OnHitForward(float v)
    {
    }

    protected override void OnHitBack(float v)
    {
    }
}
