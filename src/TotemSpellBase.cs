/*
 * Abstract base for totem spells. It prepares lifetime, allows casting without a target, treats
 * every target as in range and never selects one, so subclasses only need to place their totem in
 * OnHitTarget.
 */
using UnityEngine;

public abstract class TotemSpellBase : NormalSpellBase
{
    public int totemEffectId = 0;

    public TotemTargetType targetType = TotemTargetType.Enemy;

    public string stateName = "StateName";

    public float radius = 3f;
    public FormulaFloat lifetime = (FormulaFloat)10;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        
        InitFormulaFloat(lifetime);
        canCastWithoutTarget = true;
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return true;
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Returning null pairs with the canCastWithoutTarget flag set in Init.
        return null;
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }
}
