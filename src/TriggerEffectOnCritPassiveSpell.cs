/*
 * Triggers the base class effect on the target whenever the caster lands a critical hit with
 * positive final damage. It listens to the caster's onDamageTarget event, which OnApply subscribes
 * to and OnUnapply unsubscribes from.
 */
using System;
using UnityEngine;
public class TriggerEffectOnCritPassiveSpell : TriggerEffectPassiveSpellBase
{
	/* Methods */
	public TriggerEffectOnCritPassiveSpell ()
	{
	}

	protected override void OnApply ()
	{
		base.OnApply ();
		if (this.caster != null) {
			this.caster.onDamageTarget += this.OnDamageTarget;
		}
	}

	protected override void OnUnapply ()
	{
		base.OnUnapply ();
		if (this.caster != null) {
			this.caster.onDamageTarget -= this.OnDamageTarget;
		}
	}

	protected void OnDamageTarget (DamageTargetEventParam dmgTargetEventParam)
	{
		if (!this.effectActive) {
			return;
		}
		if (dmgTargetEventParam.hitResult != HitResult.Crit) {
			return;
		}
		if (dmgTargetEventParam.finalDmgAmount <= 0f) {
			return;
		}
		this.TriggerEffect (dmgTargetEventParam.target);
	}
}
