/*
 * Connects the input component to Lua by registering a "LitUITouchLuaEvent" library whose methods
 * and fields are static callbacks that read from and write to the Lua stack. Register must run
 * before any script uses that name. Field getters take the instance from stack slot 1 and push one
 * value. Setters take the instance from slot 1 and the new value from slot 3. Instance members
 * first check that slot 1 holds a component and raise a Lua error otherwise. Static members ignore
 * the stack and read class-wide state of the component type.
 */
using LuaInterface;

/// <summary>
/// Holds no instance state; every callback is static and gets all of its input from the Lua state
/// pointer it receives.
/// </summary>
public class LitUITouchLuaEventWrap
{
	public LitUITouchLuaEventWrap()
	{
	}

	/// <summary>
	/// Cached so that GetClassType can push the same Type object on every call without evaluating
	/// typeof again.
	/// </summary>
	private static System.Type classType = typeof(LitUITouchLuaEvent);

	/// <summary>
	/// Builds the method and field tables and hands them to LuaScriptMgr under the global name
	/// "LitUITouchLuaEvent". Scripts can reach none of these callbacks until this has been called
	/// on the given state.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Lua method names mapped to callbacks. "__eq" is the Lua metamethod name, so the ==
		// operator on two wrapped components runs Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Send", Send),
			new LuaMethod("New", _CreateLitUITouchLuaEvent),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a Lua-visible member name with a getter and an optional setter. A null
		// setter makes that member read-only from Lua. Names are kept exactly as the component
		// spells them, because scripts index by these strings.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("MIN_STARTLONGPRESS_TIME", get_MIN_STARTLONGPRESS_TIME, null),
			new LuaField("MIN_DRAG_DISTANCE", get_MIN_DRAG_DISTANCE, null),
			new LuaField("enableLongPressOnDraging", get_enableLongPressOnDraging, set_enableLongPressOnDraging),
			new LuaField("enableDragOnLongPressing", get_enableDragOnLongPressing, set_enableDragOnLongPressing),
			new LuaField("touchMessage", get_touchMessage, set_touchMessage),
			new LuaField("clickMessage", get_clickMessage, set_clickMessage),
			new LuaField("longPressMessage", get_longPressMessage, set_longPressMessage),
			new LuaField("dragMesssage", get_dragMesssage, set_dragMesssage),
			new LuaField("hoverInMessage", get_hoverInMessage, set_hoverInMessage),
			new LuaField("hoverOutMessage", get_hoverOutMessage, set_hoverOutMessage),
			new LuaField("touchMessageOb", get_touchMessageOb, set_touchMessageOb),
			new LuaField("dragMesssageOb", get_dragMesssageOb, set_dragMesssageOb),
			new LuaField("_cardDragMode", get__cardDragMode, set__cardDragMode),
			new LuaField("currentAllHoverIns", get_currentAllHoverIns, null),
			new LuaField("currentDraging", get_currentDraging, null),
			new LuaField("currentTouching", get_currentTouching, null),
			new LuaField("isTouching", get_isTouching, null),
			new LuaField("isLongPressing", get_isLongPressing, null),
			new LuaField("dragStatus", get_dragStatus, null),
			new LuaField("touchInfo", get_touchInfo, null),
			new LuaField("lastDragingOffset", get_lastDragingOffset, null),
			new LuaField("lookingCamera", get_lookingCamera, null),
			new LuaField("isMouseOverIn", get_isMouseOverIn, null),
		};

		// MonoBehaviour is passed as the base type, so the registered library is tied to that
		// parent type rather than standing alone.
		LuaScriptMgr.RegisterLib(L, "LitUITouchLuaEvent", typeof(LitUITouchLuaEvent), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback marks these static methods as callable from the native Lua runtime. Each
	/// one returns the number of values it pushed onto the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLitUITouchLuaEvent(System.IntPtr L)
	{
		// luaL_error raises a Lua error instead of returning normally, so a script calling New
		// gets an error and never receives an instance.
		LuaDLL.luaL_error(L, "LitUITouchLuaEvent class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Pushes the cached System.Type so scripts can pass the component type to APIs that expect a
	/// Type, such as component lookups.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Reads the static constant directly; the stack is not inspected, so calling it through any
	/// instance or through the table gives the same value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MIN_STARTLONGPRESS_TIME(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LitUITouchLuaEvent.MIN_STARTLONGPRESS_TIME);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MIN_DRAG_DISTANCE(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LitUITouchLuaEvent.MIN_DRAG_DISTANCE);
		return 1;
	}

	/// <summary>
	/// Every instance getter follows this pattern: fetch slot 1, cast it, and if the result is
	/// null, raise an error worded by the Lua type of that slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enableLongPressOnDraging(System.IntPtr L)
	{
		// GetLuaObject maps the Lua value in slot 1 back to the object it wraps. The cast succeeds
		// only when that object is this component type or null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		// A null object means the script indexed something that does not wrap a live component.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 means the library table itself was indexed with an instance member
			// name, which is reported as an unknown member. Any other type is reported as indexing
			// nil.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableLongPressOnDraging");
			else
				LuaDLL.luaL_error(L, "attempt to index enableLongPressOnDraging on a nil value");
		}

		// Reached only with a non-null object, since both error branches above raise a Lua error.
		LuaScriptMgr.Push(L, obj.enableLongPressOnDraging);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enableDragOnLongPressing(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableDragOnLongPressing");
			else
				LuaDLL.luaL_error(L, "attempt to index enableDragOnLongPressing on a nil value");
		}

		LuaScriptMgr.Push(L, obj.enableDragOnLongPressing);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_touchMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name touchMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index touchMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.touchMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clickMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clickMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index clickMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.clickMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_longPressMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name longPressMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index longPressMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.longPressMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dragMesssage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dragMesssage");
			else
				LuaDLL.luaL_error(L, "attempt to index dragMesssage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.dragMesssage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hoverInMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hoverInMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index hoverInMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hoverInMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hoverOutMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hoverOutMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index hoverOutMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hoverOutMessage);
		return 1;
	}

	/// <summary>
	/// The observer references are pushed with PushObject rather than a typed Push overload, so Lua
	/// receives a wrapped object reference instead of a converted primitive.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_touchMessageOb(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name touchMessageOb");
			else
				LuaDLL.luaL_error(L, "attempt to index touchMessageOb on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.touchMessageOb);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dragMesssageOb(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dragMesssageOb");
			else
				LuaDLL.luaL_error(L, "attempt to index dragMesssageOb on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.dragMesssageOb);
		return 1;
	}

	/// <summary>
	/// Exposes the component's drag mode as whatever value Push produces for the enum type.
	/// set__cardDragMode expects the same enum back in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__cardDragMode(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name _cardDragMode");
			else
				LuaDLL.luaL_error(L, "attempt to index _cardDragMode on a nil value");
		}

		LuaScriptMgr.Push(L, obj._cardDragMode);
		return 1;
	}

	/// <summary>
	/// Static and read-only: the collection of current hover-in targets is pushed as an object, so
	/// scripts see the live collection reference rather than a Lua table copy.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAllHoverIns(System.IntPtr L)
	{
		LuaScriptMgr.PushObject(L, LitUITouchLuaEvent.currentAllHoverIns);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentDraging(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LitUITouchLuaEvent.currentDraging);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentTouching(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LitUITouchLuaEvent.currentTouching);
		return 1;
	}

	/// <summary>
	/// This and the other is*, drag, touch, offset and camera getters expose per-instance runtime
	/// state. They have no setters, so scripts can observe this state but not change it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isTouching(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isTouching");
			else
				LuaDLL.luaL_error(L, "attempt to index isTouching on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isTouching);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLongPressing(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isLongPressing");
			else
				LuaDLL.luaL_error(L, "attempt to index isLongPressing on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isLongPressing);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dragStatus(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dragStatus");
			else
				LuaDLL.luaL_error(L, "attempt to index dragStatus on a nil value");
		}

		LuaScriptMgr.Push(L, obj.dragStatus);
		return 1;
	}

	/// <summary>
	/// touchInfo goes through PushObject, like the observers, so it reaches Lua as a wrapped
	/// object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_touchInfo(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name touchInfo");
			else
				LuaDLL.luaL_error(L, "attempt to index touchInfo on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.touchInfo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastDragingOffset(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lastDragingOffset");
			else
				LuaDLL.luaL_error(L, "attempt to index lastDragingOffset on a nil value");
		}

		LuaScriptMgr.Push(L, obj.lastDragingOffset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lookingCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lookingCamera");
			else
				LuaDLL.luaL_error(L, "attempt to index lookingCamera on a nil value");
		}

		LuaScriptMgr.Push(L, obj.lookingCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isMouseOverIn(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isMouseOverIn");
			else
				LuaDLL.luaL_error(L, "attempt to index isMouseOverIn on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isMouseOverIn);
		return 1;
	}

	/// <summary>
	/// Setters mirror the getter null check on slot 1. Following the argument order of the Lua
	/// __newindex metamethod, slot 2 holds the member name and slot 3 holds the assigned value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enableLongPressOnDraging(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableLongPressOnDraging");
			else
				LuaDLL.luaL_error(L, "attempt to index enableLongPressOnDraging on a nil value");
		}

		// GetBoolean converts slot 3 to a C# bool before it is stored on the component.
		obj.enableLongPressOnDraging = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enableDragOnLongPressing(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableDragOnLongPressing");
			else
				LuaDLL.luaL_error(L, "attempt to index enableDragOnLongPressing on a nil value");
		}

		obj.enableDragOnLongPressing = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// The message-name setters replace the string the component uses when it sends the matching
	/// touch, click, long-press, drag or hover message. GetString reads the new name from slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_touchMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name touchMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index touchMessage on a nil value");
		}

		obj.touchMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clickMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clickMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index clickMessage on a nil value");
		}

		obj.clickMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_longPressMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name longPressMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index longPressMessage on a nil value");
		}

		obj.longPressMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dragMesssage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dragMesssage");
			else
				LuaDLL.luaL_error(L, "attempt to index dragMesssage on a nil value");
		}

		obj.dragMesssage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hoverInMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hoverInMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index hoverInMessage on a nil value");
		}

		obj.hoverInMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hoverOutMessage(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hoverOutMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index hoverOutMessage on a nil value");
		}

		obj.hoverOutMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	/// <summary>
	/// Observer setters accept only a MonoMessageObserver, because GetNetObject is asked for that
	/// type before the cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_touchMessageOb(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name touchMessageOb");
			else
				LuaDLL.luaL_error(L, "attempt to index touchMessageOb on a nil value");
		}

		// The result is stored as-is, so assigning nil from Lua passes through whatever
		// GetNetObject returns for nil.
		obj.touchMessageOb = (MonoMessageObserver)LuaScriptMgr.GetNetObject(L, 3, typeof(MonoMessageObserver));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dragMesssageOb(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dragMesssageOb");
			else
				LuaDLL.luaL_error(L, "attempt to index dragMesssageOb on a nil value");
		}

		obj.dragMesssageOb = (MonoMessageObserver)LuaScriptMgr.GetNetObject(L, 3, typeof(MonoMessageObserver));
		return 0;
	}

	/// <summary>
	/// Scripts must pass a boxed CardDragMode value, not a plain number. GetNetObject is asked for
	/// the enum type, and the result is unboxed by the cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__cardDragMode(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name _cardDragMode");
			else
				LuaDLL.luaL_error(L, "attempt to index _cardDragMode on a nil value");
		}

		// The unboxing cast throws if GetNetObject returns null or a different type, so an invalid
		// value fails here before any field changes.
		obj._cardDragMode = (LitUITouchLuaEvent.CardDragMode)LuaScriptMgr.GetNetObject(L, 3, typeof(LitUITouchLuaEvent.CardDragMode));
		return 0;
	}

	/// <summary>
	/// Forwards a script call such as comp:Send("name") to the component's own Send method and
	/// returns no values to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send(System.IntPtr L)
	{
		// Exactly two stack values are required: the instance from a colon call and the string
		// argument. A dot call that leaves out the instance fails this count.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetUnityObjectSelf fetches slot 1 as the receiver and is given the class name, which it
		// can use when reporting a wrong or missing self.
		LitUITouchLuaEvent obj = (LitUITouchLuaEvent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUITouchLuaEvent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Whatever Send does with the string happens inside the component; this wrapper only
		// passes it through.
		obj.Send(arg0);
		return 0;
	}

	/// <summary>
	/// Runs for == between two values that use this metatable. Both operands are required, and the
	/// result is pushed as a single Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null instead of
		// throwing, so mixed operand types still reach the comparison.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both sides are typed as UnityEngine.Object, so Unity's overloaded == is used. For
		// example, two Lua references to the same component give true, and a destroyed component
		// compares equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
