/*
 * Returns true until elapsed reaches timeInSec. elapsed grows by Time.deltaTime only when Check is
 * called, and nothing shown resets it.
 */
using UnityEngine;

public class PassiveSpellTimeLimitedCondition : PassiveSpellConditionBase
{
	public float timeInSec = 5f;
	private float elapsed = 0;
	
	public override bool Check(GameUnit caster)
	{
		elapsed += Time.deltaTime;
		
		if (elapsed < timeInSec)
			return true;
		return false;
	}
}
