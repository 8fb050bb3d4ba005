/*
 * Makes the caster immune to critical hits while the passive is applied. It attaches a
 * GenericNormalBuff whose apply and unapply delegates call AcquireImmuneToCrit and
 * ReleaseImmuneToCrit on the affected unit, and OnUnapply ends that buff by setting markAsExpired.
 */
using System;
using UnityEngine;
public class ImmuneToCritPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public String appearEffectId;
	public String effectId;
	public String effectId2;
	public String disappearEffectId;
	private GenericNormalBuff modBuff;

	/* Methods */
	public ImmuneToCritPassiveSpell ()
	{
	}

	protected override void OnApply ()
	{
		this.modBuff = this.caster.AddBuff<GenericNormalBuff> (this.caster);
		System.Action<GameUnit, GameUnit> apply = delegate(GameUnit effected, GameUnit source) {
			effected.AcquireImmuneToCrit ();
		};
		System.Action<GameUnit, GameUnit> unapply = delegate(GameUnit effected, GameUnit source) {
			effected.ReleaseImmuneToCrit ();
		};
		this.modBuff.appearEffectId = this.appearEffectId;
		this.modBuff.effectId = this.effectId;
		this.modBuff.effectId2 = this.effectId2;
		this.modBuff.disappearEffectId = this.disappearEffectId;
		// The buff gets float.MaxValue as its first Init argument, and OnUnapply is what ends it.
		this.modBuff.Init (float.MaxValue, apply, unapply);
	}

	protected override void OnUnapply ()
	{
		if (this.modBuff != null) {
			this.modBuff.markAsExpired = true;
			this.modBuff = null;
		}
	}
}
