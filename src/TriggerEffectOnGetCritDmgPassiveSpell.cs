/*
 * Triggers the base class effect on the attacker each time the caster receives a critical hit,
 * listening to onGetDamage between OnApply and OnUnapply. The damage amount is not checked.
 */
using System;
using UnityEngine;
public class TriggerEffectOnGetCritDmgPassiveSpell : TriggerEffectPassiveSpellBase
{
	/* Methods */
	public TriggerEffectOnGetCritDmgPassiveSpell ()
	{
	}

	protected override void OnApply ()
	{
		base.OnApply ();
		if (this.caster != null) {
			this.caster.onGetDamage += this.OnGetDamage;
		}
	}

	protected override void OnUnapply ()
	{
		base.OnUnapply ();
		if (this.caster != null) {
			this.caster.onGetDamage -= this.OnGetDamage;
		}
	}

	protected void OnGetDamage (GetDamageEventParam getDmgEventParam)
	{
		if (!this.effectActive) {
			return;
		}
		if (getDmgEventParam.hitResult != HitResult.Crit) {
			return;
		}
		this.TriggerEffect (getDmgEventParam.source);
	}
}
