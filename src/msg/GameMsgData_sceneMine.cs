/*
 * Declares the mine-war and world-battle action codes, an occupy-switch message and the mine-list
 * message. WB_ACTION_CMD repeats the mine codes 20–29 that WBMIME_ACTION_CMD also holds, and 24 is
 * absent in both, so a value decodes to the same name through either enum. The list message is a
 * count followed by mine records of four Int32 fields, 16 bytes each.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    // 矿战
    public enum WB_ACTION_CMD
    {
        WB_CMD_CAMP_DAMAGE=9, //阵营输出
        WB_CMD_MY_DAMAGE=10, //个人伤害
        WB_CMD_BOSS_START=11,
        WB_CMD_ENEMY=12, //敌人
        WB_CMD_DIE=13, //死亡

        WB_MONSTER_HP=14, //时实血量

        WB_CMD_FRIEND = 15, //队友
        WB_CMD_HOLD=16, // 占领
        WMINE_CMD_ACTIVITY = 20,
        WMINE_CMD_MINE_LIST = 21,
        WMINE_CMD_MINE = 22,
        WMINE_CMD_OCCUPY = 23,
        WMINE_CMD_OCCUPY_BREAK = 25,
        WMINE_CMD_OCCUPY_SUCCESS = 26,
        WMINE_CMD_SCORE = 27,
        WMINE_CMD_OVER = 28,
        WMINE_CMD_CLEAR=29,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WB_HOLD
    {
        public MsgHead msgHead;
        public ushort usAction;
        /// <summary>
        /// One byte, so it holds 0–255.
        /// </summary>
        public byte  bSwitch;
    }


    public enum WBMIME_ACTION_CMD
    {
        WMINE_CMD_ACTIVITY = 20,
        WMINE_CMD_MINE_LIST = 21,
        WMINE_CMD_MINE=22,
        WMINE_CMD_OCCUPY = 23,
        WMINE_CMD_OCCUPY_BREAK= 25,
        WMINE_CMD_OCCUPY_SUCCESS= 26,
        WMINE_CMD_SCORE = 27,
        WMINE_CMD_OVER = 28,
        WMINE_CMD_CLEAR=29,
    }

    // 开始狩龙 活动活动
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WM_MINE_INFO
    {
        //矿id 	int
        private Int32  id;
        //阵营	Int
        private Int32  camp;
        //倒计时.s    Int
        private Int32  sec;
        //最大值  Int
        private Int32  max;
    }
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WM_MINE_LIST
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort len;
        /// <summary>
        /// SizeConst = 1 makes marshaling read or write exactly one WM_MINE_INFO (16 bytes)
        /// whatever len holds; any further records would lie past the end of this struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public WM_MINE_INFO[] info;
    }
}
