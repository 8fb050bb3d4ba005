/*
 * Spawns neutral mobs at random points on a 1.2 radius circle around the spawner, gives them
 * LevelPvP2NeutralMobAI, and keeps a list of living mobs. A mob leaves the list as soon as it
 * dies, and its object is destroyed three seconds later. isEmpty therefore reports when a whole
 * group is dead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPvP2NeutralMobSpawner : MonoBehaviour
{
	[HideInInspector]
	public int team;

	[HideInInspector]
	public float respawnCountdown;

	[HideInInspector]
	public int respawnCount;

	private float radius = 1.2f;

	private List<Creature> spawnedMobs = new List<Creature>();

	public bool isEmpty
	{
		get
		{
			return spawnedMobs.Count == 0;
		}
	}

	public void Spawn(int entry, CreatureCombatPropTemplate combatPropTemplate, Action<Creature> onSpawned = null)
	{
		float f = UnityEngine.Random.Range(0f, (float)Math.PI * 2f);
		// Angle 0 places the mob 1.2 units along +x, angle pi/2 1.2 along +z, at the spawner's
		// height.
		Vector3 position = base.transform.position + new Vector3(radius * Mathf.Cos(f), 0f, radius * Mathf.Sin(f));
		Vector3 forward = base.transform.forward;
		forward.y = 0f;
		CreatureLoader2.LoadCreatureAsync(entry, position, Quaternion.LookRotation(forward), delegate(Creature creature)
		{
			// A failed load adds nothing to the list and skips onSpawned.
			if (creature == null) return;
			creature.team = team;
			creature.combatPropId = 0;
			creature.combatPropTemplate = combatPropTemplate;
			creature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
			NormalCreatureAI component = creature.GetComponent<NormalCreatureAI>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
			creature.gameObject.AddComponent<LevelPvP2NeutralMobAI>();
			spawnedMobs.Add(creature);
			GameUnitMessageProxy genericHandler = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
			genericHandler.onDeadEvent += delegate
			{
				spawnedMobs.Remove(creature);
				genericHandler.ExecuteAfter(delegate
				{
					UnityEngine.Object.Destroy(creature.gameObject);
				}, 3f);
			};
			if (onSpawned != null)
			{
				onSpawned(creature);
			}
		}, 0, true);
	}
}
