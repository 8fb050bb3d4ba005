// The club boss stage's scene script.
using UnityEngine;

public class LevelClubStageScript : LevelScript
{
    /// <summary>
    /// Init clears this to null; the spawn and death hooks below act only on the unit equal to it.
    /// </summary>
    public static Creature clubBoss;

    public Transform spawnPoint;

    public override void Init()
    {
        base.Init();
        // Cleared before any boss spawns, since a static value would otherwise outlive the
        // previous run of this scene.
        clubBoss = null;
        ControllerClubStage controller = gameObject.AddComponent<ControllerClubStage>();
        // Without a spawnPoint the controller spawns at this script's own transform.
        controller.spawnPosition = spawnPoint != null ? spawnPoint.position : transform.position;
        controller.spawnRotation = spawnPoint != null ? spawnPoint.rotation : transform.rotation;
        PveFightPanel.controller = controller;
        UIUtility.ShowPanel("PveFightPanel");
        // Passed as lambdas, not values, so the panel reads the controller's enabled flag, the
        // active warrior and the auto flag as they are when it calls them.
        PveFightBottomPanel.Show(() => controller.enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
        if (LevelClubStage.current != null)
        {
            // Skipped when LevelClubStage.current is null, in which case no boss is spawned here.
            LevelClubStage.current.SpawnBoss();
        }
    }

    // the boss the server sent fights the players, as the world boss does
    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);
        if (unit != null && unit == clubBoss)
        {
            unit.team = (int)CombatUnitTeams.Creature;
        }
    }

    public override void OnGameUnitDead(GameUnit unit)
    {
        base.OnGameUnitDead(unit);
        if (unit != null && unit == clubBoss)
        {
            // Only the boss's death ends the level; other deaths leave it running.
            LevelLoader.Instance.EndLevel();
        }
    }
}
