/*
 * When the caster casts triggerSpell, this passive may cut the remaining cooldown of nextSpell by
 * reduceTime. OnApply adds OnSpell to the caster's onSpell event, and OnUnapply removes it.
 */
using System;
using UnityEngine;
public class ReduceCDOnSpellPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public NormalSpellBase triggerSpell;
	private bool effectActive = false;
	public FormulaFloat rate;
	public FormulaFloat reduceTime;
	public NormalSpellBase nextSpell;

	/* Methods */
	public ReduceCDOnSpellPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.rate);
		this.InitFormulaFloat (this.reduceTime);
	}

	public void OnSpell (NormalSpellBase spell)
	{
		// The checks run in order, so the random roll is drawn only for triggerSpell casts. With
		// rate 0.3, about 30% of those rolls pass, and a pass only counts while nextSpell is
		// cooling.
		if (this.effectActive
		    && spell == this.triggerSpell
		    && this.nextSpell != null
		    && UnityEngine.Random.Range (0f, 1f) < this.rate
		    && this.nextSpell.IsCooling ()) {
			this.nextSpell.ReduceCD (this.reduceTime);
		}
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if (this.caster != null) {
			this.caster.onSpell += this.OnSpell;
		}
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.caster != null) {
			this.caster.onSpell -= this.OnSpell;
		}
	}
}
