/*
 * Puts a HaloBuff on the target with visual effect IDs and plain inspector values for healing,
 * reduction, damage and range. Only lifetime is a formula bound in SetContext. DoEffect has no
 * invisibility, duplicate or super-armor check, and it assigns ClearType after Init, not before.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectHaloBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat lifetime = 10;
	
	/// <summary>
	/// Plain floats, not formulas, so SetContext leaves them alone; they go to HaloBuff.Init in the
	/// order shown there.
	/// </summary>
	public float HealBaseAmount = 10;
	public float HealHpPrec = 0.05f;
	public float HealInterval = 1;
	
	public float ReducePrec = 0.1f;
	
	public float dmgBaseAmount = 10;
	public float dmgRatio = 1;
	public float finalDmgRatio = 1;
	public float dmgInterval = 1;
	public float range = 5;
	
	public SpellEffectHaloBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		HaloBuff buff = effectTarget.AddBuff<HaloBuff> (effectSource);
		buff.appearEffectId = this.appearEffectId;
		buff.effectId = this.effectId;
		buff.effectId2 = this.effectId2;
		buff.disappearEffectId = this.disappearEffectId;
		buff.Init ((float)this.lifetime, 
		           this.HealBaseAmount, this.HealHpPrec, 
		           this.HealInterval, this.ReducePrec, 
		           this.dmgBaseAmount, 
		           this.dmgRatio, 
		           this.finalDmgRatio, 
		           this.dmgInterval, 
		           range);
		// Written after Init returns, so anything Init does with ClearType sees the buff's value
		// from before this line.
		buff.ClearType = this.ClearType;
	}
	#endregion
}
