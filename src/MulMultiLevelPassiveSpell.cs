/*
 * Groups several MultiLevelPassiveSpell instances under one passive. Applying it pushes its level
 * to each child and calls MulOnApply, and unapplying calls MulOnUnApply. Null entries and a null
 * array are skipped.
 */
using UnityEngine;
public class MulMultiLevelPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public MultiLevelPassiveSpell[] passiveSpells;
	private bool effectActive = false;

	/* Methods */
	public MulMultiLevelPassiveSpell ()
	{
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if (this.passiveSpells == null) {
			return;
		}
		for (int i = 0; i < this.passiveSpells.Length; i++) {
			if (this.passiveSpells [i] != null) {
				// The level is copied before MulOnApply so that the child runs at this passive's
				// current level.
				this.passiveSpells [i].level = this.level;
				this.passiveSpells [i].MulOnApply ();
			}
		}
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.passiveSpells == null) {
			return;
		}
		for (int i = 0; i < this.passiveSpells.Length; i++) {
			if (this.passiveSpells [i] != null) {
				this.passiveSpells [i].MulOnUnApply ();
			}
		}
	}
}
