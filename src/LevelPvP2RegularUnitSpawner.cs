/*
 * Spawns one lane unit asynchronously in front of the spawner, assigns it this spawner's team and
 * the given combat template, and swaps its normal AI for LevelPvP2RegularUnitAI. It then arranges
 * for the unit to be removed after death.
 */
using System;
using UnityEngine;

public class LevelPvP2RegularUnitSpawner : MonoBehaviour
{
    [HideInInspector]
    public int team;

    private float spawnOffsetDist = 1.5f;

    public void Spawn(int offsetIndex, int entry, CreatureCombatPropTemplate combatPropTemplate, System.Action<Creature> onSpawned = null)
    {
        // Each index is placed further along the spawner's forward axis: index 0 sits 1.5 units
        // ahead and index 2 sits 4.5 units ahead.
        Vector3 spawnPos = transform.position + transform.forward * (offsetIndex + 1) * spawnOffsetDist;
        Vector3 dir = transform.forward;
        // The direction is flattened so LookRotation yields an upright unit even if the spawner is
        // tilted.
        dir.y = 0;

        CreatureLoader2.LoadCreatureAsync(entry, spawnPos, Quaternion.LookRotation(dir),
            creature =>
            {
                // If the load fails, nothing further happens and onSpawned is not called.
                if (creature == null) return;
                creature.team = team;
                creature.combatPropId = 0;
                creature.combatPropTemplate = combatPropTemplate;
                // Only units on the main player's team get the friendly health bar.
                creature.friendlyHpBar = team == (int)CombatUnitTeams.MainPlayer;

            NormalCreatureAI ai = creature.GetComponent<NormalCreatureAI>();
            if (ai != null) UnityEngine.Object.Destroy(ai);
                creature.gameObject.AddComponent<LevelPvP2RegularUnitAI>();

                var msgProxy = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
                msgProxy.onDeadEvent += () =>
            {
                    // 不能直接销毁，要配合死亡动作的持续时间
                    msgProxy.ExecuteAfter(()=>{
                        UnityEngine.Object.Destroy(creature.gameObject);
                    }, 3.0f);
                };

				if (onSpawned != null) onSpawned(creature);
            });
    }
}
