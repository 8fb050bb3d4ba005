/*
 * Single-target spell that plays an animation state and turns the caster toward the current
 * target. At each hit stage it acts only on that target, and only if the target also lies in a
 * sector of radius range and angle degrees in front of the caster. Init prepares the effect
 * formulas before any hit. Local hits run the spell effects and a hurt or launch animation. The
 * networked path reports fly hits in a skill message and later applies the damage the server sends
 * back.
 */
using UnityEngine;

public class ApplyEffectSpell : NormalSpellBase
{
    public SpellEffectBase[] spellEffects;

    public int hurtEffectId = 0;

    public float range = 2;

    /// <summary>
    /// Sector width in degrees handed to FindEnemiesInSector; being private, it is not set per
    /// asset the way range is.
    /// </summary>
    private float angle = 90;

    public string stateName = "Spell0";

    public override void Init( GameUnit caster)
    {
        base.Init(caster);

        InitSpellEffectFormulaFloat(spellEffects);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        //战士面向目标
        if (curTarget != null)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        //选择一个敌人，每次都只攻击一个目标
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }

        //如果没有敌人，就尝试选择周围一个可攻击的敌人
        return caster.FindNearestEnemy();
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        // range is used both for this cast-range test and as the sector radius in the hit
        // handlers.
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
    }

    protected override void OnHitTarget()
    {
        //根据目标位置判定扇形攻击的敌人
        GameUnit[] vecTargets = caster.FindEnemiesInSector( range, angle);

        // Every enemy in the sector is scanned, but only curTarget is acted on; if curTarget is
        // null or stands outside the sector, nothing happens. This handler itself calls no
        // DamageTarget.
        foreach (GameUnit target in vecTargets)
        {
            if (target == curTarget)
            {
                if (spellEffects != null && spellEffects.Length > 0)
                {
                    foreach (SpellEffectBase spellEffect in spellEffects)
                    {
                        spellEffect.DoEffect(target,caster);
                    }
                }
                target.PlayHurt(hurtEffectId);
            }
        }
    }


    protected override void OnHitBackTarget(float v)
    {
        // Uses a literal 90 rather than the angle field; both are 90 as declared.
        GameUnit[] vecTargets = caster.FindEnemiesInSector( range, 90);
        foreach (GameUnit target in vecTargets)
        {
            if (target == curTarget)
            {
                target.HitBack(caster, v);
            }
        }
    }

    protected override void OnHitTargetFly(float time, float distance, float height ,float height2 =0)
    {
        GameUnit[] vecTargets = caster.FindEnemiesInSector( range, angle);
        foreach (GameUnit target in vecTargets)
        {
            if (target == curTarget)
            {
                // Unlike OnHitTarget, this path deals standard damage before running the effects
                // and the launch animation.
                caster.DamageTarget(target, GetStandardDmgAmount());

                if (spellEffects != null && spellEffects.Length > 0)
                {
                    foreach (SpellEffectBase spellEffect in spellEffects)
                    {
                        spellEffect.DoEffect(target,caster);
                    }
                }
                target.PlayHitFly(caster, time, distance, height,height2);
            }
        }
    }

    //发送扇形攻击指定范围
    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Only fly-mode hits are reported; any other hitMode sends nothing.
        if (hitMode == (short)HIT_MODE.FLY)
        {
            GameUnit[] units = caster.FindEnemiesInSector(range, angle);
            if (units.Length > 0)
            {
                // vecHits is sized for every unit found, but only its first nNum slots are filled
                // because too-high and invisible units are skipped. For example, 3 units with one
                // invisible give nNum 2 and one unused trailing slot.
                int nNum = 0;
                int[] vecHits = new int[units.Length];
                for (int i = 0; i < units.Length; i++)
                {
                    if (units[i].IsTooHigh())
                    {
                        continue;
                    }

					//隐身需要排除出去
					if (units[i].invisible)
					{	
						continue;
					}

                    vecHits[nNum] = units[i].pid;
                    nNum++;
                }
                msg.MsgSkill msgSkill = new msg.MsgSkill();
                msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
                msgSkill.SendMsg();
            }
        }
    }

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            //攻击目标
            GameUnit target = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            // Ids the client cannot resolve to a unit are skipped.
            if (target == null)
            {
                continue;
            }
            target.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            if (hitMode == (short)HIT_MODE.FLY)
            {
                // The server sends fly parameters as integers scaled by 10000, so param1 15000
                // becomes 1.5.
                float fFirstHeight = param1 / 10000.0f;
                float fSecondHeight = param2 / 10000.0f;
                float distance = param3 / 10000.0f;
                float height = param4 / 10000.0f;
                target.PlayHitFly(caster, fFirstHeight, fSecondHeight, distance, height);

                // An id of 0 means no extra hurt effect.
                if (hurtEffectId != 0)
                {
                    target.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt", null);
                }


            }
            else
            {
                target.PlayHurt(hurtEffectId);
            }
        }
    }

}
