/*
 * Chat layout packed with no padding. MsgChat fills it to send, and reads received chat in the
 * same field order.
 */
using System;
using System.Runtime.InteropServices;


namespace msg
{
    // 聊天

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_CHAT_DATA
    {
        public MsgHead msgHead;
        public ushort usAction;
        public long target;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string name;
        public byte channel;
        public int sendTime;
        public int sendIndex;
        /// <summary>
        /// Number of content bytes in use, at most 512.
        /// </summary>
        public ushort len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public Byte[] content;
    }
}
