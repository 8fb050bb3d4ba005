// Stand-in for the uLua runtime (LuaScriptMgr): one KeraLua Lua 5.4 state, its script loading, the libraries the wraps register and the guard that turns C# exceptions into Lua errors.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using LuaInterface;
using LuaFunction = LuaInterface.LuaFunction;

public partial class LuaScriptMgr
{
	// Lua code run once per state. Each C# function is reached through wrap(f): on an exception the
	// guard returns the sentinel and the message, and check raises the error on the Lua side.
	const string Helpers = @"
local SENTINEL, H, collect, tostr, equals, bind = ...
local error, type, rawget, rawset, pairs, setmetatable = error, type, rawget, rawset, pairs, setmetatable
local function check(first, ...)
	if first == SENTINEL then error((...), 2) end
	return first, ...
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
H.gc, H.tostring, H.eq, bind = wrap(collect), wrap(tostr), wrap(equals), wrap(bind)
H.traceback = debug.traceback
function H.index(t, k) return t[k] end
function H.path(name)
	local v = _G
	for part in string.gmatch(name, '[^%.]+') do
		if type(v) ~= 'table' and type(v) ~= 'userdata' then return nil end
		v = v[part]
	end
	return v
end
function H.root(dir)
	package.path = dir .. '?.lua'
	local load = dofile
	dofile = function(file)
		if type(file) == 'string' and file:sub(1, 1) ~= '/' then file = dir .. file end
		return load(file)
	end
end
function H.lib(name, mt, methods, getters, setters, base)
	for _, t in pairs({ methods, getters, setters }) do
		for k, f in pairs(t) do t[k] = wrap(f) end
	end
	for k, f in pairs(methods) do
		if k:sub(1, 2) == '__' then mt[k] = f end
	end
	mt.__index = function(o, k)
		local v = methods[k]
		if v ~= nil then return v end
		local get = getters[k]
		if get ~= nil then return get(o, k) end
		if base ~= nil then return base.__index(o, k) end
	end
	mt.__newindex = function(o, k, v)
		local set = setters[k]
		if set ~= nil then return set(o, k, v) end
		if base ~= nil then return base.__newindex(o, k, v) end
		error('field or property ' .. tostring(k) .. ' does not exist or is read-only', 2)
	end
	local lib = rawget(_G, name) or {}
	for k, f in pairs(methods) do rawset(lib, k, f) end
	setmetatable(lib, {
		__index = function(t, k)
			local get = getters[k]
			if get ~= nil then return get(t, k) end
		end,
		__newindex = function(t, k, v)
			local set = setters[k]
			if set ~= nil then return set(t, k, v) end
			rawset(t, k, v)
		end,
	})
	rawset(_G, name, lib)
end
setmetatable(_G, { __index = function(t, k)
	if type(k) == 'string' then
		bind(k)
		return rawget(t, k)
	end
end })
";

	internal const int StackMargin = 20;
	static readonly IntPtr sentinel = Marshal.AllocHGlobal(1);
	static readonly Dictionary<IntPtr, LuaScriptMgr> managers = new Dictionary<IntPtr, LuaScriptMgr>();
	// Keeps every delegate handed to native code alive.
	static readonly Dictionary<LuaCSFunction, KeraLua.LuaFunction> guarded = new Dictionary<LuaCSFunction, KeraLua.LuaFunction>();
	static readonly Type binder = typeof(LuaScriptMgr).Assembly.GetType("LuaBinder");
	static Action<IntPtr, string> bind;

	public static LuaScriptMgr Instance { get; private set; }

	internal readonly Lua lua;
	internal readonly ConcurrentQueue<int> lostRefs = new ConcurrentQueue<int>();
	readonly IntPtr L;
	readonly int helpers;
	readonly int objectMeta;
	readonly int userdataCache;
	readonly Dictionary<Type, int> metas = new Dictionary<Type, int>();
	readonly Dictionary<Type, int> resolvedMetas = new Dictionary<Type, int>();
	readonly Dictionary<string, LuaFunction> functions = new Dictionary<string, LuaFunction>();
	readonly List<object> objects = new List<object>();
	readonly Stack<int> freeSlots = new Stack<int>();
	readonly Dictionary<object, int> slots = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

	public LuaScriptMgr()
	{
		// Opens the Lua 5.4 standard libraries, so the Lua 5.1 globals unpack, loadstring, setfenv
		// and module, which scripts written for uLua may call, do not exist in this state.
		lua = new Lua(true);
		lua.Encoding = Encoding.UTF8;
		L = lua.Handle;
		managers[L] = this;
		Instance = this;

		if (binder != null)
		{
			// The project's binder remembers names across states; a new state has nothing bound yet.
			(binder.GetField("wrapList")?.GetValue(null) as IList)?.Clear();
			bind = (Action<IntPtr, string>)Delegate.CreateDelegate(typeof(Action<IntPtr, string>), binder.GetMethod("Bind", new Type[] { typeof(IntPtr), typeof(string) }));
		}

		lua.NewTable();
		helpers = lua.Ref(LuaRegistry.Index);
		lua.NewTable();
		lua.NewTable();
		lua.PushString("v");
		lua.SetField(-2, "__mode");
		lua.SetMetaTable(-2);
		userdataCache = lua.Ref(LuaRegistry.Index);

		lua.LoadString(Helpers, "=uLua");
		lua.PushLightUserData(sentinel);
		lua.RawGetInteger(LuaRegistry.Index, helpers);
		lua.PushCFunction(Guard(Collect));
		lua.PushCFunction(Guard(ToStringMeta));
		lua.PushCFunction(Guard(EqualsMeta));
		lua.PushCFunction(Guard(BindMeta));
		ProtectedCall(lua, 6, 0, 0, 0);
		objectMeta = NewMeta();
		RegisterUnityTypes();
	}

	public void Start(string file)
	{
		string root = GameAssetConfig.assetLuaRoot;
		root = root.EndsWith("/") ? root : root + "/";
		functions.Clear();
		int top = lua.GetTop();
		PushHelper(lua, "root");
		lua.PushString(root);
		ProtectedCall(lua, 1, 0, 0, top);
		Run(lua.LoadFile(root + file), file);
	}

	public object[] DoString(string chunk)
	{
		return Run(lua.LoadString(chunk, "=chunk"), "chunk");
	}

	public object[] CallLuaFunction(string name, params object[] args)
	{
		LuaFunction func = GetLuaFunction(name);
		return func == null ? null : func.Call(args);
	}

	public LuaFunction GetLuaFunction(string name)
	{
		LuaFunction func;

		if (!functions.TryGetValue(name, out func))
		{
			func = GetPath(name) as LuaFunction;

			if (func != null)
				functions[name] = func;
		}

		return func;
	}

	public LuaTable GetLuaTable(string name)
	{
		return GetPath(name) as LuaTable;
	}

	// Releases the references of Lua handles that were collected without Dispose.
	public void Update()
	{
		int reference;

		while (lostRefs.TryDequeue(out reference))
			lua.Unref(LuaRegistry.Index, reference);
	}

	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
	{
		LuaScriptMgr mgr = Get(L);
		Lua lua = S(L);
		int baseMeta = baseType == null ? 0 : mgr.ResolveMeta(L, baseType);
		int meta;

		if (!mgr.metas.TryGetValue(t, out meta))
			mgr.metas[t] = meta = mgr.NewMeta();

		mgr.resolvedMetas.Clear();
		int top = lua.GetTop();
		lua.CheckStack(StackMargin);
		mgr.PushHelper(lua, "lib");
		lua.PushString(libName);
		lua.RawGetInteger(LuaRegistry.Index, meta);
		lua.NewTable();

		foreach (LuaMethod reg in regs)
			SetFunction(lua, reg.name, reg.func);

		lua.NewTable();

		foreach (LuaField field in fields)
			SetFunction(lua, field.name, field.getter);

		lua.NewTable();

		foreach (LuaField field in fields)
			SetFunction(lua, field.name, field.setter);

		if (baseMeta == 0)
			lua.PushNil();
		else
			lua.RawGetInteger(LuaRegistry.Index, baseMeta);

		mgr.ProtectedCall(lua, 6, 0, 0, top);
	}

	internal static LuaScriptMgr Get(IntPtr L)
	{
		LuaScriptMgr mgr = Instance;

		if (mgr != null && mgr.L == L)
			return mgr;

		return managers.TryGetValue(L, out mgr) ? mgr : managers[Lua.FromIntPtr(L).MainThread.Handle];
	}

	internal static Lua S(IntPtr L)
	{
		LuaScriptMgr mgr = Instance;
		return mgr != null && mgr.L == L ? mgr.lua : Lua.FromIntPtr(L);
	}

	internal void PushHelper(Lua lua, string name)
	{
		lua.RawGetInteger(LuaRegistry.Index, helpers);
		lua.PushString(name);
		lua.RawGet(-2);
		lua.Remove(-2);
	}

	// Calls the function below the arguments; on a Lua error the stack goes back to top and the message is thrown.
	internal void ProtectedCall(Lua lua, int args, int results, int handler, int top)
	{
		if (lua.PCall(args, results, handler) != LuaStatus.OK)
		{
			string message = lua.ToString(-1, false) ?? "error object is a " + lua.TypeName(-1) + " value";
			lua.SetTop(top);
			throw new LuaScriptException(message);
		}
	}

	object[] Run(LuaStatus loaded, string name)
	{
		int top = lua.GetTop() - 1;

		try
		{
			if (loaded != LuaStatus.OK)
				throw new LuaScriptException(lua.ToString(-1, false));

			PushHelper(lua, "traceback");
			lua.Insert(top + 1);
			ProtectedCall(lua, 0, -1, top + 1, top);
			int count = lua.GetTop() - top - 1;
			object[] values = new object[count];

			for (int i = 0; i < count; i++)
				values[i] = GetVarObject(L, top + 2 + i);

			return values;
		}
		catch (LuaScriptException e)
		{
			UnityEngine.Debug.LogError("Lua error in " + name + ": " + e.Message);
			return null;
		}
		finally
		{
			lua.SetTop(top);
		}
	}

	object GetPath(string name)
	{
		int top = lua.GetTop();
		PushHelper(lua, "path");
		lua.PushString(name);
		ProtectedCall(lua, 1, 1, 0, top);
		object value = GetVarObject(L, -1);
		lua.SetTop(top);
		return value;
	}

	static void SetFunction(Lua lua, string name, LuaCSFunction func)
	{
		if (func == null)
			return;

		lua.PushString(name);
		lua.PushCFunction(Guard(func));
		lua.RawSet(-3);
	}

	// The one way into C# from Lua: an exception becomes the sentinel and its message, never a longjmp.
	static KeraLua.LuaFunction Guard(LuaCSFunction func)
	{
		KeraLua.LuaFunction guard;

		if (!guarded.TryGetValue(func, out guard))
		{
			guard = state =>
			{
				try
				{
					return func(state);
				}
				catch (Exception e)
				{
					string message = e is LuaScriptException ? e.Message : e.GetType().Name + ": " + e.Message;
					Lua lua = S(state);
					lua.SetTop(0);
					lua.PushLightUserData(sentinel);
					lua.PushString(message);
					return 2;
				}
			};
			guarded[func] = guard;
		}

		return guard;
	}

	int NewMeta()
	{
		lua.NewTable();
		lua.PushBoolean(true);
		lua.SetField(-2, "__csobj");

		foreach (string name in new string[] { "__gc", "__tostring", "__eq" })
		{
			PushHelper(lua, name.Substring(2));
			lua.SetField(-2, name);
		}

		return lua.Ref(LuaRegistry.Index);
	}

	// The metatable registered for the type or its nearest base; the project's binder is asked first for each unregistered name.
	int ResolveMeta(IntPtr L, Type type)
	{
		int meta;

		if (resolvedMetas.TryGetValue(type, out meta))
			return meta;

		for (Type t = type; t != null && meta == 0; t = t.BaseType)
		{
			if (!metas.TryGetValue(t, out meta) && bind != null)
			{
				bind(L, t.Name);
				metas.TryGetValue(t, out meta);
			}
		}

		resolvedMetas[type] = meta;
		return meta;
	}

	static int Collect(IntPtr L)
	{
		Lua lua = S(L);
		LuaScriptMgr mgr = Get(L);
		int slot = Marshal.ReadInt32(lua.ToUserData(1));
		lua.RawGetInteger(LuaRegistry.Index, mgr.userdataCache);
		lua.RawGetInteger(-1, slot);

		// The same object may already have a newer userdata; then the slot stays.
		if ((lua.IsNil(-1) || lua.RawEqual(-1, 1)) && mgr.objects[slot] != null)
		{
			lua.PushNil();
			lua.RawSetInteger(-3, slot);
			mgr.slots.Remove(mgr.objects[slot]);
			mgr.objects[slot] = null;
			mgr.freeSlots.Push(slot);
		}

		return 0;
	}

	static int ToStringMeta(IntPtr L)
	{
		object o = GetLuaObject(L, 1);
		S(L).PushString(o == null ? "null" : o.ToString());
		return 1;
	}

	static int EqualsMeta(IntPtr L)
	{
		S(L).PushBoolean(Equals(GetLuaObject(L, 1), GetLuaObject(L, 2)));
		return 1;
	}

	static int BindMeta(IntPtr L)
	{
		bind?.Invoke(L, S(L).ToString(1, false));
		return 0;
	}
}
