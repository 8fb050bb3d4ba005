/*
 * A tutorial trigger. When the active warrior walks in, it stops that warrior, pauses the fight,
 * runs the configured Lua call and destroys its own object. Awake is overridden as empty, so the
 * base layer change does not happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideOnTrigger : Doodad
{
    public int triggertype;
    public string luafuncall;

    public override void Awake()
    {
    }

    public override void OnEnter(GameObject other)
    {
        if (other == null)
            return;

        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
            return;

        // Warriors other than the active one are ignored.
        if (FightMgr.Instance.activeWarrior != warrior)
            return;

        //停止移动
        FightMgr.Instance.activeWarrior.Stop();
        FightMgr.pause = true;

        LuaSystem.Instance().RunScript(luafuncall);
        
        GameObject.DestroyImmediate(this.gameObject);
    }

    IEnumerator TriggerConroute()
    {
        yield return new WaitForSeconds(0.2f);
        LuaSystem.Instance().RunScript(luafuncall);

        Destroy(this);
    }

    /// <summary>
    /// This path waits 0.2 seconds, runs the same Lua call, and removes only this component, not
    /// the object.
    /// </summary>
    void OnDeadImmediate()
    {
        StartCoroutine(TriggerConroute());
    }
}
