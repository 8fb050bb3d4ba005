/*
 * Heals the affected unit each time it damages a target, by listening to onDamageTarget while the
 * buff is applied. Optional callbacks receive the unit and source on apply and unapply.
 */
using UnityEngine;
using System;

public class SuckBloodBuff : NormalBuff
{
    public float baseAmount;
    public float DmgPerc = 1.0f;

    private Action<GameUnit, GameUnit> onApply;
    private Action<GameUnit, GameUnit> onUnapply;

	/// <summary>
	/// Callbacks and amounts are set before Init, because Init triggers OnApply.
	/// </summary>
	public void Init(float lifetime, float baseAmount, float DmgPerc, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
	{
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        this.baseAmount = baseAmount;
        this.DmgPerc = DmgPerc;

		this.Init(lifetime);
	}

	protected override void OnApply()
	{
        if (onApply != null)
        {
            onApply(this.effected, this.source);
        }

		if(effected != null)
		{
			effected.onDamageTarget += OnDamageTarget;     
		}
	}
	
	protected override void OnUnapply()
	{
        if (onUnapply != null)
        {
            onUnapply(this.effected, this.source);
        }
		
		if(effected != null)
		{
			effected.onDamageTarget -= OnDamageTarget;     
		}
	}

	public void OnDamageTarget(DamageTargetEventParam dmgTargetEventParam)
	{
		if(expired) return;
		
		if(effected != null)
		{
            // Example: baseAmount 5, DmgPerc 0.2 and a final damage of 100 heal 5 + 20 = 25. The
            // base part is added even when the final damage is 0.
            effected.HealTarget(effected, baseAmount + dmgTargetEventParam.finalDmgAmount * DmgPerc);
		}
	}
}
