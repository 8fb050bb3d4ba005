/*
 * Gives the caster a damage-immunity shield that is renewed every interval. A GenericPeriodicBuff
 * calls onTimePassed on each tick, and that adds an ImmuneToDamageShieldBuff initialised with
 * interval. The captured immuneBuff variable tracks the latest shield so it can be expired when
 * the periodic buff ends. OnUnapply expires the periodic buff itself.
 */
using System;
using UnityEngine;
public class PeriodicImmuneToDamagePassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public FormulaFloat interval;
	public String appearEffectId;
	public String effectId;
	public String effectId2;
	public String disappearEffectId;
	public int triggerEffectId;
	private GenericPeriodicBuff periodicBuff;

	/* Methods */
	public PeriodicImmuneToDamagePassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.interval);
	}

	protected override void OnApply ()
	{
		this.periodicBuff = this.caster.AddBuff<GenericPeriodicBuff> (this.caster);
		// This variable is shared by the delegates below: it is set on each tick, cleared when
		// that shield unapplies, and expired by the periodic buff's unapply.
		ImmuneToDamageShieldBuff immuneBuff = null;
		System.Action<GameUnit, GameUnit, int> onTimePassed = delegate(GameUnit effected, GameUnit source, int  index) {
			immuneBuff = effected.AddBuff<ImmuneToDamageShieldBuff> (effected);
			System.Action<GameUnit, GameUnit> immuneUnapply = delegate(GameUnit immunBuffEffected, GameUnit immunBuffSource) {
				immuneBuff = null;
			};
			immuneBuff.appearEffectId = this.appearEffectId;
			immuneBuff.effectId = this.effectId;
			immuneBuff.effectId2 = this.effectId2;
			immuneBuff.disappearEffectId = this.disappearEffectId;
			immuneBuff.triggerEffectId = this.triggerEffectId;
			immuneBuff.Init (this.interval, 1, null, immuneUnapply);
		};
		System.Action<GameUnit, GameUnit> unapply = delegate(GameUnit effected, GameUnit source) {
			if (immuneBuff != null) {
				immuneBuff.markAsExpired = true;
				immuneBuff = null;
			}
		};
		this.periodicBuff.Init (float.MaxValue, this.interval, onTimePassed, null, unapply);
		// Fires a tick at once, so a shield is added right away rather than waiting for the first
		// interval.
		this.periodicBuff.TriggerNow ();
	}

	protected override void OnUnapply ()
	{
		if (this.periodicBuff != null) {
			this.periodicBuff.markAsExpired = true;
			this.periodicBuff = null;
		}
	}
}
