/*
 * Packed login request layout: action, a 64-byte account, 24-byte time text and a 64-byte
 * checksum, then bInGame, which as a bool marshals to 4 bytes by default.
 */
using System;
using System.Runtime.InteropServices;

namespace msghttp
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct LOGIN_GAMESERVER
    {
        //0010
        public ushort usAction;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string StrAccount;
        //时间撮
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string strTime;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string StrCheckSum;
        public bool bInGame;
    }
}
