/*
 * Makes the target invisible for lifetime seconds via a GenericNormalBuff whose acquire calls
 * AcquireInvisible and whose release calls ReleaseInvisible. DoEffect drops the effect for
 * invisible enemies, for units with resistStun that are not weak, for units in ultimate speed
 * unless isEffectUltimate, and for a live buff with the same source-and-id ID.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectInvisibleBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat lifetime = 10;
	
	public SpellEffectInvisibleBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}			
		
		if (!effectTarget.isWeak && effectTarget.resistStun)
			return;
		if(effectTarget.inUltimateSpeed && !this.isEffectUltimate) return;
		string strID = (effectSource.name + "SpellEffectInvisibleBuff" + this.id);
		if (effectTarget.IsBuffExsit (strID))
			return;
		
		GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff> (effectSource);
		
		// Records whether acquire got past the ultimate-speed check, so release calls
		// ReleaseInvisible only then.
		bool stunApplied = false;
		Action<GameUnit, GameUnit> acquireaction = (effected, source) => {
			if(effected.inUltimateSpeed&& !this.isEffectUltimate) return;
			stunApplied = true;
			if (effected.curNormalSpells != null && effected.IsSelf ()) {
                // Sent only when IsSelf() holds and curNormalSpells is set; lifetime goes out in
                // milliseconds, e.g. 2.5 becomes 2500.
                msg.MsgSkill.SendAcquireInvisible(effected.pid, effected.curNormalSpells.skillentry, (int)((float)this.lifetime * 1000f));
			}
			effected.AcquireInvisible ();


		};
		Action<GameUnit, GameUnit> releaseaction = (effected, source) => {
			if(!stunApplied) return;
			effected.ReleaseInvisible ();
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
