/*
 * Triggers the base class effect on the target of the caster's hits. It fires on every non-dodged
 * hit with positive damage, or, when checkAttackCount is set, only once attackCount hits have been
 * counted.
 */
using System;
using UnityEngine;
public class TriggerEffectOnAttackPassiveSpell : TriggerEffectPassiveSpellBase
{
	/* Fields */
	public bool checkAttackCount;
	public int attackCount;
	private int checkAttackTimesNowCount = 0;

	/* Methods */
	public TriggerEffectOnAttackPassiveSpell ()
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
		GameUnit target = dmgTargetEventParam.target;
		if (target == null) {
			return;
		}

		// The count grows before the dodge and damage checks, so dodged or zero-damage hits still
		// advance it. With attackCount 3, if the third hit is dodged, the fourth valid hit
		// triggers and resets the count.
		checkAttackTimesNowCount ++;

		if (dmgTargetEventParam.hitResult == HitResult.Dodge) {
			return;
		}
		if (dmgTargetEventParam.finalDmgAmount <= 0f) {
			return;
		}

		if (!checkAttackCount || attackCount <= checkAttackTimesNowCount) {
			checkAttackTimesNowCount = 0;
			this.TriggerEffect (dmgTargetEventParam.target);
		}
	}
}
