/*
 * Raises a target's extraBlinding by extraRate for lifetime seconds through a GenericNormalBuff
 * and subtracts it on release. The buff ID joins source name, class name and id, with the source
 * spell's skillentry in front when the effect is independent. A matching live buff blocks a repeat
 * unless id is -1, and super armor for this ClearType also blocks it.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectExtraBlindingBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat extraRate;
	public FormulaFloat lifetime = 10;
	
	/// <summary>
	/// Set by acquire and read by release; it is a field of this effect, not of one buff, so every
	/// buff this instance creates sees the same flag.
	/// </summary>
	private bool isEffect = false;
	
	public SpellEffectExtraBlindingBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		extraRate.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}
		
		string strID = string.Empty;
		
		// If isIndependent but sourceSpell is null, strID stays empty and no duplicate check runs.
		if (isIndependent) {
			if (sourceSpell != null) {
                strID = sourceSpell.skillentry + "_" + effectSource.name + "SpellEffectExtraBlindingBuff" + this.id;
				if(this.id != -1)
				if(effectTarget.IsBuffExsit(strID))
					return;
			}
		}
		else {
			strID = (effectSource.name + "SpellEffectExtraBlindingBuff" + this.id);
			if(this.id != -1)
			if(effectTarget.IsBuffExsit(strID))
				return;
		}

		if (effectTarget.GetetSuperArmorEx(ClearType))
			return;
		
		GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff> (effectSource);
	
		Action<GameUnit, GameUnit> acquireaction = (effected, source) => {
			isEffect = true;
			// Release subtracts the extraRate cast taken at that moment, so extraBlinding returns
			// to its prior level only when the formula gives the same value at both times.
			effected.extraBlinding += (float)extraRate;
		};
		Action<GameUnit, GameUnit> releaseaction = (effected, source) => {
			if(isEffect)
				effected.extraBlinding -= (float)extraRate;
		};
		
        buff.strID = strID;
		buff.appearEffectId = this.appearEffectId;
		buff.effectId = this.effectId;
		buff.effectId2 = this.effectId2;
		buff.disappearEffectId = this.disappearEffectId;
		buff.ClearType = this.ClearType;

		buff.Init ((float)this.lifetime, acquireaction, releaseaction);
	}
	#endregion
}
