/*
 * Cuts incoming damage while the caster's health fraction is below lowHpRate. It does this by
 * handling the caster's onShieldTrigger event and scaling the event's dmgAmount.
 */
using System;
using UnityEngine;
public class ReduceDmgOnLowHPPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	private bool effectActive = false;
	public FormulaFloat lowHpRate;
	public FormulaFloat reduceRate;

	/* Methods */
	public ReduceDmgOnLowHPPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.lowHpRate);
		this.InitFormulaFloat (this.reduceRate);
	}

	public void OnShieldTrigger (ShieldTriggerEventParam eventParam)
	{
		if (!this.effectActive) {
			return;
		}
		if (eventParam.dmgAmount <= 0f) {
			return;
		}
		if (this.caster.hp / this.caster.maxHp >= this.lowHpRate) {
			return;
		}
		// Clamp01 keeps the multiplier in 0..1. For example, hp 200 of 1000 is 0.2, which is under
		// a lowHpRate of 0.3, so reduceRate 0.4 turns 100 damage into 60.
		eventParam.dmgAmount *= Mathf.Clamp01 (1f - this.reduceRate);
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if (this.caster != null) {
			this.caster.onShieldTrigger += this.OnShieldTrigger;
		}
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.caster != null) {
			this.caster.onShieldTrigger -= this.OnShieldTrigger;
		}
	}
}
