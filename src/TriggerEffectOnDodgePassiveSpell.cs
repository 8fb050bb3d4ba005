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
			GameUnit unit = this.caster;
			unit.onGetDamage = (System.Action<GetDamageEventParam>)System.Delegate.Combine (unit.onGetDamage, new System.Action<GetDamageEventParam> (this.OnGetDamage));
		}
	}

	protected override void OnUnapply ()
	{
		base.OnUnapply ();
		if (this.caster != null) {
			GameUnit unit = this.caster;
			unit.onGetDamage = (System.Action<GetDamageEventParam>)System.Delegate.Remove (unit.onGetDamage, new System.Action<GetDamageEventParam> (this.OnGetDamage));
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
