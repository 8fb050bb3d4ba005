/*
 * Triggers the base class effect with no target when OnDead is called while active.
 */
using UnityEngine;
public class TriggerEffectOnDeadPassiveSpell : TriggerEffectPassiveSpellBase
{
	/* Methods */
	public TriggerEffectOnDeadPassiveSpell ()
	{
	}

	protected void OnDead ()
	{
		if (!this.effectActive) {
			return;
		}
		this.TriggerEffect (null);
	}
}
