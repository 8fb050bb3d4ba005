/*
 * An aura totem that gives each entering unit a buff from auraEffect, stores the buffs keyed by
 * safe unit references, and marks a buff expired when its unit leaves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SimpleAuraTotem : AuraTotem {
	
	//产生的光环效果
	public AuraBase auraEffect;

	//受到此光环影响的单位
	Dictionary<Func<GameUnit>, BuffBase> effectedUnits = new Dictionary<Func<GameUnit> , BuffBase>();
	
	protected override void DoEffect (GameUnit unit, bool apply)
	{
		if (apply)
		{  
			//给单位添加光环buff
			BuffBase buff = auraEffect.ApplyAuraBuff(unit, source);

			effectedUnits[unit.MakeSafeRef()] = buff;
		}
		else
		{
			Func<GameUnit> effctedUnitRef = null;
			// Every key that resolves to this unit has its buff marked expired, but only the last
			// matching key is removed from the dictionary.
			foreach (Func<GameUnit> effUnitRef in effectedUnits.Keys)
			{
				if (effUnitRef() == unit)
				{
					effctedUnitRef = effUnitRef;
					//提示去掉此光环效果
					effectedUnits[effUnitRef].markAsExpired = true;
				}
			}
			effectedUnits.Remove(effctedUnitRef);
		}
	}
}
