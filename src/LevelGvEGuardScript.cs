/*
 * Runs a GvE defence scene: own towers join the player team and get a slow-motion-on-death
 * component, and each spawned creature with NormalCreatureAI is set to chase the first own tower.
 * Init starts Play, which walks vecStage one wave at a time, unparenting each wave's children and
 * waiting between waves. The death of any own tower ends the game as a loss through ControllerGvE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGvEGuardScript : LevelPvEScript
{
    public GameObject[] vecStage;
    public LevelPvP2Tower[] vecSelfTower;
    public LevelPvP2Tower[] vecEnemyTower;
    /// <summary>
    /// The wait between waves is this plus 3 seconds, so 5 gives 8.
    /// </summary>
    public float RefreshMonsterInterval = 5f;
    public float CrystalDeadAniTime = 3f;
    private int curStage = 0;

    public override int GetSceneCreatureCount()
    {
        CreatureLoader[] creatureLoaders = gameObject.GetComponentsInChildren<CreatureLoader>(true);
        Creature[] creatures = gameObject.GetComponentsInChildren<Creature>(true);
        return creatureLoaders.Length + creatures.Length;
    }

    public override void Init()
    {
        if (vecEnemyTower != null)
        {
            for (int i = 0; i < vecEnemyTower.Length; ++i)
            {
                vecEnemyTower[i].team = (int)CombatUnitTeams.Creature;
            }
        }

        if (vecSelfTower != null)
        {
            for (int i = 0; i < vecSelfTower.Length; ++i)
            {
                vecSelfTower[i].team = (int)CombatUnitTeams.MainPlayer;
                // AddMissingComponent reuses an existing SlowMotionOnDead, so running Init again
                // doesn't add a second one.
                var comp = NGUITools.AddMissingComponent<SlowMotionOnDead>(vecSelfTower[i].gameObject);
                comp.vibrate = "vibrate_09";
            }
        }



        base.InitSceneLoot();
        // Releases wave 0 now; WaveState's first pass then finds those children already gone and
        // does nothing.
        ReleaseStage();
        controller = InitController();
        ShowUI();

        StartCoroutine(Play());
    }

    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);

        if (vecSelfTower != null && vecSelfTower.Length > 0 && unit is Creature)
        {
            NormalCreatureAI normalAI = unit.gameObject.GetComponent<NormalCreatureAI>();
            if (normalAI != null)
            {
                // Creatures always chase tower 0, however many own towers there are.
                normalAI.curChasingTarget = vecSelfTower[0];
            }
        }
    }

    public override void OnGameUnitDead(GameUnit unit)
    {
        base.OnGameUnitDead(unit);
        if (vecSelfTower != null)
        {
            for (int i = 0; i < vecSelfTower.Length; ++i)
            {
                if (vecSelfTower[i] == unit && ControllerGvE.Instance != null)
                {
                    // Losing an own tower is a defeat, delayed by CrystalDeadAniTime.
                    ControllerGvE.Instance.OnGameOver(false, CrystalDeadAniTime);
                }
            }
        }
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(1f);
        // Shows 0 of N during the first second, before the waves start.
        PveFightRightTopPanel.Instance.UdpateWaveProgress(0, vecStage.Length);
        yield return StartCoroutine(WaveState());
        yield return new WaitForSeconds(1f);
    }

    void ReleaseStage()
    {
        if (vecStage.Length > curStage)
        {
            GameObject gameobject = vecStage[curStage];

            // Children are copied out first because unparenting shrinks childCount and shifts the
            // indexes during the loop.
            List<Transform> vec = new List<Transform>();
            for (int i = 0; i < gameobject.transform.childCount; ++i)
            {
                Transform child = gameobject.transform.GetChild(i);
                vec.Add(child);
            }

            vec.ForEach(c =>
            {
                c.parent = null;
            });
        }
    }

    IEnumerator WaveState()
    {
        for (int wave = 0; wave < vecStage.Length; ++wave)
        {
            curStage = wave;
            PveFightRightTopPanel.Instance.UdpateWaveProgress(wave, vecStage.Length);

            ReleaseStage();
            // With 3 stages and the default interval, waves release at 0, 8 and 16 seconds and
            // WaveState ends at 24.
            yield return new WaitForSeconds(RefreshMonsterInterval + 3);
        }
    }

    public bool IsLastStage()
    {
        return curStage >= vecStage.Length - 1;
    }
}
