/*
 * Keeps the affected unit from dying for the buff's lifetime. Each positive incoming hit is capped
 * so that HP stays at or above maxHp × minHpPercent. Optional callbacks run with the unit and
 * source on apply and unapply, and the cap works through the onShieldTrigger subscription.
 */
using UnityEngine;
using System;

public class StopDyingBuff : NormalBuff
{
    public int triggerEffectId;

    private bool effectActive;

    private Action<GameUnit, GameUnit> onApply;
    private Action<GameUnit, GameUnit> onUnapply;
    public float minHpPercent = 0.01f;


	/// <summary>
	/// Fields are stored before the NormalBuff Init, because that Init calls OnApply, which invokes
	/// onApply.
	/// </summary>
	public void Init(float lifetime, float minHpPercent, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
	{
		this.minHpPercent = minHpPercent;
        this.onApply = onApply;
        this.onUnapply = onUnapply;

		this.Init(lifetime);
	}

	protected override void OnApply()
	{
        effectActive = true;

        if (onApply != null)
        {
            onApply(this.effected, this.source);
        }

		if(effected != null)
		{
			effected.onShieldTrigger += OnShieldTrigger;     
		}
	}
	
	protected override void OnUnapply()
	{
        effectActive = false;

        if (onUnapply != null)
        {
            onUnapply(this.effected, this.source);
        }
		
		if(effected != null)
		{
			effected.onShieldTrigger -= OnShieldTrigger;     
		}
	}

	public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
	{
		if(!effectActive || expired) return;

        if (eventParam.dmgAmount <= 0.0f) return;

        if (triggerEffectId != 0)
        {
            SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
            specialEffectTarget.CreateEffect(triggerEffectId);
        }

        // Example: HP 50, maxHp 1000 and minHpPercent 0.01 give a floor of 10, so a 100 hit
        // becomes 40. If HP is already at or below the floor, Max clamps the cap to 0 and the hit
        // does nothing.
        eventParam.dmgAmount = Mathf.Min(eventParam.dmgAmount, Mathf.Max(0.0f, effected.hp - effected.maxHp * minHpPercent));
	}
}
