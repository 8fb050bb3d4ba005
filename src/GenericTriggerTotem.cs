/*
 * A trigger totem that invokes an assigned callback on apply only; removal is ignored.
 */
using System;

public class GenericTriggerTotem : TriggerTotem
{
	public Action<GameUnit> doEffectFunc;
	
	protected override void DoEffect(GameUnit unit, bool apply)
	{
		if (doEffectFunc != null)
		{
			if (apply)
				doEffectFunc(unit);
		}
	}
}
