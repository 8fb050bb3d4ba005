/*
 * Base for passives whose effects are set up per entry: index si of spellEffects pairs with the
 * same index of effectTargetType, radius, chance, width, length and hitEffect. TriggerEffect walks
 * every entry and rolls that entry's chance on its own. Depending on target type and on whether
 * radius is zero or positive, it applies the entry to the caster, to friends, to one enemy, or to
 * enemies in an area. Subclasses call TriggerEffect from their event handlers and check
 * effectActive, which OnApply sets and OnUnapply clears.
 */
using UnityEngine;
using System.Collections.Generic;

// 类似于 TriggerEffectPassiveSpellBase
// 在某个技能释放后触发，但是可以多个技能触发同一个效果，并且可以左右不同的效果
public abstract class TriggerEffectPassiveMulSpellBase : MultiLevelPassiveSpell
{
    /// <summary>
    /// effectTargetType, radius and chance are read without length checks, so each needs at least
    /// as many entries as spellEffects. width, length and hitEffect may be shorter, where a missing
    /// entry means 0 or no visual.
    /// </summary>
    public PassiveSpellTriggerEffectTarget[] effectTargetType;
    public FormulaFloat[] radius;
    /// <summary>
    /// One-entry defaults give entry 0 a zero-size front rectangle without any inspector setup.
    /// </summary>
    public float[] width = new float[1];
    public float[] length = new float[1];
    public FormulaFloat[] chance;

    public SpellEffectBase[] spellEffects;
    public string[] hitEffect;

    protected bool effectActive; //buff即将被销毁并执行销毁时不做effect
    
    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        // Initializes every chance formula before any roll reads it.
        foreach (var c in chance) InitFormulaFloat(c);
        InitSpellEffectFormulaFloat(spellEffects);
    }

    protected override void OnApply()
    {
        effectActive = true;
    }

    protected override void OnUnapply()
    {
        effectActive = false;  
    }
    
    protected void TriggerEffect(GameUnit target=null)
    {
        for (var si = 0; si < spellEffects.Length; si++)
        {
            // Rolls per entry: with chance 0.3, a roll of 0.5 skips this entry while other entries
            // still get their own roll. Random.Range on floats includes 1, so a chance of 1 never
            // skips.
            if (UnityEngine.Random.Range(0.0f, 1f) > chance[si]) continue;
            // A target type other than Friendly or Enemy, or a negative radius, matches none of
            // the branches, and the entry does nothing.
            if (effectTargetType[si] == PassiveSpellTriggerEffectTarget.Friendly && radius[si] == 0)
            {
                spellEffects[si].DoEffect(caster, caster);
                if (si <= hitEffect.Length - 1)
                    if (!string.IsNullOrEmpty(hitEffect[si])) caster.specialEffectTarget.CreateEffect(hitEffect[si]);
            }
            else if (effectTargetType[si] == PassiveSpellTriggerEffectTarget.Friendly && radius[si] > 0)
            {
                foreach (GameUnit gu in caster.FindAllFriendsInRadius(radius[si]))
                {
                    spellEffects[si].DoEffect(gu, caster);
                    if (si <= hitEffect.Length - 1)
                        if (!string.IsNullOrEmpty(hitEffect[si])) gu.specialEffectTarget.CreateEffect(hitEffect[si]);
                }
            }
            else if (effectTargetType[si] == PassiveSpellTriggerEffectTarget.Enemy && radius[si] == 0)
            {
                if (target != null)
                {
                    spellEffects[si].DoEffect(target, caster);
                    if (si <= hitEffect.Length - 1)
                        if (!string.IsNullOrEmpty(hitEffect[si])) target.specialEffectTarget.CreateEffect(hitEffect[si]);
                }
                else
                {
                    Debug.LogWarning(this + " does not have a trigger enemy");
                }
            }
            else if (effectTargetType[si] == PassiveSpellTriggerEffectTarget.Enemy && radius[si] > 0)
            {
                // The area is centered on the triggering unit, or on the caster when none was
                // passed. Enemies in a rectangle in front of the caster are added too, and
                // Contains keeps a unit found by both searches from taking the effect twice.
                GameUnit unit = target != null ? target : caster;
                List<GameUnit> guList =new List<GameUnit>();
                guList.AddRange(caster.FindEnemiesInRadius(unit.transform.position, radius[si]));
                var width1 = si >= width.Length ? 0f : width[si];
                var length1 = si >= length.Length ? 0f : length[si];
                foreach (GameUnit rectUnit in caster.FindEnemiesInFrontRect(width1, length1))
                    if (!guList.Contains(rectUnit)) guList.Add(rectUnit);

                foreach (GameUnit gu in guList)
                {
                    spellEffects[si].DoEffect(gu, caster);
                    if (si <= hitEffect.Length - 1)
                        if (!string.IsNullOrEmpty(hitEffect[si])) gu.specialEffectTarget.CreateEffect(hitEffect[si]);
                }
            }
        }
    }
}
