/*
 * Keeps one component per key on a single hidden GameObject that survives scene loads, creating
 * both on first request. The key is the given name or else the type's full name. An entry whose
 * component was destroyed compares equal to null and is replaced with a new component.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MonoInstancePool {
    private static GameObject current = null;
	static Dictionary<string, Component> sInstancePool = new Dictionary<string, Component>();
	
	public static T GetInstance<T>(string sGameObjectName = null) where T : Component
	{
		string name = "";
		if (sGameObjectName != null) name = sGameObjectName;
		else name = typeof(T).FullName;
        if (sInstancePool.ContainsKey(name) && sInstancePool[name] == null)
        {
            sInstancePool.Remove(name);
        }
		if (!sInstancePool.ContainsKey(name))
		{
            if (current == null)
            {
                current = new GameObject("__MonoInstancePool");
                current.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(current);
            }
            T t = current.AddComponent<T>();
            sInstancePool.Add(name, t);
		}
		return sInstancePool[name] as T;
	}	
}
