/*
 * Passes while the unit is alive and its HP fraction is under lowHealthPercent, which is clamped
 * into 0..1 on each check. The default 0.2 means under 20%.
 */
using UnityEngine;

public class PassiveSpellLowHealthCondition : PassiveSpellConditionBase
{
	public float lowHealthPercent = 0.2f;

	public PassiveSpellLowHealthCondition()
	{
	}

	public override bool Check(GameUnit caster)
	{
		lowHealthPercent = Mathf.Clamp01(lowHealthPercent);

		if (!caster.isDead && caster.hp / caster.maxHp < lowHealthPercent)
			return true;
		return false;
	}
}
