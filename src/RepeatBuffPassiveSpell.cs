/*
 * Runs every effect in effects on the caster every cd seconds while applied. This uses a coroutine
 * started in OnApply and stopped in OnUnapply. Nothing starts when effects is empty or the level
 * is a multiplayer level.
 */
using UnityEngine;
using System.Collections;
public class RepeatBuffPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	private bool effectActive = false;
	private Coroutine repeatRoutine;
	public FormulaFloat cd = 10f;
	public SpellEffectBase[] effects;

	/* Methods */
	public RepeatBuffPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.cd);
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if ((this.effects == null)
		    || (this.effects.Length <= 0)) {
			return;
		}
		if (LevelBase.IsMultiPlayerLevel ()) {
			return;
		}
		this.repeatRoutine = base.StartCoroutine (this.repeatBuffs ());
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.repeatRoutine != null) {
			base.StopCoroutine (this.repeatRoutine);
			this.repeatRoutine = null;
		}
	}

	private IEnumerator repeatBuffs ()
	{
		while (true) {
			// The first run comes after a full wait, and cd is read again on each loop. The flag
			// check after the wait ends the loop if the passive was unapplied in the meantime.
			yield return new WaitForSeconds (cd);
			if (!this.effectActive) {
				yield break;
			}
			if (this.effects != null) {
				for (int i = 0; i < this.effects.Length; i++) {
					if (this.effects [i] == null) {
						continue;
					}
					this.effects [i].DoEffect (this.caster, this.caster);
				}
			}
		}
	}
}
