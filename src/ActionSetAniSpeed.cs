/*
 * Sets the target GameUnit's animator speed to fspeed; a null target is skipped.
 */
using UnityEngine;

public class ActionSetAniSpeed : SceneActionBase
{
    public GameUnit target;
    public float fspeed;

    public override void DoAction()
    {

        if (target != null)
        {
            target.SetAnimatorSpeed(fspeed);
        }
    }
}
