/*
 * A periodic totem whose effect is an assigned callback, invoked only on apply; removal does
 * nothing.
 */
using System;

public class GenericPeriodicTotem : PeriodicTotem
{
	public Action<GameUnit> doEffectFunc;  //具体的spell效果函数

	protected override void DoEffect (GameUnit unit, bool apply)
	{  
		if (doEffectFunc != null)
		{
			if (apply)
				doEffectFunc(unit);
		}
	}
}
