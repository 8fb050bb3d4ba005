// Message structs the message classes send, laid out as the readers of the replies expect.
using System;
using System.Runtime.InteropServices;

namespace msg
{
    // 世界boss: a request carries only its action
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WBOSS_HP
    {
        public MsgHead msgHead;
        public ushort usAction;
    }

    // Lua数据: len bytes of content are sent, the rest of the array is cut off by usSize
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_LUA_DATA
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] content;
    }

    // 占领矿
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WM_MINE_OCCUPY
    {
        public MsgHead msgHead;
        public ushort usAction;
        public int id;
        public byte ret;
    }

    // 主城玩家行走
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_WALK_POS_PLAYER
    {
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 userID;
        public int posX;
        public int posY;
        public int posZ;
    }

    // 开始战斗
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK_START
    {
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 userID;
        public Int64 creatureID;
    }
}
