/*
 * Triggers the base class effect on the attacker each time the caster dodges an incoming hit. It
 * listens to the caster's onGetDamage event between OnApply and OnUnapply.
 */
using System;
using UnityEngine;
public class TriggerEffectOnDodgePassiveSpell : TriggerEffectPassiveSpellBase
{
	/* Methods */
	public TriggerEffectOnDodgePassiveSpell ()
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
		if (getDmgEventParam.hitResult != HitResult.Dodge) {
			return;
		}
		this.TriggerEffect (getDmgEventParam.source);
	}
}
