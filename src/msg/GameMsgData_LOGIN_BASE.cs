/*
 * Declares the login action codes, the eLOGIN_RET result codes, a login request and its reply.
 * Both structs start with MsgHead and pack fields at one-byte alignment in declaration order, so
 * their byte image depends on field order and types.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    // 命令
    public enum LOGIN_CMD
    {
        LOGIN_CMD_LOGINGS = 1,
        LOGIN_CMD_RELOGINGS = 2,

        LOGIN_CMD_READY = 10,
        LOGIN_CMD_CLASH = 11,
    }

    internal enum eLOGIN_RET
    {
        LOGIN_SUCCESS = 0,//登录成功，断线重连
        LOGIN_FULL = 1, //场景人数已经满
        LOGIN_ILLEGAL = 2, //非法数据
        LOGIN_REPEAT = 3, //重复登录
         LOGIN_OTHER =4, //异地登录
    }

    // 角色登陆
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_LOGIN_INFO
    {
        public MsgHead msgHead;
        public ushort usAction;
        /// <summary>
        /// Fixed 64-byte field: one byte is the null terminator, so at most 63 ANSI characters are
        /// sent, and longer strings are cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strAccount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strVerify;
        public int sceneEntry;
        public int idserver;
    };


    // 角色返回
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_LOGIN_INFO_RET
    {
        public MsgHead msgHead;
        /// <summary>
        /// A single byte followed directly by the Int64, because Pack = 1 leaves no padding; the
        /// reply payload after the head is 9 bytes.
        /// </summary>
        public byte byRet;
        public Int64 userID;
    };

}
