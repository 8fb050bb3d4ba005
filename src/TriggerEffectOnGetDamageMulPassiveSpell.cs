/*
 * Each time the caster is hit outside multiplayer levels, triggers the base class effect with no
 * target, with probability rate. It listens to the caster's onGetDamage event between OnApply and
 * OnUnapply.
 */
using System;
using UnityEngine;
public class TriggerEffectOnGetDamageMulPassiveSpell : TriggerEffectPassiveMulSpellBase
{
	/* Fields */
	public FormulaFloat rate;

	/* Methods */
	public TriggerEffectOnGetDamageMulPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.rate);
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
		if (LevelBase.IsMultiPlayerLevel ()) {
			return;
		}
		// A roll equal to rate still triggers. With rate 0.2, the effect fires on roughly one hit
		// in five.
		if (UnityEngine.Random.Range (0f, 1f) > this.rate) {
			return;
		}
		this.TriggerEffect (null);
	}
}
