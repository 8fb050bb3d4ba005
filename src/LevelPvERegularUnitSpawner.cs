/*
 * Spawns a regular unit in front of this spawner for its team and gives it LevelPvERegularUnitAI.
 * It uses an instance from CreaturePreLoader when one is returned. Otherwise the creature loads
 * asynchronously, and three seconds after its death it is handed back through RecoveryCreature or
 * destroyed.
 */
using UnityEngine;

public class LevelPvERegularUnitSpawner : MonoBehaviour
{
	[HideInInspector]
	public int team;

	private float spawnOffsetDist = 1.5f;

	public void Spawn(int offsetIndex, int entry, CreatureCombatPropTemplate combatPropTemplate, System.Action<Creature> onSpawned = null)
	{
		// Units line up ahead: offsetIndex 0 lands 1.5 units forward, index 2 lands 4.5.
		Vector3 position = base.transform.position + base.transform.forward * (float)(offsetIndex + 1) * spawnOffsetDist;
		Vector3 forward = base.transform.forward;
		// Flattening keeps the spawn rotation upright.
		forward.y = 0f;
		if (CreaturePreLoader.Instance != null)
		{
			Creature creature = CreaturePreLoader.Instance.Spawn(entry, position, Quaternion.LookRotation(forward));
			if (creature != null && creature.gameObject != null)
			{
				creature.team = team;
				creature.combatPropId = 0;
				creature.combatPropTemplate = combatPropTemplate;
				creature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
				creature.ReActivate();
				if (creature.cmpAI != null)
				{
					Object.Destroy(creature.cmpAI);
				}
				NGUITools.AddMissingComponent<LevelPvERegularUnitAI>(creature.gameObject);
				if (onSpawned != null)
				{
					onSpawned(creature);
				}
				// Returns only on a successful preloaded spawn; a null result falls through to
				// async loading.
				return;
			}
		}
		// onSpawned runs later from this callback, and never if loading yields null.
		CreatureLoader2.LoadCreatureAsync(entry, position, Quaternion.LookRotation(forward), delegate(Creature creature)
		{
			if (!(creature == null))
			{
				creature.team = team;
				creature.combatPropId = 0;
				creature.combatPropTemplate = combatPropTemplate;
				creature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
				NormalCreatureAI component = creature.GetComponent<NormalCreatureAI>();
				if (component != null)
				{
					Object.Destroy(component);
				}
				creature.gameObject.AddComponent<LevelPvERegularUnitAI>();
				GameUnitMessageProxy genericHandler = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
				genericHandler.onDeadEvent += delegate
				{
					// The delay runs on the creature's own proxy, three seconds after onDeadEvent.
					genericHandler.ExecuteAfter(delegate
					{
						if (CreaturePreLoader.Instance != null)
						{
							CreaturePreLoader.Instance.RecoveryCreature(creature);
						}
						else
						{
							Object.Destroy(creature.gameObject);
						}
					}, 3f);
				};
				if (onSpawned != null)
				{
					onSpawned(creature);
				}
			}
		}, 0, true);
	}
}
