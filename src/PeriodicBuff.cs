/*
 * Adds a repeating tick to NormalBuff: BuffUpdate counts up effectIndex and calls DoEffect each
 * time the interval passes.
 */
using UnityEngine;

public abstract class PeriodicBuff : NormalBuff
{
	public float interval = 1.0f;

	protected float effectTimer;

	protected int effectIndex;

	protected override void BuffUpdate()
	{
		base.BuffUpdate();
		
		this.effectTimer += Time.deltaTime;
		// Example: with interval 1, DoEffect runs on the first frame where the timer passes 1, and
		// the timer then resets to 0, so any time over the interval is dropped.
		if(effectTimer > interval)
		{
			effectIndex++;
			
			DoEffect();
			
			effectTimer = 0;

		}
	}

	public void Init(float lifetime, float interval)
	{
		this.interval = interval;
		
		this.Init(lifetime);
	}

	protected abstract void DoEffect();

}
