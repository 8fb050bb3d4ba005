/*
 * Periodically spawns creatures at randomly chosen spawn points. Start checks that points and
 * entries exist, then runs a coroutine that waits one second and loops: it picks distinct points,
 * loads a random entry at each, and waits interval seconds, stopping once the fight is over. Each
 * loaded creature joins the creature team with its HP bar hidden, and is destroyed
 * deadDisappearTime after its death event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreatureRandomLoader : MonoBehaviour
{
	public Transform[] creaturePoints;
	public int creatureSpwanNum = 1;
	public int[] creatureEntries;
	public float interval = 5.0f;

	void Start()
	{
		if (creaturePoints == null || creaturePoints.Length <= 0) return;
		if (creatureEntries.Length <= 0) return;

		StartCoroutine(CreateBuff());
	}

	/// <summary>
	/// Draws up to creatureSpwanNum distinct point indices without replacement. For example, 3
	/// points with creatureSpwanNum 5 yields all 3 in random order, and a count of 0 or less yields
	/// an empty list.
	/// </summary>
	private List<int> GetNewPoints()
	{
		List<int> intList = new List<int>();
		List<int> trans = new List<int>(System.Linq.Enumerable.Range(0, creaturePoints.Length));

		for (int i = 0; i < creatureSpwanNum; i++)
		{
			if (trans.Count <= 0) break;
			int idx = Random.Range(0, trans.Count);
			intList.Add(trans[idx]);
			trans.RemoveAt(idx);
		}

		return intList;
	}

	private GameObject[] buffTraps;
	private IEnumerator CreateBuff()
	{
		buffTraps = new GameObject[creaturePoints.Length];
        
		//first 1s delay
		yield return new WaitForSeconds(1.0f);
        while (true)
		{
			List<int> points = GetNewPoints();

			for (int i = 0; i < points.Count; i++)
			{
				int idx = Random.Range(0, creatureEntries.Length);
				int entry = creatureEntries[idx];
				// An entry of 0 in creatureEntries leaves that point empty for this round.
				if (entry != 0)
				{
					CreatureLoader2.LoadCreatureAsync(entry, creaturePoints[points[i]].position, transform.rotation,
						(creature) =>
						{
							if (creature == null) return;
							//add death proxy event
							//remove monster after dead disappear time
							var proxy = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
							proxy.onDeadEvent += () =>
							{
								proxy.ExecuteAfter(() =>
								{
									Destroy(creature.gameObject);
								},
								creature.deadDisappearTime
								);
							};

							creature.team = (int)CombatUnitTeams.Creature;
							creature.friendlyHpBar = creature.team == (int)CombatUnitTeams.MainPlayer;
							creature.alwaysHideHpBar = true;
						});
				}
			}

			yield return new WaitForSeconds(interval);
            
            if (FightMgr.IsGameOver)
            {
                yield break;
            }
		}
	}
}
