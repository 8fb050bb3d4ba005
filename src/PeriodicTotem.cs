using UnityEngine;

public abstract class PeriodicTotem : TotemBase 
{
	public float interval = 1f;

	//定时效果计数器
	protected float effectTimer;
	protected int effectIndex;

    //定时器更新
	protected override void TotemUpdate ()
	{
		base.TotemUpdate ();
		
		effectTimer += Time.deltaTime;
		while (effectTimer > interval)
		{
			effectIndex++;
			DoEffectInRadius();
			effectTimer -= interval;
		}
	}
	
	/// <summary>
	/// Do the effect of the totem to all units inside the effect range
	/// </summary>
	protected void DoEffectInRadius()
	{
		for (int i = 0; i < unitsInRadius.Count; )
		{
			GameUnit unit  = unitsInRadius[i]();  //SafeReference
			
			if (unit == null)
			{
				unitsInRadius.RemoveAt(i);
			}
			else
			{
				DoEffect(unit, true);
				i++;
			}
		}//for
	}
}
