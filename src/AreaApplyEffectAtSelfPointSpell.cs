/*
 * Spell that, on hit, drops a trap totem at the caster's own position and triggers it at once. It
 * hands the trap this spell's effects, radius, delay, visual id and sound id, so the trap, not
 * this class, applies the effects. The current target is used only for facing and the range test.
 * The warning circle has the cast range as its radius, and the hit-back and fly stages do nothing.
 */
using UnityEngine;

public class AreaApplyEffectAtSelfPointSpell : NormalSpellBase
{
    public SpellEffectBase[] spellEffects;

    //预制体 攻击时的魔法阵特效id  陷阱出来时的特效id
    public int triggerEffectId;

    public int groundEffectId;

    public int triggerSoundId;

    public float range = 2;

    public string stateName = "StateName";


    //触发技能的时候产生的伤害圈
    public float damageCircleRadius = 3f;

    public float triggerDelay = 1f;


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
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        ShowCircleWarning(range, SpellWarningType.Hostile);
    }

    protected override void OnHitTarget()
    {
        // A null target aborts the hit, even though the trap is placed at the caster rather than
        // at the target.
        if (curTarget == null)
        {
            return;
        }

        //创建技能陷阱
        SimpleTriggerTotem trap = TotemUtility.CreateTotem<SimpleTriggerTotem>(groundEffectId, transform.position);

        trap.source = caster;
        trap.lifetime = float.MaxValue;
        trap.radius = damageCircleRadius;

        // The delay is only stored on the trap; this class does not wait itself.
        trap.triggerDeley = triggerDelay;

        //技能只对怪物起作用
        trap.totemTarget = TotemTargetType.Enemy;

        trap.spellEffects = spellEffects;


        trap.triggerEffectId = triggerEffectId;
        trap.triggerSoundId = triggerSoundId;

        // Fired immediately instead of waiting for a unit to enter the trap.
        trap.ManualTrigger();
    }


    protected override void OnHitBackTarget(float v)
    { }

    protected override void OnHitTargetFly(float time, float distance, float height,float height2)
    { }
}
