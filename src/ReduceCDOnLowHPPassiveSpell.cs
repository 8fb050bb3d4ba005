/*
 * Shortens the cooldowns of the listed spells while the passive is applied, by subtracting
 * reduceAmount and then scaling by 1 - reducePerc. OnApply builds a GenericNormalBuff through
 * SetOn, whose delegates change and restore each non-null spell's cooldown. OnUnapply expires it
 * through SetOff.
 */
using System;
using UnityEngine;
public class ReduceCDOnLowHPPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public NormalSpellBase[] spells;
	public FormulaFloat reduceAmount = 0;
	public FormulaFloat reducePerc = 0;
	public String appearEffectId;
	public String effectId;
	public String effectId2;
	public String disappearEffectId;
	private GenericNormalBuff modBuff;
	private bool effectActive = false;
	public bool check = true;

	/* Methods */
	public ReduceCDOnLowHPPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.reduceAmount);
		this.InitFormulaFloat (this.reducePerc);
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		this.SetOn ();
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		this.SetOff ();
	}

	public void SetOn ()
	{
		// An existing buff is reused and given fresh delegates through Init, rather than a second
		// buff being added.
		if (this.modBuff == null) {
			this.modBuff = this.caster.AddBuff<GenericNormalBuff> (this.caster);
		}
		float val = this.reduceAmount;
		float perc = this.reducePerc;
		// Apply and unapply are inverses. For example, cooldown 8, val 2 and perc 0.25 give (8 -
		// 2) * 0.75 = 4.5, and 4.5 / 0.75 + 2 gives back 8.
		System.Action<GameUnit, GameUnit> apply = delegate(GameUnit effected, GameUnit source) {
			NormalSpellBase[] normalSpellBaseArray = this.spells;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				if (normalSpell != null)
					normalSpell.cooldown = (normalSpell.cooldown - val) * (1f - perc);
			}
		};
		System.Action<GameUnit, GameUnit> unapply = delegate(GameUnit effected, GameUnit source) {
			NormalSpellBase[] normalSpellBaseArray = this.spells;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				if (normalSpell != null)
					normalSpell.cooldown = normalSpell.cooldown / (1f - perc) + val;
			}
		};
		this.modBuff.appearEffectId = this.appearEffectId;
		this.modBuff.effectId = this.effectId;
		this.modBuff.effectId2 = this.effectId2;
		this.modBuff.disappearEffectId = this.disappearEffectId;
		this.modBuff.Init (float.MaxValue, apply, unapply);
	}

	public void SetOff ()
	{
		if (this.modBuff != null) {
			this.modBuff.markAsExpired = true;
			this.modBuff = null;
		}
	}
}
