/*
 * Declares delegates and small structs that connect C# code to a native Lua state passed as
 * IntPtr: callbacks Lua can call, chunk reading, argument extraction and thread status codes.
 */
using System;
using System.Runtime.InteropServices;

namespace LuaInterface
{
    delegate object ExtractValue(IntPtr luaState, int stackPos);

    public interface ILuaGeneratedType
    {
        LuaTable __luaInterface_getLuaTable();
    }

    /// <summary>
    /// Cdecl lets this delegate be marshaled as a native C function pointer for Lua; the delegate
    /// object must stay referenced for as long as native code can call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

    struct LuaClassType
    {
        public Type klass;
        public Type[][] returnTypes;
    }

    public delegate int LuaFunctionCallback(IntPtr luaState);

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    struct MethodArgs
    {
        public int index;
        public ExtractValue extractValue;
        public bool isParamsArray;
        public Type paramsArrayType;
    }

    public delegate byte[] ReadLuaFile(string name);

    public struct ReaderInfo
    {
        public string chunkData;
        public bool finished;
    }
}
