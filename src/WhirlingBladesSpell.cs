/*
 * A spinning melee spell that loops loopStateName, deals one area hit per completed animation loop
 * up to maxLoopCount, then switches to finishStateName. OnSpellStart resets lastLoop and inLoop
 * and requests a whirl effect asynchronously. OnSpellUpdate counts loops and ends the spin, while
 * OnInterrupt and the finish branch destroy the effect. Root motion is toggled by distance to
 * curTarget during the loop and restored on finish.
 */
using UnityEngine;


using msg;

public class WhirlingBladesSpell : NormalSpellBase 
{
    
    public int whirlingEffectId;
    public int finishEffectId;
    public int hurtEffectId;
    public string loopStateName = "LoopState";
    public string finishStateName = "FinishState";
    
    public float attackRange = 2.5f;
    /// <summary>
    /// Sets the number of loop hits; the finish starts once the loop's normalized time reaches
    /// maxLoopCount plus one.
    /// </summary>
    public int maxLoopCount = 10;

    /// <summary>
    /// lastLoop counts the loops already turned into hits; inLoop gates both the loop logic and the
    /// async effect callback.
    /// </summary>
    int lastLoop = 0;
    bool inLoop = true;
    GameObject whirlingEffect;
    
   
	
	protected override void OnSpellStart () 
	{
        CrossFadeState(loopStateName);

        if (curTarget != null)
            caster.FaceToImmediate( curTarget.transform.position);

        inLoop = true;
        lastLoop = 0;

        if (whirlingEffectId != 0)
        {
            // The effect arrives through a callback. It is discarded if the loop has ended or the
            // caster has died before it loads, and otherwise it replaces any earlier whirl effect.
            caster.specialEffectTarget.CreateEffect(whirlingEffectId, "Avatar", delegate(GameObject eff)
            {
                if (eff == null)
                    return;

                if (!inLoop)
                {
                    GameObject.Destroy(eff);
                    return;
                }

                if (caster.isDead)
                {
                    GameObject.Destroy(eff);
                    return;
                }

                if (whirlingEffect != null)
                {
                    GameObject.Destroy(whirlingEffect);
                    whirlingEffect = null;
                }

                whirlingEffect = eff;
            });
        }
	}

    public override GameUnit SelectTarget(GameUnit tint) {
        // Keeps the suggested unit if it is a living enemy; otherwise picks the nearest enemy
        // within MAX_SEARCH_TARGET_RANGE.
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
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
        // attackRange serves as the reach, the warning circle and the hit radius.
        return TestInOverlapSphere(target, attackRange);
    }

    //显示红圈范围提示
    public override void OnShowWarning()
    {
        ShowCircleWarning(attackRange, SpellWarningType.Hostile);
    }

    protected override void OnSpellUpdate()
    {
        if (inLoop)
        {
            //计算攻击距离，使得攻击能命中
            if (curTarget != null)
            {
                // Keeps turning toward the target during the spin.
                caster.FaceTo(curTarget.transform.position);


                //如果攻击距离过近，禁用根运动
                Vector3 posOffset = caster.transform.position - curTarget.transform.position;
                // Within attackRange, root motion is switched off so the animation stops moving
                // the caster; farther out, it moves the caster again.
                if (posOffset.magnitude <= attackRange)
                {
                    caster.applyRootMotion = false;
                }
                else
                {
                    caster.applyRootMotion = true;
                }
            }

            // The layer 0 state is matched under both the Base Layer and the Fight Layer names,
            // and both branches run the same logic.
            AnimatorStateInfo currentAnimatorState = caster.animator.GetCurrentAnimatorStateInfo(0);
            if (currentAnimatorState.IsName("Base Layer." + loopStateName))
            {
                // The integer part of normalizedTime counts finished loops. For example,
                // normalizedTime 3.4 with lastLoop 1 gives two hits in this frame and leaves
                // lastLoop at 3; hits stop once lastLoop reaches maxLoopCount.
                int curLoop = (int)currentAnimatorState.normalizedTime;
                while (lastLoop < curLoop && lastLoop < maxLoopCount)
                {
                    HitTarget();
                    // hitStateNameHash is cleared after each loop hit and set to the finish
                    // state's hash when the finish starts.
                    hitStateNameHash = 0;
                    lastLoop++;
                }

                // With maxLoopCount 10, the finish starts at normalizedTime 11, one loop after the
                // tenth hit.
                if (curLoop > maxLoopCount)
                {
                    inLoop = false;
                    CrossFadeState(finishStateName);

                    hitStateNameHash = Animator.StringToHash("Base Layer." + finishStateName); 

                    if (whirlingEffect != null)
                    {
                        GameObject.Destroy(whirlingEffect);
                        whirlingEffect = null;
                    }

                    if (finishEffectId != 0)
                    {
                        caster.specialEffectTarget.CreateEffect(finishEffectId, string.Empty, null);
                    }
                }
            }
            if (currentAnimatorState.IsName("Fight Layer." + loopStateName))
            {
                int curLoop = (int)currentAnimatorState.normalizedTime;
                while (lastLoop < curLoop && lastLoop < maxLoopCount)
                {
                    HitTarget();
                    hitStateNameHash = 0;
                    lastLoop++;
                }

                if (curLoop > maxLoopCount)
                {
                    inLoop = false;
                    CrossFadeState(finishStateName);
                    hitStateNameHash = Animator.StringToHash("Fight Layer." + finishStateName);
                    if (whirlingEffect != null)
                    {
                        GameObject.Destroy(whirlingEffect);
                        whirlingEffect = null;
                    }

                    if (finishEffectId != 0)
                    {
                        caster.specialEffectTarget.CreateEffect(finishEffectId, string.Empty, null);
                    }
                }
            }
        }
    }

    protected override void OnSpellFinish() {
        // Restores the root motion that the loop may have switched off.
        caster.applyRootMotion = true;
    }
	
	#region implemented abstract members of SpellBase
	protected override void OnHitTarget ()
	{
        // Each hit damages every enemy within attackRange, not just curTarget.
        foreach (GameUnit target in caster.FindEnemiesInRadius(attackRange))
        {
			caster.DamageTarget( target, GetStandardDmgAmount(), false, 0f );
            target.PlayHurt(hurtEffectId);
        }
    }
    protected override void OnHitBackTarget(float v) {
        // Knock-back applies to every enemy within attackRange.
        foreach (GameUnit target in caster.FindEnemiesInRadius(attackRange))
        {
            target.HitBack(caster, v);
        }
    }
    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }
	
	protected override void OnInterrupt ()
	{
        // Clearing inLoop also makes a whirl effect that loads later destroy itself.
        inLoop = false;
        if (whirlingEffect != null)
        {
            GameObject.Destroy(whirlingEffect);
            whirlingEffect = null;
            caster.applyRootMotion = true;
        }

	}
	
	/// <summary>
	/// Applies server damage to each unit, skipping unknown ids; fly parameters are divided by
	/// 10000, so 15000 becomes 1.5.
	/// </summary>
	public override void HitTargetFromServer (SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for(int i=0;i<vecSkillDamage.Length;++i)
		{
            GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (unit == null)
                continue;

            unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp );

            if (hitMode == (short)HIT_MODE.FLY)
            {
                float hitDir = param1 / 10000f;
                float distance = param2 / 10000f;
                float height = param3 / 10000f;
                float height2 = param4 / 10000f;

                unit.PlayHitFly(caster, hitDir, distance, height, height2);
                if (hurtEffectId != 0)
                {
                    unit.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt", null);
                }
            }
            else
            {
                unit.PlayHurt(hurtEffectId);
            }

		}
	}
	
	protected override void HitTargetInServer (short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {

        // A 360-degree sector is a full circle of radius attackRange around the caster.
        GameUnit[] units = caster.FindEnemiesInSector(attackRange, 360f);
        if (units.Length <= 0)
            return;

        int hitCount = 0;
        // vec holds the pid of every enemy found; hitCount ends equal to units.Length.
        int[] vec = new int[units.Length];
        
        int i = 0;
        for (; i < units.Length; ++i)
        {
            vec[hitCount] = units[i].pid;
            hitCount++;
        }
        //发击中协议给服务器
        MsgSkill msgSkill = new MsgSkill();
        msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vec, hitCount, hitMode, param1, param2, param3, param4);
        msgSkill.SendMsg();
    }


	#endregion
}
