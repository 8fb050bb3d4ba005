/*
 * Declares the shared headers and per-action messages for scene sub-actions. Each begins with
 * MsgHead and usAction, and every struct but MSG_INFO adds usSubAction, so a receiver can read
 * that common prefix before choosing the full struct. All except MSG_INFO pack at one-byte
 * alignment.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUB_HEAD
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
        /// <summary>
        /// A byte between two ushorts; with Pack = 1, usSubRound starts at offset 5 after the head,
        /// and the payload totals 7 bytes.
        /// </summary>
        public byte usRound;
        public ushort usSubRound;
    }

    /// <summary>
    /// Declared without StructLayout, so marshaling uses the default sequential layout with natural
    /// alignment rather than Pack = 1.
    /// </summary>
    public struct MSG_INFO
    {
        public MsgHead msgHead;
        public ushort usAction;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUBACTION_INFO
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUB_SYNC
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
        public int idBall;
        public int idSkill;
        public byte paramNum;
        /// <summary>
        /// Always ten ints (40 bytes), whatever paramNum holds; the payload after the head is 53
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] param;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUBACTION_BUFF
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;// Buff动作
        public byte born;    // 是否下场
        public int nType;	// Buff类型

        // 土遁发送位置数据
        public ushort posX;
        public ushort posY;
    }

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUBACTION_DIR
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
        public ushort rotate;	//朝向
        public byte isOffSkill;	//		1:表示关闭技能
        public int chargevalue;//遥感偏移值
    }

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUBACTION_PLAYEROK
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
        public Int64 idUser;	//玩家ID
    }

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_SUBACTION_WEAKINFO
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort usSubAction;
        public byte isBorn;
        /// <summary>
        /// A 64-byte ANSI field holding up to 63 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strWeakIndex;
    }
}
