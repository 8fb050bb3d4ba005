// Hands the guide over to Lua.
using System.Collections;
using UnityEngine;

public class Action6 : SceneActionBase
{
    public string luaFunction = string.Empty;

    static public bool waitRun = true;

    /// <summary>
    /// waitRun is set true before the Lua text runs, so a false set during that run, or later, ends
    /// Wait. An empty luaFunction still waits.
    /// </summary>
    public override void DoAction()
    {
        isBusy = true;
        waitRun = true;
        if (!string.IsNullOrEmpty(luaFunction))
        {
            LuaSystem.Instance().RunScript(luaFunction);
        }
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (waitRun)
        {
            yield return null;
        }
        isBusy = false;
    }
}
