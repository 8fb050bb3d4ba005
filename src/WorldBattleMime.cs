// A mine of the world-battle mine war, numbered mimeId from 1 (the minimap and the info panel keep one mark
// per mine).
using UnityEngine;

public class WorldBattleMime : Doodad
{
    public int mimeId = 1;

    public override void OnClick()
    {
        Occupy();
    }

    public override void OnEnter(GameObject other)
    {
        if (FightMgr.Instance.activeWarrior != null && other == FightMgr.Instance.activeWarrior.gameObject)
        {
            Occupy();
        }
    }

    void Occupy()
    {
        if (ControllerPKBattle.Instance == null || !ControllerPKBattle.Instance.isInMimeWar)
        {
            return;
        }
        msg.MsgWorldBattleMime occupy = new msg.MsgWorldBattleMime();
        if (occupy.CreateMimeOccupy(mimeId))
        {
            occupy.SendMsg();
        }
    }
}
