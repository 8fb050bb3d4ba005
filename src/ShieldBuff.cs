/*
 * Absorbs incoming damage through the unit's onShieldBuffTrigger event until a pool of
 * sheildAmount is used up, then flags itself expired. Each absorption shows a floating text with
 * the amount taken, cut to a whole number.
 */
using UnityEngine;

public class ShieldBuff : NormalBuff
{
	public int triggerEffectId;

	private bool shieldActive;
	
	private float sheildAmount = 100.0f;

	/// <summary>
	/// OnApply subscribes inside the base Init, before the amount is stored. Until this line runs,
	/// the default of 100 applies.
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
			effected.onShieldBuffTrigger += OnShieldBuffTrigger;     
		}
	}
	
	protected override void OnUnapply()
	{
		shieldActive = false;
		
		if(effected != null)
		{
			effected.onShieldBuffTrigger -= OnShieldBuffTrigger;     
		}
	}

	public void OnShieldBuffTrigger(ShieldTriggerEventParam eventParam)
	{
		if(!shieldActive || expired) return;

        // The trigger effect plays on every event while the shield is active, even for zero
        // damage.
        if (triggerEffectId != 0)
        {
            SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
            specialEffectTarget.CreateEffect(triggerEffectId);
        }

        if (eventParam.dmgAmount > 0.0f)
		{
			HudTarget hudTarget = effected.hudTarget;

			// Example: a 100 shield hit for 150 lets 50 through, shows 100 absorbed, and expires.
			// A hit for 60 is fully absorbed and leaves 40.
			if(eventParam.dmgAmount >= sheildAmount)
			{
				if(hudTarget != null && hudTarget.hudPanel != null)
				{
					hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Absorb") + (int)(sheildAmount), (int)GameUnitFloatingTextStyles.Absorb);
				}
									
				eventParam.dmgAmount -= sheildAmount;

				sheildAmount = 0;
				markAsExpired = true;

				return;
			}
			else
			{
				if(hudTarget != null && hudTarget.hudPanel != null)
				{
					hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Absorb") + (int)(eventParam.dmgAmount), (int)GameUnitFloatingTextStyles.Absorb);
				}
					
				
				sheildAmount -= eventParam.dmgAmount;
				eventParam.dmgAmount = 0;
				
				return;
			}
		}
	}
}
