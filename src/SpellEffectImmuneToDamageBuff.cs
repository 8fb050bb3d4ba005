/*
 * Adds an ImmuneToDamageShieldBuff to the target with visual and trigger effect IDs, a lifetime
 * and a shield count, skipping invisible enemies.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectImmuneToDamageBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public int triggerEffectId;
	public FormulaFloat lifetime = 10;
	public FormulaFloat shieldCount = 1;
	
	public SpellEffectImmuneToDamageBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		shieldCount.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}			
		
		ImmuneToDamageShieldBuff buff = effectTarget.AddBuff<ImmuneToDamageShieldBuff>(effectSource);
		buff.appearEffectId = this.appearEffectId;
		buff.effectId = this.effectId;
		buff.effectId2 = this.effectId2;
		buff.disappearEffectId = this.disappearEffectId;
		buff.triggerEffectId = this.triggerEffectId;
		// shieldCount is evaluated as float and then truncated toward zero, e.g. 2.9 gives 2;
		// ClearType is not copied onto this buff.
		buff.Init ((float)this.lifetime, (int)((float)this.shieldCount), null, null);
	}
	#endregion
}
