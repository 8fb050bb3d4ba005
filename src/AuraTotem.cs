/// <summary>
/// Treats the totem's effect as an aura: DoEffect applies it when a valid unit enters, reverses it
/// when the unit leaves, and reverses it for every unit still recorded when the totem is destroyed.
/// </summary>
public abstract class AuraTotem : TotemBase 
{
	protected AuraTotem()
	{
	}

    //为了防止光环效果未移除，此处会移除
	protected override void OnDestroy () 
	{
		base.OnDestroy();
		
		foreach (var getUnit in unitsInRadius)
		{
			GameUnit unit = getUnit();
			if (unit != null)
			{
				DoEffect(unit, false);
			}
		}
		
		unitsInRadius.Clear();
	}

	protected override void OnGameUnitEnter (GameUnit unit)
	{
		DoEffect(unit, true);
	}
	
	protected override void OnGameUnitExit (GameUnit unit)
	{
		DoEffect(unit, false);
	}
}
