/*
 * Timed buff with optional visuals. Init sets the lifetime, enables ticking, calls OnApply and
 * then starts the appear and looping effects. Update then runs BuffUpdate each frame, adds frame
 * time, and tears the buff down when the unit dies, the time runs out, or markAsExpired is set.
 * The teardown calls OnUnapply, removes the effects and destroys the component.
 */
using UnityEngine;

public abstract class NormalBuff : BuffBase
{
	[HideInInspector]
	public EnableClearType ClearType = EnableClearType.None;

	protected float lifetime = 10.0f;
	protected float elapsed;

	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;

	private bool initialized = false;
	
	private GameObject savedEffectObj;
	private GameObject savedEffectObj2;

    public bool isEffectUltimate;

	protected void Update()
	{
		// Before Init nothing ticks, so elapsed does not grow and the buff cannot expire on its
		// own.
		if(!initialized) return;
        if (effected == null) return;
		
		BuffUpdate();

		elapsed += Time.deltaTime;
		
		// Example: with lifetime 5, the buff ends on the first frame where elapsed passes 5. The
		// check is strict, so AbortBuff's lifetime of 0 still needs a frame with nonzero
		// deltaTime.
		if(effected.isDead || elapsed > lifetime || markAsExpired)
		{
            // OnUnapply runs only while the component is still enabled, and teardown disables it,
            // so unapply is not repeated.
            if (this.enabled)
            {
			    OnUnapply();
            }

			FinishSpecialEffect();
						
			this.enabled = false;
			_expired = true;
			
			Destroy(this);

			return;
		}
		
	}

	/// <summary>
	/// Restarts the countdown without touching effects or calling OnApply again.
	/// </summary>
	public void ResetLeftTime()
	{
		elapsed = 0.0f;

	}

	protected virtual void BuffUpdate()
	{
	}

	public void Init(float lifetime)
	{
        this.lifetime = lifetime;
		
		// initialized is set before OnApply, so Update can start ticking even if OnApply returns
		// early, as in SleepBuff.
		initialized = true;

		OnApply();

		StartSpecialEffect();
	}
	
	public void AbortBuff()
	{
		lifetime = 0.0f; 
	}

    /// <summary>
    /// Does the same teardown as Update, right away and regardless of the timer or unit state.
    /// </summary>
    public void AbortBuffImdiate()
    {
        if (this.enabled)
        {
            OnUnapply();
        }

        FinishSpecialEffect();

        this.enabled = false;
        _expired = true;

        Destroy(this);
    }

	protected void StartSpecialEffect()
	{
		if(!string.IsNullOrEmpty(appearEffectId))
		{
			effected.specialEffectTarget.CreateEffect(appearEffectId);
		}
		if(!string.IsNullOrEmpty(effectId))
		{
			// The callback checks expired when it runs. An effect object delivered after the buff
			// has ended is destroyed instead of stored where nothing would clean it up.
			effected.specialEffectTarget.CreateEffect(effectId, (GameObject effectObj) => 
			{ 
				if(expired)
				{
					Destroy(effectObj);
				}
				else
				{
					savedEffectObj = effectObj; 
				}
			});
		}
		if(!string.IsNullOrEmpty(effectId2))
		{
			effected.specialEffectTarget.CreateEffect(effectId2, (GameObject effectObj) => 
			{
				if(expired)
				{
					Destroy(effectObj);
				}
				else
				{
					savedEffectObj2 = effectObj; 
				}
			});
		}
	}

	/// <summary>
	/// Removes both saved looping objects and then plays the disappear effect, if one is set.
	/// </summary>
	public void FinishSpecialEffect()
	{
		if(savedEffectObj != null)
		{
			Destroy(savedEffectObj);
			savedEffectObj = null;
		}

		if(savedEffectObj2 != null)
		{
			Destroy(savedEffectObj2);
			savedEffectObj2 = null;
		}
		
		if(!string.IsNullOrEmpty(disappearEffectId))
		{
			effected.specialEffectTarget.CreateEffect(disappearEffectId);
		}
	}
}
