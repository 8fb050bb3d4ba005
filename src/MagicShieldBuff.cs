/*
 * Cancels damage aimed at the affected unit when the attacker is a Warrior whose card job is
 * Magic. It subscribes to the unit's onShieldTrigger in OnApply and unsubscribes in OnUnapply. The
 * cancellation can repeat for the buff's whole lifetime, because nothing here ends the buff early.
 */
using UnityEngine;

public class MagicShieldBuff : NormalBuff
{
	public int triggerEffectId;

	private bool shieldActive;
	
	private float sheildAmount = 100.0f;

	/// <summary>
	/// The base Init runs OnApply and starts the effects first, and only then is the amount stored.
	/// </summary>
	public void Init(float lifetime, float sheildAmount)
	{
		this.Init(lifetime);
		
		this.sheildAmount = sheildAmount;
	}

	protected override void OnApply()
	{
		shieldActive = true;

		if(effected != null)
		{
			effected.onShieldTrigger += OnShieldTrigger;     
		}
	}
	
	protected override void OnUnapply()
	{
		shieldActive = false;
		
		if(effected != null)
		{
			effected.onShieldTrigger -= OnShieldTrigger;     
		}
	}

	public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
	{
		if(!shieldActive || expired) return;
		
		if(eventParam.source is Warrior)
		{
			Warrior warrior = eventParam.source as Warrior;
			// Attackers that are not Warriors, and Warriors of any other job, pass through with
			// their damage unchanged.
			if(warrior.warriorCard.job == (int)JOB_TYPE.Magic)
			{
				if(triggerEffectId != 0)
				{
					SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
					specialEffectTarget.CreateEffect(triggerEffectId);
				}

				// Only a positive hit is zeroed and announced. A zero hit still plays the trigger
				// effect above but shows no text.
				if(eventParam.dmgAmount > 0.0f)
				{
					HudTarget hudTarget = effected.hudTarget;
					
					eventParam.dmgAmount = 0;
					
					if(hudTarget != null)
					{
						hudTarget.hudPanel.AddFloatingText(TemplateLuaData.GetMessageFromLua("Magic_immune"), (int)GameUnitFloatingTextStyles.Absorb);
					}

					sheildAmount = 0;
					return;
				}
			}
		}
	}
}
