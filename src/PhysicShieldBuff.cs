/*
 * Cancels positive damage aimed at the affected unit when the attacker is a Warrior whose card job
 * is Physic, and shows an immune text. The handler is subscribed in OnApply and removed in
 * OnUnapply.
 */
using UnityEngine;

public class PhysicShieldBuff : NormalBuff
{
	public int triggerEffectId;

	private bool shieldActive;
	
	/// <summary>
	/// Hides NormalBuff.Init and simply forwards to it.
	/// </summary>
	public new void Init(float lifetime)
	{
		base.Init(lifetime);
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
			// Only Physic warriors are blocked. Any other attacker's damage passes unchanged, and
			// no trigger effect plays for it.
			if(warrior.warriorCard.job == (int)JOB_TYPE.Physic)
			{
				if(triggerEffectId != 0)
				{
					SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
					specialEffectTarget.CreateEffect(triggerEffectId);
				}

				// A zero hit plays the trigger effect but is neither zeroed nor announced.
				if(eventParam.dmgAmount > 0.0f)
				{
					HudTarget hudTarget = effected.hudTarget;
					
					eventParam.dmgAmount = 0;
					
					if(hudTarget != null)
					{
						hudTarget.hudPanel.AddFloatingText(TemplateLuaData.GetMessageFromLua("Physic_immune"), (int)GameUnitFloatingTextStyles.Absorb);
					}
					
					return;
				}
			}
		}
	}
}
