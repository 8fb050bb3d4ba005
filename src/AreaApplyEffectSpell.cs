/*
 * Area spell centred on the caster. On hit, every enemy within applyEffectRadius receives all
 * spellEffects and a hurt animation; on hit-back, every such enemy is pushed back. curTarget
 * drives only facing, the warning and the range test, and that range test uses range rather than
 * the effect radius.
 */
using UnityEngine;

public class AreaApplyEffectSpell : NormalSpellBase
{
    public SpellEffectBase[] spellEffects;

    public int hurtEffectId = 0;

    public string stateName = "StateName";


    //触发技能的时候产生的伤害圈
    public FormulaFloat applyEffectRadius = 10;

    public float range = 3;

    public override void Init( GameUnit caster)
    {
        base.Init(caster);

        InitSpellEffectFormulaFloat(spellEffects);

        InitFormulaFloat(applyEffectRadius);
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
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        // The warning is shown only when a target exists, although the hits themselves do not
        // depend on curTarget.
        if (curTarget != null)
        {
            ShowCircleWarning(applyEffectRadius, SpellWarningType.Hostile);
        }
    }
    protected override void OnHitTarget()
    {
        // Every enemy in the radius is hit, not just curTarget; this handler itself calls no
        // DamageTarget.
        GameUnit[] vecTargets = caster.FindEnemiesInRadius(applyEffectRadius);

        foreach (GameUnit target in vecTargets)
        {
            if (spellEffects != null && spellEffects.Length>0)
            {
                foreach (SpellEffectBase spellEffect in spellEffects)
                {
                    spellEffect.DoEffect(target,caster);                    
                }
            }
            target.PlayHurt(hurtEffectId);
        }
    }


    protected override void OnHitBackTarget(float v)
    {
        GameUnit[] vecTargets = caster.FindEnemiesInRadius(applyEffectRadius);
        foreach (GameUnit target in vecTargets)
        {
            target.HitBack(caster, v);
        }
    }

    /// <summary>
    /// Fly hits do nothing for this spell.
    /// </summary>
    protected override void OnHitTargetFly(float time, float distance, float height,float height2 =0)
    {
    }
}
