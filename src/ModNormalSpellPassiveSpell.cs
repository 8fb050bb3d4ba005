/*
 * Adds a formula-driven bonus to a named local variable in the formula context of each target
 * NormalSpellBase, where those spells' formulas can read it. Awake seeds the key "modpassive" plus
 * customFormulaVarName with 0. OnApply adds the current modLevel to that key, and OnUnapply
 * subtracts the amount saved at apply time. Passives that use the same name add into one shared
 * value.
 */
using System;
using UnityEngine;
public class ModNormalSpellPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public NormalSpellBase[] targetNormalSpell;
	public String customFormulaVarName;
	public FormulaFloat modLevel;
	private bool modApplyed = false;
	private float savedModLevel;

	/* Methods */
	public ModNormalSpellPassiveSpell ()
	{
	}

	protected override void Awake ()
	{
		base.Awake ();
		NormalSpellBase[] normalSpellBaseArray = this.targetNormalSpell;
		for (int i = 0; i < normalSpellBaseArray.Length; i++) {
			NormalSpellBase normalSpell = normalSpellBaseArray [i];
			// Writing 0 here overwrites anything already stored under this key.
			normalSpell.formulaContext.LocalVariables ["modpassive" + this.customFormulaVarName] = 0;
		}
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.modLevel);
	}

	protected override void OnApply ()
	{
		if (this.targetNormalSpell != null) {
			// The applied amount is kept so that OnUnapply removes exactly what was added, even if
			// modLevel evaluates differently later.
			savedModLevel = this.modLevel;
			NormalSpellBase[] normalSpellBaseArray = this.targetNormalSpell;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				decimal dCurrent = 0;
				// A missing key leaves dCurrent at 0. For example, 3 already stored plus a
				// modLevel of 2 becomes 5.
				normalSpell.formulaContext.LocalVariables.TryGetValue ("modpassive" + this.customFormulaVarName, out dCurrent);
				decimal dUpdated = dCurrent + (decimal)(float)this.modLevel;
				normalSpell.formulaContext.LocalVariables ["modpassive" + this.customFormulaVarName] = dUpdated;
			}
			this.modApplyed = true;
		}
	}

	protected override void OnUnapply ()
	{
		// modApplyed is set only when targetNormalSpell was non-null, so an unapply without a
		// matching apply changes nothing.
		if (this.modApplyed) {
			NormalSpellBase[] normalSpellBaseArray = this.targetNormalSpell;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				normalSpell.formulaContext.LocalVariables ["modpassive" + this.customFormulaVarName] -= (decimal)savedModLevel;
			}
			this.modApplyed = false;
		}
	}
}
