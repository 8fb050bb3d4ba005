/*
 * Runs a PvE level in waves. Each vecStage element is one wave, and its children are detached from
 * the parent to release them. WaveState walks the waves in order and waits until at least one
 * creature from the wave is registered in units. It ends the wave when all units are dead or
 * waveTime has passed; survivors play an escape animation and are destroyed. Play wraps this and
 * marks the mission complete after the last wave. The units list is shared between spawn reporting
 * and the wave checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 一波接一波刷怪
/// </summary>
public class LevelStageWaveScript : LevelPvEScript
{
    /// <summary>
    /// The array index is the wave number.
    /// </summary>
    public GameObject[] vecStage;
    public LevelPvP2Tower[] vecSelfTower;
    public LevelPvP2Tower[] vecEnemyTower;
    int curStage = 0;
    public int waveTime = 10;
    public int waveWaitTime = 2;
    int currentWave = 0;

    /// <summary>
    /// Creatures of the current wave. It is filled by OnGameUnitSpawn and the spawn callback, and
    /// cleared at the start and end of each wave.
    /// </summary>
    List<GameUnit> units = new List<GameUnit>();
    public float creatureAgroRadius = 40f;

    void OnDestroy()
    {
        StopAllCoroutines();

        units.Clear();
    }

    /// <summary>
    /// Towers get their teams before the controller is created and the wave loop starts.
    /// </summary>
    public override void Init()
    {
        if (vecEnemyTower != null)
        {
            for (int i = 0; i < vecEnemyTower.Length; i++)
            {
                vecEnemyTower[i].team = (int)CombatUnitTeams.Creature;
            }
        }

        if (vecSelfTower != null)
        {
            for (int i = 0; i < vecSelfTower.Length; i++)
            {
                vecSelfTower[i].team = (int)CombatUnitTeams.MainPlayer;
            }
        }

        InitSceneLoot();

        controller = InitController();

        base.ShowUI();
       
        StartCoroutine(Play());

        // Safe to reset after StartCoroutine, because Play first waits one second before WaveState
        // runs.
        currentWave = 0;
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(1f);
        UIUtility.ShowPanel("VoiceoverLablePanel");

        // Blocks until every wave has finished.
        yield return StartCoroutine(WaveState());
        
        if (LevelPvE.current != null)
        {
            // Marking completion is skipped when there is no current PvE level.
            LevelPvE.current.missionComplete = true;
        }
        UIUtility.HidePanel("VoiceoverLablePanel");
        yield return new WaitForSeconds(5f);
    }


    public override void OnGameUnitSpawn(GameUnit unit)
    {
        // Only creatures are tracked for wave completion and given the agro radius. Every unit is
        // still reported to the base class.
        if (unit is Creature)
        {
            units.Add(unit);

            NormalCreatureAI ai = unit.GetComponent<NormalCreatureAI>();
            if (ai != null)
            {
                ai.agroRadius = creatureAgroRadius;
            }
        }

        base.OnGameUnitSpawn(unit);
    }

    public override int GetSceneCreatureCount()
    {
        // Counts loaders and placed creatures, inactive ones included.
        CreatureLoader[] loaders = this.gameObject.GetComponentsInChildren<CreatureLoader>(true);
        Creature[] creatures = this.gameObject.GetComponentsInChildren<Creature>(true);
        return loaders.Length + creatures.Length;
    }

    /// <summary>
    /// Moves every child of the current wave's parent to the scene root. Children are collected
    /// first, because reparenting while indexing the same parent would shift the indices. An
    /// out-of-range curStage does nothing.
    /// </summary>
    void ReleaseStage()
    {
        if (vecStage.Length > curStage)
        {
            GameObject parent = vecStage[curStage];
            List<Transform> child = new List<Transform>();
            for (int i = 0; i < parent.transform.childCount; ++i)
            {
                Transform c = parent.transform.GetChild(i);

                child.Add(c);
            }

            child.ForEach(c => { c.parent = null; });
        }
    }

    IEnumerator WaveState()
    {
        // A null vecStage ends immediately, so Play marks the mission complete at once.
        if (vecStage == null || units == null)
        {
            yield break;
        }
        int wave = 0;
        while (wave < vecStage.Length)
        {
            currentWave = wave;
            curStage = wave;
            // Cleared before release, so only this wave's spawns are counted.
            units.Clear();
            if (isUseNewUI)
            {
                if (PveFightPanel.instance != null)
                {
                    PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);
                }
            }
            else
            {
                if (PveFightRightTopPanel.Instance != null)
                {
                    PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);
                }
            }
            
            ReleaseStage();

            // There is no timeout; the wave does not proceed until a creature registers.
            while (units.Count < 1)
            {
                yield return null;
            }
            // The final wave gets an extra waveWaitTime delay before its timer starts.
            if (wave == vecStage.Length - 1)
            {
                yield return new WaitForSeconds(waveWaitTime);
            }
            float timer = 0f;
            while (true)
            {
                // Destroyed units compare equal to null in Unity and count as dead.
                bool allDead = units.TrueForAll(u => u == null || u.isDead);
                // With waveTime 10, the wave ends after 10 seconds even if units are still alive.
                if (timer >= waveTime || allDead)
                {
                    foreach (var u in units)
                    {
                        // Survivors cross-fade to "Escape" and are destroyed 1.2 seconds later.
                        if (!u.isDead)
                        {
                            if (u.animator != null)
                            {
                                u.animator.CrossFade("Escape", 0f);
                            }
                            GameObject.Destroy(u.gameObject, 1.2f);
                        }
                    }
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            units.Clear();
            // A "next wave" tip shows for 3 s and the loop waits waveWaitTime, except after the
            // last wave.
            if (wave < vecStage.Length - 1)
            {
                VoiceoverLablePanel.ShowForSeconds(GameLocalization.GetValue("ui_stageTips_wave_next"), 3f);
                yield return new WaitForSeconds(waveWaitTime);
            }
            wave++;
        }
    }

    /// <summary>
    /// Spawns amount creatures, one per interval. Each is placed 2 units from the spawn point at an
    /// angle between 0 and π, so z is never behind the point; θ = π/2 gives an offset of (0, 0, 2).
    /// Loading is asynchronous, so registration happens in the callback.
    /// </summary>
    IEnumerator SpawnCreaturesAtTransform(Transform spawnPoint, int creatureEntry, int amount,bool isBoss,int autoObjectivePriority ,float interval=1f)
    {
        for (int i = 0; i < amount; i++)
        {
            float theta = UnityEngine.Random.Range(0f, Mathf.PI);
            float radius = 2f;
            Vector3 spawnPos = spawnPoint.position + new Vector3(
            Mathf.Cos(theta) * radius, 0f, Mathf.Sin(theta) * radius);

            CreatureLoader2.LoadCreatureAsync(creatureEntry, spawnPos, spawnPoint.rotation, creature =>
            {
                if (creature == null)
                {
                    Debug.LogWarning("Spawn Crature Failed! Entry:" + creatureEntry);
                }
                else
                {
                    var creatureTemplate = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
                    // Invincible and building ranks stay out of units, so they never keep a wave
                    // from ending.
                    if (creatureTemplate.rank != (int)Creature_Type.Invincible && creatureTemplate.rank != (int)Creature_Type.Building)
                    {
                        units.Add(creature);
                    }

                    creature.gameObject.SetActive(true);

                    creature.lootWeight = 0.15f;

                    // The creature's objective is registered with the controller using the
                    // caller's priority.
                    AutoObjective ai = NGUITools.AddMissingComponent<AutoObjective>(creature.gameObject);

                    ai.priority = autoObjectivePriority;

                    controller.AutoObjectiveMgr.Add(ai);

                    ReportGameUnitSpawn(creature);

                    var genericHandler = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);

                    // Each spawned creature is destroyed 3 seconds after it dies.
                    genericHandler.onDeadEvent += () =>
                    {
                        genericHandler.ExecuteAfter(() =>
                        {
                            UnityEngine.GameObject.Destroy(creature.gameObject);
                        }, 3.0f);
                    };

                    creature.GetComponent<NormalCreatureAI>().agroRadius = creatureAgroRadius;
                }
            }, 0, true);
            yield return new WaitForSeconds(interval);
        }
    }

}
