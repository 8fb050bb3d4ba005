/*
 * Adds a GetDamageOnDamageTargetBuff to the target, copies visual effect IDs, triggerEffectId and
 * ClearType, and calls Init with lifetime and dmgPerc evaluated as floats. The only guard is the
 * skip for invisible enemies: there is no duplicate-ID or super-armor check here.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectGetDamageOnDamageTargetBuff : SpellEffectBase
{
	public int triggerEffectId;
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat lifetime = 10;
	public FormulaFloat dmgPerc = 0.1f;
	
	public SpellEffectGetDamageOnDamageTargetBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		dmgPerc.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}			
		
		GetDamageOnDamageTargetBuff buff = effectTarget.AddBuff<GetDamageOnDamageTargetBuff> (effectSource);

		buff.appearEffectId = this.appearEffectId;
		buff.effectId = this.effectId;
		buff.effectId2 = this.effectId2;
		buff.disappearEffectId = this.disappearEffectId;
		buff.triggerEffectId = this.triggerEffectId;
		buff.ClearType = this.ClearType;

		// Both formulas are cast here, so SetContext must have bound them first; the buff gets
		// plain floats, e.g. lifetime 10 and dmgPerc 0.1 by default.
		buff.Init ((float)this.lifetime, (float)this.dmgPerc);
	}
	#endregion
}
