// Stand-in for the uLua runtime (LuaScriptMgr): moves values between C# and the Lua stack. Objects go as userdata holding a slot of the manager's object table; vectors and colours as {x,y,z[,w]} / {r,g,b,a} tables; arrays as 1-based tables; enums as userdata.
using System;
using System.Runtime.InteropServices;
using KeraLua;
using LuaInterface;
using LuaFunction = LuaInterface.LuaFunction;
using UnityEngine;

public partial class LuaScriptMgr
{
	public static void Push(IntPtr L, object o)
	{
		Lua lua = S(L);

		switch (o)
		{
			case null: lua.PushNil(); return;
			case bool b: lua.PushBoolean(b); return;
			case string s: lua.PushString(s); return;
			case LuaBase handle: handle.Push(lua); return;
			case Enum _: PushObject(L, o); return;
			// The table gets no metatable, unlike uLua, which builds vectors through the Lua-side
			// Vector3.New so that their Lua operators and methods apply; the Vector2, Quaternion
			// and Color cases below differ from uLua in the same way.
			case Vector3 v: PushFields(lua, "xyz", v.x, v.y, v.z); return;
			case Vector2 v: PushFields(lua, "xy", v.x, v.y); return;
			case Quaternion q: PushFields(lua, "xyzw", q.x, q.y, q.z, q.w); return;
			case Color c: PushFields(lua, "rgba", c.r, c.g, c.b, c.a); return;
			case UnityEngine.Object u when u == null: lua.PushNil(); return;
			case Array a: PushArray(L, a); return;
		}

		switch (Type.GetTypeCode(o.GetType()))
		{
			case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
			case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
				// Lua 5.4 keeps these as integers, so a 64-bit value beyond 2^53 arrives intact
				// and math.type reports "integer"; under Lua 5.1, the language uLua runs, every
				// number is a double.
				lua.PushInteger(Convert.ToInt64(o));
				return;
			case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
				PushNumber(lua, Convert.ToDouble(o));
				return;
		}

		PushObject(L, o);
	}

	public static void PushObject(IntPtr L, object o)
	{
		if (o == null)
			S(L).PushNil();
		else
			Get(L).PushUserdata(L, S(L), o);
	}

	public static void PushArray(IntPtr L, Array array)
	{
		Lua lua = S(L);

		if (array == null)
		{
			lua.PushNil();
			return;
		}

		lua.CreateTable(array.Length, 0);

		for (int i = 0; i < array.Length; i++)
		{
			Push(L, array.GetValue(i));
			lua.RawSetInteger(-2, i + 1);
		}
	}

	// The C# object of a userdata, null for any other Lua value: the wraps read self and object arguments this way.
	public static object GetLuaObject(IntPtr L, int index)
	{
		return Get(L).ObjectAt(S(L), index);
	}

	// Any Lua value: nil, number (as double), string, bool, table (LuaTable), function (LuaFunction) or the C# object of a userdata.
	public static object GetVarObject(IntPtr L, int index)
	{
		Lua lua = S(L);

		switch (lua.Type(index))
		{
			case LuaType.Number: return lua.ToNumber(index);
			case LuaType.String: return lua.ToString(index, false);
			case LuaType.Boolean: return lua.ToBoolean(index);
			case LuaType.Table: return new LuaTable(L, Reference(lua, index));
			case LuaType.Function: return new LuaFunction(L, Reference(lua, index));
			case LuaType.UserData: return Get(L).ObjectAt(lua, index);
			default: return null;
		}
	}

	public static double GetNumber(IntPtr L, int index)
	{
		if (!S(L).IsNumber(index))
			TypeError(L, index, "number");

		return S(L).ToNumber(index);
	}

	public static bool GetBoolean(IntPtr L, int index)
	{
		if (S(L).Type(index) != LuaType.Boolean)
			TypeError(L, index, "boolean");

		return S(L).ToBoolean(index);
	}

	public static string GetLuaString(IntPtr L, int index)
	{
		LuaType type = S(L).Type(index);

		if (type == LuaType.String || type == LuaType.Number)
			return S(L).ToString(index, false);

		if (type != LuaType.Nil)
			TypeError(L, index, "string");

		return null;
	}

	public static string GetString(IntPtr L, int index)
	{
		return GetLuaString(L, index);
	}

	public static object GetNetObject(IntPtr L, int index, Type type)
	{
		Lua lua = S(L);
		LuaType luaType = lua.Type(index);

		if (luaType == LuaType.Nil)
			return null;

		if (luaType == LuaType.Number && type.IsEnum)
			return Enum.ToObject(type, (long)lua.ToNumber(index));

		object o = Get(L).ObjectAt(lua, index);

		if (o == null || !type.IsInstanceOfType(o))
			TypeError(L, index, type.Name);

		return o;
	}

	public static UnityEngine.Object GetUnityObject(IntPtr L, int index, Type type)
	{
		return (UnityEngine.Object)GetNetObject(L, index, type);
	}

	public static object GetNetObjectSelf(IntPtr L, int index, string type)
	{
		object o = Get(L).ObjectAt(S(L), index);

		if (o == null || o is UnityEngine.Object u && u == null)
			LuaDLL.luaL_error(L, "attempt to call a method of a nil or destroyed " + type);

		return o;
	}

	public static object GetUnityObjectSelf(IntPtr L, int index, string type)
	{
		return GetNetObjectSelf(L, index, type);
	}

	public static LuaFunction GetLuaFunction(IntPtr L, int index)
	{
		return (LuaFunction)GetTyped(L, index, LuaType.Function, "function");
	}

	public static LuaFunction ToLuaFunction(IntPtr L, int index)
	{
		return GetLuaFunction(L, index);
	}

	public static LuaTable GetLuaTable(IntPtr L, int index)
	{
		return (LuaTable)GetTyped(L, index, LuaType.Table, "table");
	}

	public static Vector3 GetVector3(IntPtr L, int index)
	{
		float[] f = GetFields(L, index, "xyz", "Vector3");
		return new Vector3(f[0], f[1], f[2]);
	}

	public static Vector2 GetVector2(IntPtr L, int index)
	{
		float[] f = GetFields(L, index, "xy", "Vector2");
		return new Vector2(f[0], f[1]);
	}

	public static Quaternion GetQuaternion(IntPtr L, int index)
	{
		float[] f = GetFields(L, index, "xyzw", "Quaternion");
		return new Quaternion(f[0], f[1], f[2], f[3]);
	}

	public static Color GetColor(IntPtr L, int index)
	{
		float[] f = GetFields(L, index, "rgba", "Color");
		return new Color(f[0], f[1], f[2], f[3]);
	}

	public static T[] GetArrayObject<T>(IntPtr L, int index)
	{
		return ToArray<T>(L, index);
	}

	public static T[] GetArrayNumber<T>(IntPtr L, int index)
	{
		return ToArray<T>(L, index);
	}

	public static void CheckArgsCount(IntPtr L, int count)
	{
		int top = S(L).GetTop();

		if (top != count)
			LuaDLL.luaL_error(L, string.Format("no overload for method takes '{0}' arguments, {1} expected", top, count));
	}

	public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
	{
		for (int i = 0; i < types.Length; i++)
		{
			if (!CheckType(L, types[i], begin + i))
				return false;
		}

		return true;
	}

	static bool CheckType(IntPtr L, Type type, int index)
	{
		Lua lua = S(L);

		switch (lua.Type(index))
		{
			case LuaType.Nil: return !type.IsValueType;
			case LuaType.Number: return type.IsPrimitive && type != typeof(bool) || type == typeof(object);
			case LuaType.String: return type == typeof(string) || type == typeof(object);
			case LuaType.Boolean: return type == typeof(bool) || type == typeof(object);
			case LuaType.Table: return type == typeof(LuaTable) || type.IsArray || type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Quaternion) || type == typeof(Color) || type == typeof(object);
			case LuaType.Function: return type == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(type) || type == typeof(object);
			case LuaType.UserData: return type.IsInstanceOfType(Get(L).ObjectAt(lua, index));
			default: return false;
		}
	}

	// A table's elements (or a userdata holding the array) as T[]; numbers become T's numeric or enum type.
	internal static T[] ToArray<T>(IntPtr L, int index)
	{
		Lua lua = S(L);
		index = lua.AbsIndex(index);

		if (lua.Type(index) == LuaType.Nil)
			return null;

		if (lua.Type(index) != LuaType.Table)
			return (T[])GetNetObject(L, index, typeof(T[]));

		T[] array = new T[lua.RawLen(index)];

		for (int i = 0; i < array.Length; i++)
		{
			lua.RawGetInteger(index, i + 1);
			object value = GetVarObject(L, -1);
			lua.Pop(1);

			if (value is double && typeof(T).IsEnum)
				value = Enum.ToObject(typeof(T), (long)(double)value);
			else if (value is double && typeof(T).IsPrimitive)
				value = Convert.ChangeType(Math.Truncate((double)value), typeof(T));

			array[i] = (T)value;
		}

		return array;
	}

	static object GetTyped(IntPtr L, int index, LuaType type, string expected)
	{
		LuaType luaType = S(L).Type(index);

		if (luaType != type && luaType != LuaType.Nil)
			TypeError(L, index, expected);

		return GetVarObject(L, index);
	}

	static float[] GetFields(IntPtr L, int index, string names, string expected)
	{
		Lua lua = S(L);

		if (lua.Type(index) != LuaType.Table)
			TypeError(L, index, expected);

		index = lua.AbsIndex(index);
		float[] values = new float[names.Length];

		for (int i = 0; i < names.Length; i++)
		{
			lua.PushString(names[i].ToString());
			lua.RawGet(index);
			values[i] = (float)lua.ToNumber(-1);
			lua.Pop(1);
		}

		return values;
	}

	static void PushFields(Lua lua, string names, params float[] values)
	{
		lua.CreateTable(0, names.Length);

		for (int i = 0; i < names.Length; i++)
		{
			lua.PushString(names[i].ToString());
			PushNumber(lua, values[i]);
			lua.RawSet(-3);
		}
	}

	// Whole numbers go as Lua integers, so that scripts written for Lua 5.1 print 3, not 3.0.
	static void PushNumber(Lua lua, double d)
	{
		if (d == Math.Floor(d) && Math.Abs(d) < 9e15)
			lua.PushInteger((long)d);
		else
			lua.PushNumber(d);
	}

	static int Reference(Lua lua, int index)
	{
		lua.CheckStack(1);
		lua.PushCopy(index);
		return lua.Ref(LuaRegistry.Index);
	}

	static void TypeError(IntPtr L, int index, string expected)
	{
		LuaDLL.luaL_error(L, string.Format("bad argument #{0} ({1} expected, got {2})", index, expected, S(L).TypeName(index)));
	}

	object ObjectAt(Lua lua, int index)
	{
		if (lua.Type(index) != LuaType.UserData || lua.GetMetaField(index, "__csobj") == LuaType.Nil)
			return null;

		lua.Pop(1);
		return objects[Marshal.ReadInt32(lua.ToUserData(index))];
	}

	// The same live object always comes back as the same userdata; its metatable is the one registered for its type or nearest base.
	void PushUserdata(IntPtr L, Lua lua, object o)
	{
		int meta = ResolveMeta(L, o.GetType());
		int slot;
		lua.RawGetInteger(LuaRegistry.Index, userdataCache);

		if (slots.TryGetValue(o, out slot))
		{
			if (lua.RawGetInteger(-1, slot) == LuaType.UserData)
			{
				lua.Remove(-2);
				return;
			}

			lua.Pop(1);
		}
		else
		{
			slot = freeSlots.Count > 0 ? freeSlots.Pop() : objects.Count;

			if (slot == objects.Count)
				objects.Add(o);
			else
				objects[slot] = o;

			slots[o] = slot;
		}

		Marshal.WriteInt32(lua.NewUserData(sizeof(int)), slot);
		lua.RawGetInteger(LuaRegistry.Index, meta == 0 ? objectMeta : meta);
		lua.SetMetaTable(-2);
		lua.PushCopy(-1);
		lua.RawSetInteger(-3, slot);
		lua.Remove(-2);
	}
}
