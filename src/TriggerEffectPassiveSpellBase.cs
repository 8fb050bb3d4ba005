/*
 * Base for passives that apply one list of spell effects to targets chosen by effectTargetType and
 * radius. The targets are the caster itself, friends within radius, a single triggering enemy, or
 * enemies around a point plus those in a rectangle in front of the caster. Subclasses hook caster
 * events, check effectActive and call TriggerEffect. TriggerEffect rolls chance once and, on
 * success, runs every non-null effect on each chosen unit and then plays hitEffect on it.
 * FriendlyCheckEnemy is handled exactly like Enemy.
 */
using UnityEngine;
using System.Collections.Generic;

/// 该技能触发时会产生效果
/// 该技能的效果有三种类型，目标为自己，目标为其周围的队友，目标为一个敌人
public abstract class TriggerEffectPassiveSpellBase : MultiLevelPassiveSpell
{
    public PassiveSpellTriggerEffectTarget effectTargetType;
    public FormulaFloat radius;
    public float width;
    public float length;
    /// <summary>
    /// One roll per trigger, shared by all effects: with chance 0.25, roughly one trigger in four
    /// applies everything and the rest apply nothing.
    /// </summary>
    public FormulaFloat chance;

    public SpellEffectBase[] spellEffects;
    public string hitEffect;

    protected bool effectActive; // buff即将被销毁并执行销毁时不做effect

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(chance);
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
        // Random.Range on floats includes both ends, so a chance of 1 never skips.
        if (UnityEngine.Random.Range(0.0f, 1f) > chance)
            return;
		
        // A radius of exactly zero means the caster alone, and a positive radius selects friends
        // through FindAllFriendsInRadius. A negative radius, or a target type matching no branch,
        // does nothing.
        if (effectTargetType == PassiveSpellTriggerEffectTarget.Friendly && radius == 0)
        {
            for (int i = 0; i < spellEffects.Length; i++)
            {
				if (spellEffects[i] != null)
				{
					spellEffects[i].DoEffect(caster, caster);					
				}
            }
            if (!string.IsNullOrEmpty(hitEffect))
                caster.specialEffectTarget.CreateEffect(hitEffect);
        }
        else if (effectTargetType == PassiveSpellTriggerEffectTarget.Friendly && radius > 0)
        {
            GameUnit[] targets = caster.FindAllFriendsInRadius(radius);
            for (int i = 0; i < targets.Length; i++)
            {
                for (int j = 0; j < spellEffects.Length; j++)
                {
					if (spellEffects[j] != null)
					{
						spellEffects[j].DoEffect(targets[i], caster);
					}
                }

                if (!string.IsNullOrEmpty(hitEffect) && targets[i] != null)
                    targets[i].specialEffectTarget.CreateEffect(hitEffect);
            }
        }
        else if (effectTargetType == PassiveSpellTriggerEffectTarget.Enemy && radius == 0
			|| effectTargetType == PassiveSpellTriggerEffectTarget.FriendlyCheckEnemy && radius == 0)
        {
            // Without a triggering unit nothing is applied and only a warning is logged, so the
            // single-target case needs the subclass to pass one.
            if(target != null)
            {
                for (int j = 0; j < spellEffects.Length; j++)
                {
					if (spellEffects[j] != null)
					{
						spellEffects[j].DoEffect(target, caster);
					}
                }
                
                if (!string.IsNullOrEmpty(hitEffect))
                    target.specialEffectTarget.CreateEffect(hitEffect);
            }
            else
            {
                Debug.LogWarning(this + " does not have a trigger enemy");
            }
        }
        else if (effectTargetType == PassiveSpellTriggerEffectTarget.Enemy && radius > 0
			|| effectTargetType == PassiveSpellTriggerEffectTarget.FriendlyCheckEnemy && radius > 0)
        {
            // Unites a radius search, centered on the target or else the caster, with the caster's
            // front rectangle of width by length. Duplicates are dropped, so no unit takes the
            // effects twice in one trigger.
            GameUnit unit = target != null ? target : caster;
            List<GameUnit> targets=new List<GameUnit>();
            targets.AddRange(caster.FindEnemiesInRadius(unit.transform.position, radius));
            foreach (GameUnit frontUnit in caster.FindEnemiesInFrontRect(width, length))
                if (!targets.Contains(frontUnit))
                    targets.Add(frontUnit);
            for (int i = 0; i < targets.Count; i++)
            {
                for (int j = 0; j < spellEffects.Length; j++)
                {
					if (spellEffects[j] != null)
					{
						spellEffects[j].DoEffect(targets[i], caster);
					}
                }

                if (!string.IsNullOrEmpty(hitEffect) && targets[i] != null)
                    targets[i].specialEffectTarget.CreateEffect(hitEffect);
            }
        }
    }
}
