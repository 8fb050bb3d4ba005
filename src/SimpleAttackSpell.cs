/*
 * Melee attack that hits only the current target, with a different sector width for each hit type.
 * Locally, the OnHit hooks damage and animate curTarget if it lies in the sector. In server mode,
 * HitTargetInServer sends curTarget's pid in a hit message and HitTargetFromServer applies the
 * damage the server returns. Range checks use a front rectangle in X-only mode and a sphere
 * otherwise.
 */
using UnityEngine;
using msg;
public class SimpleAttackSpell : NormalSpellBase
{
    public SpellEffectBase additionalEffect;
    /// <summary>
    /// Ground effect created on the hit unit; 0 means none.
    /// </summary>
    public int groundEffectId;

    public int hurtEffectId;

    /// <summary>
    /// Reach used by both range tests and by every sector search; width is only used by the
    /// rectangle test.
    /// </summary>
    public float range = 2;
    public float width = 1;
  
    [HideInInspector]
    public float angle = 90;//扇形角度

    public string stateName = "Spell0";

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitSpellEffectFormulaFloat(additionalEffect);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        
        // Facing is skipped when there is no target; whether the target is dead is not checked
        // here.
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
        else
        {
            return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
        }
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        if (GameMode.IsXOnly())
        {
            return TestInFrontRect(target, range, width);
        }  

        return TestInOverlapSphere(target, range);

    }

    public override void OnShowWarning()
    {
        
    }

    //触发的逻辑
    protected override void OnHitTarget()
    {
        // Although a 180-degree sector is searched, only curTarget is damaged; other enemies found
        // are ignored, and nothing happens if curTarget is outside the sector.
        foreach (GameUnit other in caster.FindEnemiesInSector(range, 180))//扇形度数180一定是对的
        {
            if (other == curTarget)
            {
                caster.DamageTarget(other, GetStandardDmgAmount(), false, 0);
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(other, caster);                  
                }
                other.PlayHurt(hurtEffectId);
                if (groundEffectId != 0)
                {
                    other.specialEffectTarget.CreateEffect(groundEffectId, string.Empty);
                }

            }
        }
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
        // Same as OnHitTarget, but the sector uses angle (90 by default) and the target is knocked
        // flying instead of playing the hurt effect.
        foreach (GameUnit other in caster.FindEnemiesInSector(range, angle))//保镖基本技能不是扇形120，应该是角度180的
        {
            if (other == curTarget)
            {
                caster.DamageTarget(other, GetStandardDmgAmount(), false, 0);
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(other, caster);                    
                }
                other.PlayHitFly(caster, time, distance, height, height2);
                if (groundEffectId != 0)
                {
                    other.specialEffectTarget.CreateEffect(groundEffectId, string.Empty);
                }
            }
        }
    }

    protected override void OnHitBackTarget(float v)//普通攻击hitBackTarget不走
    {
        // Only pushes curTarget back, dealing no damage, if it lies within a 90-degree sector.
        foreach (GameUnit other in caster.FindEnemiesInSector(range, 90))
        {
            if (other == curTarget)
            {
                other.HitBack(caster, v);
            }
        }
    }

    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        //伤害计算
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            GameUnit other = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (other == null) continue;
            other.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult,vecSkillDamage[i].hp);
       
            // Fly parameters arrive as integers scaled by 10000, so 15000 becomes 1.5.
            if (hitMode == (short)HIT_MODE.FLY)//击飞请求
            {
                float param11 = ((float)param1) / 10000;
                float param21 = ((float)param2) / 10000;
                float param31 = ((float)param3) / 10000;
                float param41 = ((float)param4) / 10000;
                other.PlayHitFly(caster,param11, param21, param31, param41);
                if (hurtEffectId != 0)
                {
                    other.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
            {
                other.PlayHurt(hurtEffectId);
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        float angleX = 0;

        // The sector angle matches the local hook for each mode: 180 for normal, angle for fly, 90
        // for back; any other mode leaves it at 0.
        if (hitMode == (short)HIT_MODE.NORMAL)
        {
            angleX = 180; //不区分UI的AI的攻击范围为180度，默认技能和AI的攻击范围都为180度。
        }
        else if (hitMode == (short)HIT_MODE.FLY)//击飞
        {
            angleX = angle;
        }
        else if (hitMode == (short)HIT_MODE.BACK)//击退
        {
            angleX = 90;
        }
        
        GameUnit[] targets = caster.FindEnemiesInSector(range, angleX);
        // No message is sent when the sector holds no enemies.
        if (targets.Length <= 0)
        {
            return;
        }

        int enemiesNum = 0;
        int[] enemyIds = new int[targets.Length];
        // enemyIds is sized for every unit found, but only curTarget can be written into it, so
        // enemiesNum (0 or 1) says how many entries count; an invisible target is never sent.
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].invisible)
            {
                continue;
            }
             if (targets[i] == curTarget)
            {
                enemyIds[enemiesNum] = targets[i].pid;//装填受击方pid
                enemiesNum++;
            }
        }
        MsgSkill msg = new MsgSkill();
        // The message still goes out with enemiesNum 0 when curTarget is invisible or outside a
        // non-empty sector.
        msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, enemyIds, enemiesNum, hitMode, param1, param2, param3,param4);
        msg.SendMsg();
    }
}
