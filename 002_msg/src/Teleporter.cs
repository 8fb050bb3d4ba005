/*
 * A door of a stage: when the controlled hero walks in, the level script hears
 * OnTeleporterGoStart, the living heroes of the team are put at target, and the level script hears
 * OnTeleporterGoFinished.
 */
using UnityEngine;

public class Teleporter : Doodad
{
    public Transform target;

    public override void OnEnter(GameObject other)
    {
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null || warrior != FightMgr.Instance.activeWarrior || target == null)
        {
            return;
        }
        LevelScript.Report("OnTeleporterGoStart", gameObject);
        foreach (Warrior w in FightMgr.Instance.listSelfWarriorTeam)
        {
            if (w != null && !w.isDead)
            {
                w.SetPosition(target.position, true);
            }
        }
        LevelScript.Report("OnTeleporterGoFinished", gameObject);
    }
}
