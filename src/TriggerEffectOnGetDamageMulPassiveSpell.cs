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
		if (LevelBase.IsMultiPlayerLevel ()) {
			return;
		}
		if (UnityEngine.Random.Range (0f, 1f) > this.rate) {
			return;
		}
		this.TriggerEffect (null);
	}
}
