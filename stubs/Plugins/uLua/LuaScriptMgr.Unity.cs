// Stand-in for the uLua runtime's own wraps of the engine's base types, registered with each state: GameObject, Component and Transform, with the members a script uses to reach a widget and show it.
using System;
using LuaInterface;
using UnityEngine;

public partial class LuaScriptMgr
{
	void RegisterUnityTypes()
	{
		LuaField[] fields = new LuaField[]
		{
			new LuaField("name", get_name, set_name),
			new LuaField("gameObject", get_gameObject, null),
			new LuaField("transform", get_transform, null),
		};
		RegisterLib(L, "Component", typeof(Component), new LuaMethod[] { new LuaMethod("GetComponent", GetComponent) }, fields, null);
		RegisterLib(L, "GameObject", typeof(GameObject), new LuaMethod[]
		{
			new LuaMethod("GetComponent", GetComponent),
			new LuaMethod("SetActive", SetActive),
		}, new LuaField[] { fields[0], fields[1], fields[2], new LuaField("activeSelf", get_activeSelf, null) }, null);
		RegisterLib(L, "Transform", typeof(Transform), new LuaMethod[]
		{
			new LuaMethod("Find", Find),
		}, new LuaField[0], typeof(Component));
	}

	// self's GameObject, for a GameObject or any component
	static GameObject GameObjectOf(IntPtr L)
	{
		object self = GetLuaObject(L, 1);
		GameObject go = self is Component ? ((Component)self).gameObject : self as GameObject;

		if (go == null)
			LuaDLL.luaL_error(L, "attempt to use a destroyed or missing GameObject");

		return go;
	}

	// by the component type's name, as GameObject.GetComponent(string) does
	static int GetComponent(IntPtr L)
	{
		CheckArgsCount(L, 2);
		Push(L, GameObjectOf(L).GetComponent(GetLuaString(L, 2)));
		return 1;
	}

	static int SetActive(IntPtr L)
	{
		CheckArgsCount(L, 2);
		GameObjectOf(L).SetActive(GetBoolean(L, 2));
		return 0;
	}

	static int Find(IntPtr L)
	{
		CheckArgsCount(L, 2);
		Push(L, GameObjectOf(L).transform.Find(GetLuaString(L, 2)));
		return 1;
	}

	static int get_name(IntPtr L)
	{
		Push(L, GameObjectOf(L).name);
		return 1;
	}

	static int set_name(IntPtr L)
	{
		GameObjectOf(L).name = GetLuaString(L, 3);
		return 0;
	}

	static int get_gameObject(IntPtr L)
	{
		Push(L, GameObjectOf(L));
		return 1;
	}

	static int get_transform(IntPtr L)
	{
		Push(L, GameObjectOf(L).transform);
		return 1;
	}

	static int get_activeSelf(IntPtr L)
	{
		Push(L, GameObjectOf(L).activeSelf);
		return 1;
	}
}
