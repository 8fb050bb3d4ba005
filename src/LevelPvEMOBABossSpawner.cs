/*
 * Spawns boss creatures for a team at points spaced along the spawner's forward axis, and respawns
 * each one after it dies. A creature comes from the preloader when one can be supplied; otherwise
 * it is loaded asynchronously. Either way, NormalCreatureAI is replaced by LevelPvERegularUnitAI,
 * and a death handler is attached. That handler moves the body away after 3 seconds, then destroys
 * it after reborntime and calls Spawn again with the same arguments.
 */
using UnityEngine;

public class LevelPvEMOBABossSpawner : MonoBehaviour {


	[HideInInspector]
	public int team;
	public float reborntime = 10.0f; //复活时间 

	private float spawnOffsetDist = 1.5f;

	public void Spawn(int offsetIndex, int entry, CreatureCombatPropTemplate combatPropTemplate, System.Action<Creature> onSpawned = null) {
		// Offset index 0 is one step ahead of the spawner. With spawnOffsetDist 1.5, index 2 lands
		// (2+1)*1.5 = 4.5 units forward.
		Vector3 spawnPosition = transform.position + transform.forward * (offsetIndex+1) * spawnOffsetDist;
		Vector3 targetForward = transform.forward;
		// The vertical part is dropped so the creature faces along the ground plane.
		targetForward.y = 0;

		if (CreaturePreLoader.Instance != null) { // 如果有预载,直接创建
			var preCreature = CreaturePreLoader.Instance.Spawn(entry, spawnPosition, Quaternion.LookRotation(targetForward));
			if (preCreature != null && preCreature.gameObject != null) {
				preCreature.team = team;
				preCreature.combatPropId = 0;
				preCreature.combatPropTemplate = combatPropTemplate;
				preCreature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
				preCreature.ReActivate();
				
				var normalCreatureAI = preCreature.GetComponent<NormalCreatureAI>();
				if (normalCreatureAI != null) {
					Destroy(normalCreatureAI);
				}
				var ai = preCreature.GetComponent<LevelPvERegularUnitAI>();
				if (ai != null) {
					Destroy(ai);
				}
				// Any message proxy the preloaded creature already carries is removed, so the
				// death handler below is registered on a newly added component.
				var msgProxy = preCreature.GetComponent<GameUnitMessageProxy>();
				if (msgProxy != null) {
					Destroy(msgProxy);
				}
				
				var callbacks = preCreature.gameObject.AddComponent<GameUnitMessageProxy>();
				callbacks.onDeadEvent += ()=> {
					preCreature.ExecuteAfter(()=>preCreature.MoveFarAway(), 3);
					callbacks.ExecuteAfter(()=>{
						Destroy(preCreature.gameObject);
						Spawn(offsetIndex, entry, combatPropTemplate, onSpawned);
					}, reborntime);
				};

				var moAI = preCreature.gameObject.AddComponent<LevelPvERegularUnitAI>();
				
				if (onSpawned != null) {
					onSpawned(preCreature);
				}
				
				return;
			}
		}
		
		// If the loader returns null, nothing is set up and no respawn is scheduled. In this path
		// AddMissingComponent reuses a proxy the creature already has.
		CreatureLoader2.LoadCreatureAsync(entry, spawnPosition, Quaternion.LookRotation(targetForward), (creature)=>{
			if (creature == null) return;
			creature.team = team;
			creature.combatPropId = 0;
			creature.combatPropTemplate = combatPropTemplate;
			creature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;
			
			var normalCreatureAI = creature.GetComponent<NormalCreatureAI>();
			if (normalCreatureAI != null) {
				Destroy(normalCreatureAI);
			}
			creature.gameObject.AddComponent<LevelPvERegularUnitAI>();
			
			var callbacks = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
			callbacks.onDeadEvent += ()=> {
				creature.ExecuteAfter(()=>creature.MoveFarAway(), 3);
				callbacks.ExecuteAfter(()=>{
					Destroy(creature.gameObject);
					Spawn(offsetIndex, entry, combatPropTemplate, onSpawned);
				}, reborntime);
			};
			
			if (onSpawned != null) {
				onSpawned(creature);
			}
		}, 0, true);
	}
}
