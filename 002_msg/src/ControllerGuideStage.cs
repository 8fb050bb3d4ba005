/*
 * The guide stage's fight: a PvE fight whose team starts at warriorSpawnPoint, and whose
 * teleporter, unless the scene gave it a target, takes the team on to warriorNextSpawnPoint. The
 * guide level and its panels reach it through LevelGuideStage.controller.
 */
using UnityEngine;

public class ControllerGuideStage : ControllerPvE
{
    public Transform warriorSpawnPoint;
    public Transform warriorNextSpawnPoint;
    public Teleporter teleporter;

    protected override void Awake()
    {
        base.Awake();
        LevelGuideStage.controller = this;
    }

    protected override void Start()
    {
        if (warriorSpawnPoint != null)
        {
            spawnPosition = warriorSpawnPoint.position;
            spawnRotation = warriorSpawnPoint.rotation;
        }
        if (teleporter != null && teleporter.target == null)
        {
            teleporter.target = warriorNextSpawnPoint;
        }
        base.Start();
    }

    protected override void OnDestroy()
    {
        if (LevelGuideStage.controller == this)
        {
            LevelGuideStage.controller = null;
        }
        base.OnDestroy();
    }
}
