/*
 * Shortens the cooldowns of the listed spells by an amount that grows with the caster's kill
 * count. OnApply subscribes OnKillTarget to the caster's onKillTarget event. Each kill bumps
 * killNum, expires the current GenericNormalBuff and builds a new one whose delegates cut and
 * restore each cooldown. OnUnapply unsubscribes and expires the buff.
 */
using System;
using UnityEngine;
public class ReduceCDOnKillTargetPassiveSpell : MultiLevelPassiveSpell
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
	/// <summary>
	/// This counter is only incremented in this class and never reset here, so kills keep counting
	/// across unapply and reapply.
	/// </summary>
	private int killNum = 0;

	/* Methods */
	public ReduceCDOnKillTargetPassiveSpell ()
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
		if (this.caster != null) {
			this.caster.onKillTarget += this.OnKillTarget;
		}
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		if (this.caster != null) {
			this.caster.onKillTarget -= this.OnKillTarget;
		}
		this.SetOff ();
	}

	public void OnKillTarget (GameUnit target)
	{
		if (!this.effectActive) {
			return;
		}
		this.killNum++;
		// SetOff runs before SetOn so that only one buff holds the reduction, sized for the total
		// kill count rather than stacking per kill.
		this.SetOff ();
		this.SetOn ();
	}

	protected void SetOn ()
	{
		if (this.modBuff == null) {
			this.modBuff = this.caster.AddBuff<GenericNormalBuff> (this.caster);
		}
		// val and perc are captured so that unapply inverts exactly what apply did. For example,
		// cooldown 10, reduceAmount 0.5, 2 kills and perc 0.2 give (10 - 1) * 0.8 = 7.2, and 7.2 /
		// 0.8 + 1 restores 10.
		float val = this.reduceAmount * killNum;
		float perc = this.reducePerc;
		System.Action<GameUnit, GameUnit> apply = delegate(GameUnit effected, GameUnit source) {
			NormalSpellBase[] normalSpellBaseArray = this.spells;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				normalSpell.cooldown = (normalSpell.cooldown - val) * (1f - perc);
			}
		};
		System.Action<GameUnit, GameUnit> unapply = delegate(GameUnit effected, GameUnit source) {
			NormalSpellBase[] normalSpellBaseArray = this.spells;
			for (int i = 0; i < normalSpellBaseArray.Length; i++) {
				NormalSpellBase normalSpell = normalSpellBaseArray [i];
				normalSpell.cooldown = normalSpell.cooldown / (1f - perc) + val;
			}
		};
		this.modBuff.appearEffectId = this.appearEffectId;
		this.modBuff.effectId = this.effectId;
		this.modBuff.effectId2 = this.effectId2;
		this.modBuff.disappearEffectId = this.disappearEffectId;
		this.modBuff.Init (float.MaxValue, apply, unapply);
	}

	protected void SetOff ()
	{
		if (this.modBuff != null) {
			this.modBuff.markAsExpired = true;
			this.modBuff = null;
		}
	}
}
