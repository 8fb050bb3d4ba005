/*
 * Relays three Unity lifecycle events to Lua, each gated by its own flag. Start, OnTriggerEnter
 * and OnDestroy each call a BehaviourManager function with instanceId.
 */
using UnityEngine;
using LuaInterface;

public class LuaBehaviour : MonoBehaviour
{
    public int instanceId = 0;

    public bool callLuaTrigger = false;

    public bool callLuaStart = true;
    public bool callLuaDestroy = true;

    protected virtual void Start()
    {

        if (callLuaStart)
        {
            LuaSystem.Instance().CacheCall("BehaviourManager.Start", instanceId);
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (callLuaTrigger)
        {
            // A null collider is passed to Lua as null rather than being dereferenced.
            LuaSystem.Instance().CacheCall("BehaviourManager.OnTriggerEnter", instanceId, other == null ? null : other.gameObject);
        }
    }
    protected virtual void OnDestroy()
    {
        // When LuaSystem reports it is not initialized, the method returns before the flag is even
        // checked.
        if (!LuaSystem.IsInit())
            return;
        if (callLuaDestroy)
        {
            LuaSystem.Instance().CacheCall("BehaviourManager.OnDestroy", instanceId);
        } 
    }
}
