/*
 * Returns pure damage to the attacker whenever the affected unit raises onThornsTrigger, scaled by
 * thornsAmount. The subscription exists between OnApply and OnUnapply.
 */
using UnityEngine;

public class ThornsBuff :  NormalBuff
{
	public int triggerEffectId;

	private bool shieldActive;
	
	private float thornsAmount = 100.0f;

	/// <summary>
	/// The base Init subscribes before thornsAmount is stored. Calling only Init(lifetime) keeps
	/// the default of 100.
	/// </summary>
	public void Init(float lifetime, float thornsAmount)
	{
		this.Init(lifetime);
		
		this.thornsAmount = thornsAmount;
	}

	protected override void OnApply()
	{
		shieldActive = true;

		if(effected != null)
		{
			effected.onThornsTrigger += OnThornsTrigger;     
		}
	}
	
	protected override void OnUnapply()
	{
		shieldActive = false;
		
		if(effected != null)
		{
			effected.onThornsTrigger -= OnThornsTrigger;     
		}
	}
	
	public void OnThornsTrigger(ThornsEventParam eventParam)
	{
		if(!shieldActive || expired) return;

        if (triggerEffectId != 0)
        {
            SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
            specialEffectTarget.CreateEffect(triggerEffectId);
        }
		
		// Example: an 80 hit with thornsAmount 0.5 sends 40 pure damage back. Invisible attackers
		// take nothing, but the trigger effect still plays.
		if(eventParam.dmgAmount > 0.0f && !eventParam.source.invisible)
		{
            eventParam.source.GetDamageByResult(effected, eventParam.dmgAmount * thornsAmount, HitResult.Pure);
        }		
	}
}
