// The guide stage's fight.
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
        // The guide spawn point replaces the spawn pose before base.Start runs.
        if (warriorSpawnPoint != null)
        {
            spawnPosition = warriorSpawnPoint.position;
            spawnRotation = warriorSpawnPoint.rotation;
        }
        // A teleporter with no target set in the scene is sent to the next spawn point.
        if (teleporter != null && teleporter.target == null)
        {
            teleporter.target = warriorNextSpawnPoint;
        }
        base.Start();
    }

    protected override void OnDestroy()
    {
        // Clears the guide's controller only if it still points to this stage.
        if (LevelGuideStage.controller == this)
        {
            LevelGuideStage.controller = null;
        }
        base.OnDestroy();
    }
}
