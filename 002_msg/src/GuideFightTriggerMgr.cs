/*
 * Registers the guide's fight triggers that Lua asks for: the target object gets a GuideOnTrigger
 * of the given type that runs the Lua call when the controlled hero walks into it or when its unit
 * dies.
 */
using UnityEngine;

public class GuideFightTriggerMgr : Singleton<GuideFightTriggerMgr>
{
    public void RegGuideTrigger(int nTriggerType, GameObject objTarget, string luaFunc)
    {
        if (objTarget == null)
        {
            Debug.LogWarning("RegGuideTrigger failed, the target is null");
            return;
        }
        GuideOnTrigger trigger = objTarget.AddMissingComponent<GuideOnTrigger>();
        trigger.triggertype = nTriggerType;
        trigger.luafuncall = luaFunc;
    }
}
