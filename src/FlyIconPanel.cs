/*
 * Keeps fly-icon requests in a static queue, and Update releases at most one every 0.3 seconds, so
 * a burst of requests flies out one after another. Each release clones IconTemplate under the
 * panel, hands it the FlyObject and starts its flight. The static entry points only build a
 * FlyObject and enqueue it. Requests whose target is missing or inactive when their turn comes are
 * dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class FlyIconPanel : PanelLogic
{
    public GameObject IconTemplate;
    public static FlyIconPanel Instance;

    float Timer;
    /// <summary>
    /// Because the queue is static, requests made before any panel exists are kept until an
    /// instance runs Update.
    /// </summary>
    static Queue<FlyObject> FlyIconObjects = new Queue<FlyObject>();
    private static void Add(FlyObject obj)
    {
        // When the queue is empty the timer is primed to 0.3, so the next Update pushes it past
        // the limit (0.3 + 0.016 = 0.316) and the new item flies without waiting.
        if (FlyIconObjects.Count == 0 && Instance != null)
        {
            Instance.Timer = 0.3f;
        }
        FlyIconObjects.Enqueue(obj);
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    protected override void OnOpen()
    {
  
    }
    protected override void OnClose()
    {
       
    }

    void Update()
    {
        Timer += Time.deltaTime;
        if (Timer > 0.3f)
        {
            Timer = 0;
            if (FlyIconObjects.Count > 0)
            {
                var next = FlyIconObjects.Dequeue();
                AddIconItem(next);
            }
        }
    }

    void AddIconItem(FlyObject obj)
    {
        obj.Parent = this.transform;
        // Parent was just set to the panel's transform, so in practice this catches a missing
        // target.
        if (obj.Parent == null || obj.Target == null)
            return;

        if (!obj.Target.gameObject.activeInHierarchy)
            return;

        // A failing item is logged and skipped, and later queue entries are not affected.
        try
        {
            GameObject go = Instantiate(this.IconTemplate) as GameObject;
            go.transform.parent = obj.Parent;
            go.transform.localPosition = obj.From;
            go.transform.localRotation = Quaternion.identity;
            FlyIconItem item = go.GetComponent<FlyIconItem>();
            item.Obj = obj;
			item.DoFly();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

    }

    public static void AddIconFlyToTarget(Vector3 pos, Transform target, TextureEx icon, FlyObject.FlyIconHandle handle = null, bool scale = true, bool targetTween = false, float duration = 1)
    {
        Add(new FlyObject(pos, target, icon, scale, targetTween, handle, duration));
    }

    public static void AddIconFlyToTarget(Transform start, Transform target, TextureEx icon, FlyObject.FlyIconHandle handle = null,bool scale = true,bool targetTween = false, float duration = 1)
    {
        // The start transform's position is converted by UIUtility before queuing; the
        // world-object variant below uses a different conversion.
        Vector3 pos = UIUtility.CalcUIPositoin(start.position);
        AddIconFlyToTarget(pos, target, icon, handle,scale,targetTween,duration);
    }

    public static void AddIconFlyFromWorldToTarget(Transform start, Transform target, TextureEx icon, FlyObject.FlyIconHandle handle = null, bool scale = true, bool targetTween = false, float duration = 1)
    {
        Vector3 pos = UIUtility.CalcWorldObjUIPosition(start.position);
        AddIconFlyToTarget(pos, target, icon, handle, scale, targetTween, duration);
    }

    static public void AddIconFlyToTargetLua(Vector3 pos, Transform target, TextureEx icon, bool scale, bool targetTween, float duration)
    {
        Add(new FlyObject(pos, target, icon, scale, targetTween, null, duration));
    }

    static public void AddIconFlyToTargetLua(Vector3 pos, Transform target, TextureEx icon, bool scale, bool targetTween, float duration, object obj)
    {
        // The Lua function is called once, by whichever of the finish or destroy handlers runs
        // ResultHandle, and is then disposed.
        FlyObject.FlyIconHandle handle = delegate()
        {
            LuaFunction func = (LuaFunction)obj;
            func.Call();
            func.Dispose();
        };
        Add(new FlyObject(pos, target, icon, scale, targetTween, handle, duration));
    }
}
