/*
 * Applies the configured effects to one friendly unit: the given unit when it is a living friend,
 * and otherwise the caster's nearest friend, which may be the caster itself.
 */
using UnityEngine; 

public class FriendlyApplyEffectSpell : NormalSpellBase
{
	#region EditTime Config
    public string stateName = "Spell0";
	public SpellEffectBase[] spellEffects;
	public float range = 2f;
	public int hitEffectId;
	#endregion

	public override void Init(GameUnit caster)
	{
		base.Init (caster);
		
		InitSpellEffectFormulaFloat(spellEffects);
	}

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        // Facing is skipped when the target is the caster, as happens on a self-cast.
        if (curTarget != null && curTarget != caster)
        {
            this.caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsFriend(this.caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return this.caster.FindNearesetFriend();
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, this.range);
    }

	
	public override void OnShowWarning ()
	{
	}

    protected override void OnHitTarget()
    {
		// Only curTarget receives the effects and the hit visual, and only if it is among the
		// friends found within range at hit time. A target that has moved out of range gets
		// nothing.
		foreach (var target in caster.FindFriendsInRadius(range))
		{
            if (target == curTarget)
            {
                if (spellEffects != null && spellEffects.Length > 0)
                {
                    foreach (var item in spellEffects)
                    {
                        item.DoEffect(target, caster);
                    }
                }
				
				if(hitEffectId != 0)
				{
					target.specialEffectTarget.CreateEffect(hitEffectId);
				}
            }
		}
    }

    protected override void OnHitBackTarget(float v)
    {
    }
    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }
}
