/*
 * Scene-side script for the guide stage. Init adds a ControllerGuideStage, hands it the spawn
 * points and teleporter, and releases the first entry of vecStage. Spawned units that carry an
 * AutoObjective component are registered with that controller. Teleporter callbacks advance
 * curStage, release the next stage and shift the border positions. Whenever the creature count
 * reaches zero after a death, the current LevelSubStages is told to release its next part.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGuideStageScript : LevelScript
{
    public Transform guideArrowAnim;
    public Transform warriorSpawnPoint;
    public Transform warriorNextSpawnPoint;
    public Teleporter teleporter;
    public GameObject ShowScene;
    public GameObject BattleScene;

    public int bosshpnum = 0;

    public GameObject[] vecStage;

    private int curStage = 0;

    [HideInInspector]
    public GameObject LastDoor = null;

    [HideInInspector]
    public Vector3 BorderPos = Vector3.zero;
    [HideInInspector]
    public Vector3 OldBorderPos = Vector3.zero;

    /// <summary>
    /// Set by ReleaseStage from the current stage object; it becomes null if that object lacks
    /// LevelSubStages, and keeps its old value if the vecStage entry is null.
    /// </summary>
    private LevelSubStages curSubStage;

    [HideInInspector]
    public ControllerGuideStage controller;

    public override void Init()
    {
        base.Init();

        controller = gameObject.AddComponent<ControllerGuideStage>();
        controller.warriorSpawnPoint = warriorSpawnPoint;
        controller.warriorNextSpawnPoint = warriorNextSpawnPoint;
        controller.teleporter = teleporter;

        ReleaseStage();
    }

    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);

        Creature creature = unit as Creature;
        if (creature != null)
        {
            AutoObjective autoObjective = creature.GetComponent<AutoObjective>();
            if (autoObjective != null)
            {
                controller.AutoObjectiveMgr.Add(autoObjective);
            }
        }
        else
        {
            AutoObjective autoObjective = unit.gameObject.GetComponent<AutoObjective>();
            if (autoObjective != null)
            {
                controller.AutoObjectiveMgr.Add(autoObjective);
            }
        }
    }

    void OnStartBattle()
    {
        if (ShowScene != null)
            ShowScene.SetActive(false);
        if (BattleScene != null)
            BattleScene.SetActive(true);

        controller.enabled = true;
    }

    private void BossCleanLittleMonster()
    {
        Creature boss = null;
        // Takes the first creature flagged IsBoss in the order the scene search returns them.
        Creature[] creatures = FindObjectsOfType<Creature>();
        foreach (Creature creature in creatures)
        {
            if (creature.IsBoss)
            {
                boss = creature;
                break;
            }
        }

        BOSSGuideSpeicalSpell callLittles = boss.gameObject.GetComponent<BOSSGuideSpeicalSpell>();
        if (callLittles != null)
        {
            callLittles.CallKillCreature();
        }
    }

    void ReleaseStage()
    {
        // Does nothing once curStage is past the end of vecStage.
        if (vecStage.Length > curStage)
        {
            GameObject gameobject = vecStage[curStage];
            if (gameobject != null)
            {
                curSubStage = gameobject.GetComponent<LevelSubStages>();
            }

            if (gameobject == null)
                return;

            // Without a LevelPvP2Tower component the stage object is treated as a container. Its
            // children are first copied to a list and then unparented, because detaching them
            // while looping by child index would shift the remaining indices. Stage objects that
            // have the component are simply activated.
            if (gameobject.GetComponent<LevelPvP2Tower>() == null)
            {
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
            else
            {
                gameobject.SetActive(true);
            }
        }
    }

    public override void OnGameUnitDead(GameUnit unit)
    {
        base.OnGameUnitDead(unit);

        // The sub stage is released only when no creatures remain and a sub stage was found.
        if (FightMgr.CreatureNum == 0
            && curSubStage != null)
        {
            curSubStage.ReleaseStage();
        }
    }

    public bool IsLastStage()
    {
        // True from the final index onward; for example, with 3 stages, curStage 2 or more.
        return curStage >= vecStage.Length - 1;
    }

    public void OnTeleporterGoStart(GameObject ObjSource)
    {
        // The previous border is kept in OldBorderPos before the teleporter's position becomes the
        // new border.
        OldBorderPos = BorderPos;
        BorderPos = ObjSource.transform.position;
    }

    public void OnTeleporterGoFinished(GameObject ObjSource)
    {
        curStage++;

        ReleaseStage();

        // On reaching the last stage, the border is moved 100 units further along x after the old
        // value is saved.
        if (IsLastStage())
        {
            OldBorderPos = BorderPos;
            BorderPos.x = BorderPos.x + 100f;
        }
    }

    void OnTeleporterCloseDoor(GameObject ObjDoor)
    {
        LastDoor = ObjDoor;
    }
}
