/*
 * Carries Lua text over the game connection. Outgoing text is packed into MSG_ACTION_LUA_DATA
 * under LUAINTER and sent at once. Incoming messages branch on their action: whole text goes to
 * WebRequest.ToLuaProcess, split text is gathered in a static buffer until its end piece arrives,
 * and JSON payloads are decoded and passed to the Lua function ProcessTcpJsonMsg.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using msg;
using LuaInterface;

namespace msg
{
	public class CMsgToLua : CMsg
	{
        /// <summary>
        /// Fetched by name on the first JSON message, then reused for every later one by all
        /// instances.
        /// </summary>
        static LuaFunction luaProcess = null;

		public CMsgToLua()
		{
			this.Init();
		}

        /// <summary>
        /// Static so that pieces handled by different instances join up. Any number of start pieces
        /// append to it, and only an end piece forwards and empties it: start ab, start cd, end ef
        /// forwards abcdef.
        /// </summary>
        static string msgLua = string.Empty;

        static public void SendFromLua(String lua)
        {
            CMsgToLua msg = new CMsgToLua();
            msg.CreateFromLua(lua);
            msg.SendMsg();
        }

        public Boolean CreateFromLua(String lua)
        {
            MSG_ACTION_LUA_DATA msgToLua = new MSG_ACTION_LUA_DATA();
            msgToLua.content = new byte[2048];

            msgToLua.msgHead.usType = (ushort)MsgType.LUAINTER;
            msgToLua.msgHead.usSize = (UInt16)Marshal.SizeOf(msgToLua);

            msgToLua.usAction = (ushort)LUACMD.CMD_Lua;

            byte[] bytes = Encoding.UTF8.GetBytes(lua);
            // Text over 2048 UTF-8 bytes makes CopyTo throw.
            bytes.CopyTo(msgToLua.content, 0);
            msgToLua.len = (UInt16)bytes.Length;
            // Trims the size to the bytes used: for abc it is 2056 - (2048 - 3) = 11, that is 4
            // head + 2 action + 2 len + 3 text.
            msgToLua.msgHead.usSize -= (ushort)(2048 - msgToLua.len);
            if (!this.ConvertStruct(msgToLua))
            {
                return false;
            }

            return true;
        }

		public override void Process()
		{
			ParseShort();
			ParseShort();
			
            Int16 usAction = ParseShort();
           
			switch (usAction)
			{
			case (Int16)LUACMD.CMD_Lua:
				{
					Int16 len = ParseShort();
					String lua = ParseString(len);
					WebRequest.ToLuaProcess(lua);
				}
				break;
            case (Int16)LUACMD.LUA_CMD_SUB_START:
            {
	                Int16 len = ParseShort();
	                String lua = ParseString(len);
	                msgLua += lua;
            }
            break;
            case (Int16)LUACMD.LUA_CMD_SUB_END:
            {
                Int16 len = ParseShort();
                String lua = ParseString(len);
                msgLua += lua;
                WebRequest.ToLuaProcess(msgLua);
                msgLua = string.Empty;
            }
            break;  
            case (Int16)LUACMD.CMD_Lua_TCPJSON:
                {
                    Int16 len = ParseShort();
                    String strRecieved = WebRequest.DecodeResponseLua(GetBytes(len));
                    ProcessMsg(strRecieved);                    
                }
                break;
            }
		}

        static void ProcessMsg(string Recieved)
        {
            if (luaProcess == null)
            {
                luaProcess = Singleton<LuaScriptMgr>.Instance.GetLuaFunction("ProcessTcpJsonMsg");
            }
            luaProcess.Call(Recieved);
        }
    }
}
