/*
 * Level script for PK battles. On Init it replaces the default time limit with the
 * PVP2_MAX_COMBAT_TIME constant, sets up the click mask, and adds a ControllerPKBattle to its own
 * GameObject. The controller receives the scene references set on this component.
 */
using UnityEngine;

public class LevelPKBattleScript : LevelScript
{
    public Camera gameCamera;
    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPos; // 需要此点, 把摄像机移动到战场入口, 镜头推进
    public Transform cameraStopPos;
    public Transform midPos;
    public float mapRadius;

    public float distance = 10f;
    
    public bool isMimeLevel;
    public bool is3v3Level;

    /// <summary>
    /// Time left is the limit minus elapsed, never below zero. For example, 600 minus 580.5 gives
    /// 19.5.
    /// </summary>
    public float remainTime
    {
        get
        {
            return Mathf.Max(0f, maxCombatTime - elapsed);
        }
    }

    float maxCombatTime = 600f; // 600 seconds
    float exitDelay = 2f;

    float elapsed;
    bool _finish;
    public bool finish
    {
        get
        {
            return _finish;
        }
    }

    bool isWinner;

    ControllerPKBattle controller;

    public override void Init()
    {
        base.Init();
        maxCombatTime = ConstantTemplateData.GetValue("PVP2_MAX_COMBAT_TIME");
        InitClickMask();
        InitController();
    }

    void InitController()
    {
        controller = gameObject.AddComponent<ControllerPKBattle>();
        // Falls back to the main camera when none is assigned.
        controller.gameCamera = gameCamera == null ? Camera.main : gameCamera;
        controller.distance = distance;
        controller.levelScript = this;
        controller.isInMimeWar = isMimeLevel;
        controller.Is3v3Level = is3v3Level;
        controller.selfSpawnPoints = selfSpawnPoints;
        controller.enemySpawnPoints = enemySpawnPoints;
        controller.cameraStartPoint = cameraStartPos;
        controller.cameraStopPoint = cameraStopPos;
        controller.midPos = midPos;
        controller.mapRadius = mapRadius;
    }
}
