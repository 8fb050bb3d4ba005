// Registers the guide's fight triggers that Lua asks for.
using UnityEngine;

public class GuideFightTriggerMgr : Singleton<GuideFightTriggerMgr>
{
    public void RegGuideTrigger(int nTriggerType, GameObject objTarget, string luaFunc)
    {
        // A null target is only logged, so Lua gets no error and no component is attached.
        if (objTarget == null)
        {
            Debug.LogWarning("RegGuideTrigger failed, the target is null");
            return;
        }
        GuideOnTrigger trigger = objTarget.AddMissingComponent<GuideOnTrigger>();
        // These are plain assignments, so calling this again on the same component replaces the
        // earlier values.
        trigger.triggertype = nTriggerType;
        trigger.luafuncall = luaFunc;
    }
}
