/*
 * Room info layout without padding: head, action, house id, uid, then name and sign as fixed ANSI
 * text of 32 and 33 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ROOM_INFO
    {
        public MsgHead msgHead;
        public ushort usAction;		
        public int idHouse;
        public Int64 nUid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string strName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string strSign;
    };
}
