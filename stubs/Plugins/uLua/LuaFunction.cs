// Stand-in for the uLua runtime (LuaInterface): C# handles on Lua functions and tables, held as registry references of the KeraLua state.
using System;
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
	public abstract class LuaBase : IDisposable
	{
		protected readonly IntPtr L;
		readonly LuaScriptMgr owner;
		int reference;

		protected LuaBase(IntPtr L, int reference)
		{
			this.L = L;
			this.reference = reference;
			owner = LuaScriptMgr.Get(L);
		}

		// A handle lost without Dispose is released by the manager's Update, on the thread that runs Lua.
		~LuaBase()
		{
			if (reference > 0)
				owner.lostRefs.Enqueue(reference);
		}

		public void Dispose()
		{
			if (reference > 0)
				owner.lua.Unref(LuaRegistry.Index, reference);
			reference = 0;
			GC.SuppressFinalize(this);
		}

		internal void Push(Lua lua)
		{
			lua.RawGetInteger(LuaRegistry.Index, reference);
		}
	}

	public class LuaFunction : LuaBase
	{
		internal LuaFunction(IntPtr L, int reference) : base(L, reference)
		{
		}

		public IntPtr GetLuaState()
		{
			return L;
		}

		// Pushes the traceback handler and the function; the arguments follow, then PCall(top, count).
		public int BeginPCall()
		{
			Lua lua = LuaScriptMgr.S(L);
			int top = lua.GetTop();
			lua.CheckStack(LuaScriptMgr.StackMargin);
			LuaScriptMgr.Get(L).PushHelper(lua, "traceback");
			Push(lua);
			return top;
		}

		public void PCall(int top, int count)
		{
			LuaScriptMgr.Get(L).ProtectedCall(LuaScriptMgr.S(L), count, -1, top + 1, top);
		}

		public object[] PopValues(int top)
		{
			int last = LuaScriptMgr.S(L).GetTop();
			object[] values = new object[last - top - 1];

			for (int i = 0; i < values.Length; i++)
				values[i] = LuaScriptMgr.GetVarObject(L, top + 2 + i);

			return values;
		}

		public void EndPCall(int top)
		{
			LuaScriptMgr.S(L).SetTop(top);
		}

		public object[] Call(params object[] args)
		{
			int top = BeginPCall();
			int count = args == null ? 0 : args.Length;
			LuaScriptMgr.S(L).CheckStack(count + LuaScriptMgr.StackMargin);

			for (int i = 0; i < count; i++)
				LuaScriptMgr.Push(L, args[i]);

			PCall(top, count);
			object[] values = PopValues(top);
			EndPCall(top);
			return values;
		}
	}

	public class LuaTable : LuaBase
	{
		internal LuaTable(IntPtr L, int reference) : base(L, reference)
		{
		}

		// Indexing honours the table's metatable, so it runs inside a protected call.
		public object this[object key]
		{
			// Only a getter in this stub, so assigning through the indexer does not compile,
			// unlike LuaInterface's LuaTable, whose indexer also sets the field.
			get { return Index(key); }
		}

		public ICollection Keys
		{
			get
			{
				Lua lua = LuaScriptMgr.S(L);
				List<object> keys = new List<object>();
				Push(lua);
				lua.PushNil();

				while (lua.Next(-2))
				{
					lua.Pop(1);
					keys.Add(LuaScriptMgr.GetVarObject(L, -1));
				}

				lua.Pop(1);
				return keys;
			}
		}

		public int Count
		{
			get
			{
				Lua lua = LuaScriptMgr.S(L);
				Push(lua);
				int count = (int)lua.RawLen(-1);
				lua.Pop(1);
				return count;
			}
		}

		public object rawget(string key)
		{
			Lua lua = LuaScriptMgr.S(L);
			Push(lua);
			lua.PushString(key);
			lua.RawGet(-2);
			object value = LuaScriptMgr.GetVarObject(L, -1);
			lua.Pop(2);
			return value;
		}

		public LuaFunction RawGetFunc(string key)
		{
			Lua lua = LuaScriptMgr.S(L);
			Push(lua);
			lua.PushString(key);
			lua.RawGet(-2);
			LuaFunction func = lua.Type(-1) == LuaType.Function ? (LuaFunction)LuaScriptMgr.GetVarObject(L, -1) : null;
			lua.Pop(2);
			return func;
		}

		public T[] ToArray<T>()
		{
			Lua lua = LuaScriptMgr.S(L);
			Push(lua);
			T[] array = LuaScriptMgr.ToArray<T>(L, lua.GetTop());
			lua.Pop(1);
			return array;
		}

		object Index(object key)
		{
			Lua lua = LuaScriptMgr.S(L);
			int top = lua.GetTop();
			LuaScriptMgr mgr = LuaScriptMgr.Get(L);
			mgr.PushHelper(lua, "index");
			Push(lua);
			LuaScriptMgr.Push(L, key);
			mgr.ProtectedCall(lua, 2, 1, 0, top);
			object value = LuaScriptMgr.GetVarObject(L, -1);
			lua.SetTop(top);
			return value;
		}
	}
}
