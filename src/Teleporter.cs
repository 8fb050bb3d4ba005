// A door of a stage.
using UnityEngine;

public class Teleporter : Doodad
{
    public Transform target;

    public override void OnEnter(GameObject other)
    {
        Warrior warrior = other.GetComponent<Warrior>();
        // Only the active warrior triggers the door. Without a target the door does nothing and
        // sends no reports.
        if (warrior == null || warrior != FightMgr.Instance.activeWarrior || target == null)
        {
            return;
        }
        LevelScript.Report("OnTeleporterGoStart", gameObject);
        // Every living member of the player's team moves, not only the one who entered. Null or
        // dead entries stay where they are.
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
