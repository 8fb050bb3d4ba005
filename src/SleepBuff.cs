/*
 * Stuns the affected unit until its time ends or it takes positive, undodged damage. OnApply
 * acquires the stun, shows a sleep text and listens to onGetDamage. OnUnapply releases it only if
 * it was applied.
 */
using UnityEngine;

public class SleepBuff : NormalBuff
{
	private bool effectActive;
	
	protected override void OnApply()
	{
        // A unit in ultimate speed is skipped unless isEffectUltimate is set. effectActive then
        // stays false, so OnUnapply releases nothing.
        if (effected.inUltimateSpeed && !isEffectUltimate)
        {
            return;
        }
        effectActive = true;

        effected.AcquireStun();
		
		HudTarget hudTarget = effected.hudTarget;
		
		if(hudTarget != null && hudTarget.hudPanel != null)
		{
			hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Sleep"), (int)GameUnitFloatingTextStyles.Sleep);
		}

        if (effected != null)
        {
            effected.onGetDamage += OnGetDamage;
        }
	}
	
	protected override void OnUnapply()
	{
		if(!effectActive) return;

        effectActive = false;

        effected.ReleaseStun();

        if (effected != null)
        {
            effected.onGetDamage -= OnGetDamage;
        }
    }

    protected void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        if (!effectActive)
        {
            return;
        }
        // Dodged hits do not wake the unit.
        if (getDmgEventParam.hitResult == HitResult.Dodge)
        {
            return;
        }
        if (getDmgEventParam.dmgAmount > 0.0f)
        {
            // Waking only raises the flag. NormalBuff.Update performs the unapply and teardown on
            // its next frame.
            markAsExpired = true;
        }
    }
}
