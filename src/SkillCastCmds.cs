// A spell another client cast.
using UnityEngine;

public class SkillCastCmds : BaseCmds
{
    public int idSkill;
    public long pidTarget;
    public Vector3 vTargetPos;
    public Quaternion targetRotation;

    public SkillCastCmds()
    {
        eCMD = UNITCMD.SKILL;
    }

    public override bool Execute()
    {
        if (owner == null || owner.isDead)
        {
            // A missing or dead owner makes the command count as done at once.
            return true;
        }
        owner.RunImmediate(vTargetPos, targetRotation);
        owner.CastSyn(idSkill, FightMgr.Instance.GetUnit(pidTarget));
        // Done right away only if the cast is already over; otherwise CheckOver reports completion
        // once the owner stops processing a spell.
        return !owner.isSpellProcessing;
    }

    public override bool CheckOver()
    {
        return owner == null || !owner.isSpellProcessing;
    }
}
