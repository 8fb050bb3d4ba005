/*
 * Level script for PK fights. It adds and configures a ControllerPK, counts combat time, and ends
 * the fight as a loss once the time limit passes. After a 2-second exit delay it reports the
 * result and the elapsed time to the current LevelPK.
 */
using UnityEngine;

public class LevelPKScript : LevelScript
{
    public Camera gameCamera;
    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPos;
    public Transform cameraStopPos;

    public float distance = 10f;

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

    ControllerPK controller;

    public override void Init()
    {
        base.Init();
        maxCombatTime = ConstantTemplateData.GetValue("PVP2_MAX_COMBAT_TIME");
        InitController();
    }

    void OnDestroy()
    {
        _finish = true;
    }

    /// <summary>
    /// Works in two phases. While running, time accumulates and the limit is checked. Once
    /// finished, exitDelay counts down, and when it drops below zero the script disables itself so
    /// the report goes out only once. With a 600 limit, the check trips on the first frame past
    /// 600, such as 600.02, and the report follows about 2 seconds later.
    /// </summary>
    protected override void Update()
    {
        if (_finish)
        {
            exitDelay -= Time.deltaTime;
            if (exitDelay < 0)
            {
                enabled = false;
                var level = LevelLoader.Instance.CurLevel as LevelPK;
                if (level != null)
                {
                    level.OnFinishCombat(isWinner, elapsed);
                }
            }
            return;
        }

        elapsed += Time.deltaTime;

        if (CheckFinish())
        {
            // Stops the controller so the fight halts during the exit delay.
            controller.enabled = false;
            return;
        }
    }

    bool CheckFinish()
    {
        if (elapsed > maxCombatTime)
        {
            _finish = true;
            isWinner = false;
            return true;
        }

        return false;
    }

    void InitController()
    {
        controller = gameObject.AddComponent<ControllerPK>();
        controller.gameCamera = gameCamera == null ? Camera.main : gameCamera;
        controller.distance = distance;
        controller.levelScript = this;
        controller.selfSpawnPoints = selfSpawnPoints;
        controller.enemySpawnPoints = enemySpawnPoints;
        controller.cameraStartPoint = cameraStartPos;
        controller.cameraStopPoint = cameraStopPos;
    }
}
