/*
 * Puts a timed entangle on a target through a GenericNormalBuff whose acquire callback calls
 * AcquireEntangling and shows floating text, and whose release callback calls ReleaseEntangling.
 * DoEffect stops early for invisible enemies, for a repeat of the same buff ID, and when super
 * armor blocks this ClearType. SetContext must bind lifetime before DoEffect casts it.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectEntangling : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public FormulaFloat lifetime = 10;
	
	public SpellEffectEntangling()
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
		
		// Source name plus class name plus id, e.g. "Hero" with id 3 gives
		// "HeroSpellEffectEntangling3", so a second cast from the same source and effect is
		// dropped while the first is on.
		string strID = (effectSource.name + "SpellEffectEntangling" + this.id);
		if (effectTarget.IsBuffExsit (strID))
			return;

		if (effectTarget.GetetSuperArmorEx(ClearType))
			return;
		
		GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff> (effectSource);
		// Shared by both callbacks so release only undoes entangling when acquire got past the
		// ultimate-speed check.
		bool frozenApplied = false;
		Action<GameUnit, GameUnit> acquireaction = (effected, source) => {
			if(effected.inUltimateSpeed && !this.isEffectUltimate) return;
			frozenApplied = true;
				effected.AcquireEntangling ();

			//浮动文字
			HudTarget ht = effected.hudTarget;
			if (ht != null && ht.hudPanel != null)
			{
				ht.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Entangling"), (int)GameUnitFloatingTextStyles.Entangling);
			}
		};
		Action<GameUnit, GameUnit> releaseaction = (effected, source) => {
			if(!frozenApplied) return;
            effected.ReleaseEntangling ();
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
