/*
 * On each damaging hit the caster lands on a non-friendly unit, takes one rage point from the
 * target with probability chance and plays hitEffect on it. OnApply adds OnDamageTarget to the
 * caster's onDamageTarget event, and OnUnapply removes it.
 */
using System;
using UnityEngine;
public class RemoveRagePointOnTargetPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public FormulaFloat chance;
	public String hitEffect;
	private bool effectActive = false;

	/* Methods */
	public RemoveRagePointOnTargetPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.chance);
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if (this.caster != null) {
			this.caster.onDamageTarget += this.OnDamageTarget;
		}
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.caster != null) {
			this.caster.onDamageTarget -= this.OnDamageTarget;
		}
	}

	public void OnDamageTarget (DamageTargetEventParam dmgTargetEventParam)
	{
		if (!this.effectActive) {
			return;
		}
		if (dmgTargetEventParam.finalDmgAmount <= 0f) {
			return;
		}
		GameUnit target = dmgTargetEventParam.target;
		if (GameUnit.IsFriend (this.caster, target)) {
			return;
		}
		// A roll equal to chance still passes. With chance 0.25, a roll of 0.7 returns here.
		if (UnityEngine.Random.Range (0f, 1f) > this.chance) {
			return;
		}
		target.ragePoint--;
		if (!string.IsNullOrEmpty (this.hitEffect)) {
			target.specialEffectTarget.CreateEffect (this.hitEffect, null);
		}
	}
}
