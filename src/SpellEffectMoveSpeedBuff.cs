/*
 * Multiplies a target's move speed by rate for lifetime seconds through a GenericNormalBuff, and
 * release multiplies by the reciprocal. Invisible enemies are skipped only for rates below 1.
 * Independent effects leave strID empty with no duplicate check, and id -1 also bypasses it.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectMoveSpeedBuff : SpellEffectBase
{
	public FormulaFloat rate;
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat lifetime = 10;
	
	public SpellEffectMoveSpeedBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		rate.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if ((float)rate < 1f) {
				if (GameUnit.IsValidEnemy (effectTarget, effectSource))
					return;
			}
		}			
		string strID = string.Empty;
		if(isIndependent){

		}
		else {
			strID = (effectSource.name + "SpellEffectMoveSpeedBuff" + this.id);
			if(this.id != -1)
			if(effectTarget.IsBuffExsit(strID)){
				return;
			}
		}
		
		
		GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff> (effectSource);
		
		bool rateApplied = false;
		Action<GameUnit, GameUnit> acquireaction = (effected, source) => {
			// Super armor is checked at acquire time, so a blocked change still adds the buff but
			// never touches speed.
			if(effectTarget.GetetSuperArmorEx(ClearType))
				return;
			rateApplied = true;
			effected.ChangeMoveSpeedRate((float)rate);
		};

		Action<GameUnit, GameUnit> releaseaction = (effected, source) => {
			if(!rateApplied) return;
			// e.g. rate 0.5 halves speed on acquire and 1/0.5 = 2 restores it on release.
			effected.ChangeMoveSpeedRate(1f/(float)rate);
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
