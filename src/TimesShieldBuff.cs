/*
 * A buff that cancels the damage of a fixed number of hits on the affected unit. OnApply
 * subscribes to the unit's onShieldTrigger, and OnUnapply unsubscribes; shieldActive mirrors that
 * state. Each handled event with positive damage sets the damage to 0 and spends one charge, and
 * the last charge marks the buff as expired.
 */
using UnityEngine;

public class TimesShieldBuff : NormalBuff
{
    private bool shieldActive;
    private int sheildTimes = 1;
    public int triggerEffectId;

    public TimesShieldBuff()
    {
    }

    /// <summary>
    /// The charge count is set after the base Init and defaults to 1 when this overload is not
    /// used.
    /// </summary>
    public void Init(float lifetime, int sheildTimes)
    {
        base.Init(lifetime);
        this.sheildTimes = sheildTimes;
    }

    protected override void OnApply()
    {
        this.shieldActive = true;
        if (this.effected != null)
        {
            this.effected.onShieldTrigger += this.OnShieldTrigger;
        }
    }

    protected override void OnUnapply()
    {
        this.shieldActive = false;
        if (this.effected != null)
        {
            this.effected.onShieldTrigger -= this.OnShieldTrigger;
        }
    }

    /// <summary>
    /// The trigger effect plays on every event while the shield is active, even for 0 damage. For
    /// example, with sheildTimes 2, two positive hits are zeroed and the second one sets
    /// markAsExpired.
    /// </summary>
    public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
    {
        if (this.shieldActive && !this.expired)
        {
            if (this.triggerEffectId != 0)
            {
                SpecialEffectTarget effectTarget = base.GetComponent<SpecialEffectTarget>();
                effectTarget.CreateEffect(this.triggerEffectId, string.Empty, null);
            }
            if ((eventParam.dmgAmount > 0f) && (this.sheildTimes > 0))
            {
                eventParam.dmgAmount = 0f;
                this.sheildTimes--;
                if (this.sheildTimes <= 0)
                {
                    this.markAsExpired = true;
                }
            }
        }
    }
}
