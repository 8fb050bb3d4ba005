/*
 * Keeps an ordered list of unit getters and answers membership by calling each one. PopEnemy first
 * drops entries whose getter yields null, then removes the first match.
 */
using System;
using System.Collections.Generic;

public class PriorEnemyMgr
{
	private List<Func<GameUnit>> unitList = new List<Func<GameUnit>>();

	public PriorEnemyMgr()
	{
	}

	public bool Has(GameUnit unit)
	{
		for(int i = 0; i < unitList.Count; i++)
		{
			if(unit == unitList[i]())
			{
				return true;
			}
		}
		return false;
	}

	public void PushEnemy(GameUnit unit){
		// Duplicates are allowed; each PopEnemy removes only one entry.
		unitList.Add(unit.MakeSafeRef());
	}

	public void PopEnemy(GameUnit unit){
		PopInvalidUnits();
		for(int i = 0; i < unitList.Count; i++){
			if(unitList[i]() == unit){
				unitList.RemoveAt(i);
				break;
			}
		}
	}

	void PopInvalidUnits(){
		int i = 0;
		while(i < unitList.Count){
			if(unitList[i]() == null){
				unitList.RemoveAt(i);
			}else{
				i++;
			}
		}
	}
}
