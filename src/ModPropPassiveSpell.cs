/*
 * Changes one property modifier of the caster by modValue for as long as the passive is applied.
 * It does this through a GenericNormalBuff whose apply delegate adds the value and whose unapply
 * delegate adds its negation. OnUnapply ends the buff by setting markAsExpired.
 */
using System;
using UnityEngine;
public class ModPropPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public PropModField modField;
	public FormulaFloat modValue = 0;
	public String appearEffectId;
	public String effectId;
	public String effectId2;
	public String disappearEffectId;
	private GenericNormalBuff modBuff;

	/* Methods */
	public ModPropPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.modValue);
	}

	protected override void OnApply ()
	{
		// With no caster there is nothing to attach the buff to, so nothing is applied and modBuff
		// stays null.
		if (this.caster == null) {
			return;
		}
		this.modBuff = this.caster.AddBuff<GenericNormalBuff> (this.caster);
		// The value and field are copied into locals so both delegates use the same snapshot. A
		// modValue of 15 adds 15 and later adds -15.
		float val = this.modValue;
		PropModField field = this.modField;
		System.Action<GameUnit, GameUnit> apply = delegate(GameUnit effected, GameUnit source) {
			effected.ChangePropModValue (field, val, true);
		};
		System.Action<GameUnit, GameUnit> unapply = delegate(GameUnit effected, GameUnit source) {
			effected.ChangePropModValue (field, -val, false);
		};
		this.modBuff.appearEffectId = this.appearEffectId;
		this.modBuff.effectId = this.effectId;
		this.modBuff.effectId2 = this.effectId2;
		this.modBuff.disappearEffectId = this.disappearEffectId;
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
