/*
 * Defines message command codes and message structs for battle, chat, club and GVE traffic. Each
 * struct holding a MsgHead follows it with a ushort usAction, and the Pack = 1 structs keep their
 * fields adjacent in declared order.
 */
using System.Runtime.InteropServices;

namespace msg
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALIVE_OBJ_ID
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort nLen;
        /// <summary>
        /// Marshaled as exactly 30 inline longs, 240 bytes, whatever nLen holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public long[] ids;
    }

    public enum BATTLE_CMD
    {
        CMD_JOIN_ROOM = 1,
        CMD_BEGIN_BATTLE = 2,
        CMD_TRANS = 3,
        CMD_PLAYER_INFO = 4,
        CMD_EXIT_BATTLE = 5,
        CMD_BATTLE_OUTTIME = 6,
        CMD_KEEP_ALIVE = 10,
        CMD_BATTLE_END = 11,
        CMD_RELIFE = 13,
    }

    public enum BATTLE_SUB_CMD
    {
        SUB_CMD_PLAYEROK = 1,
        SUB_CMD_DIR = 2,
        SUB_CMD_EMIT = 3,
        SUB_CMD_CANCEL_DIR = 4,
        SUB_CMD_BUFF = 5,
        SUB_CMD_WEAK = 6,
        SUB_CMD_SYNCSKILL = 8,
    }

    /// <summary>
    /// Packed size is 66 bytes: one long, six ints, one ushort and a 32-character name buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BattleSoldier
    {
        public long iduser;
        public int id;
        public int idItemType;
        public int nLuckValue;
        public int nLifeValue;
        public int nAttackValue;
        public int nSpeedValue;
        public ushort posY;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string strName;
    }

    /// <summary>
    /// CHAT_CMD_CONSORTIA and CHAT_CMD_MAIN_WALL share 4, so the number alone cannot tell them
    /// apart and a switch cannot give both their own case.
    /// </summary>
    public enum CHAT_CMD
    {
        CHAT_CMD_PRIVATE = 2,
        CHAT_CMD_CONSORTIA = 4,
        CHAT_CMD_WORLD = 3,
        CHAT_CMD_MAIN_WALL = 4,
        CHAT_CMD_GVE = 5,
        CHAT_CMD_BULLETIN = 7,
        CHAT_CMD_OVER = 8,
        CHAT_DEVELOPMENT_BUILD = 9,
        CHAT_CMD_SERVER = 10,
        CHAT_CMD_TEAM = 11,
        CHAT_CMD_WB_CHAT = 12,
        CHAT_CMD_UNISERVER_CHAT = 13,
    }

    public enum CLUB_CMD
    {
        CLUB_BOSS_STAGE_CMD_HP = 2,
        CLUB_BOSS_STAGE_CMD_BOSS_LEAVE = 12,
    }

    /// <summary>
    /// Not marked for marshaling; the GameData arrays are managed references rather than inline
    /// buffers.
    /// </summary>
    public struct GAMEOVER_SCROE
    {
        public int camp1;
        public int score1;
        public GameData[] win;
        public int camp2;
        public int score2;
        public GameData[] lose;
    }

    /// <summary>
    /// Lacking Pack = 1, marshaling uses default alignment here, so padding may follow usAction;
    /// name is a 512-character inline buffer.
    /// </summary>
    public struct GM_CHAT_DATA
    {
        public MsgHead msgHead;
        public ushort usAction;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string name;
    }

    public enum GVE_CMD
    {
        START = 1,
        QUIT = 2,
        FINISH = 3,
        RUN = 4,
        READY = 5,
        GOGOGO = 6,
        SETLEADER = 7,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GVE_FINISH
    {
        public MsgHead msgHead;
        public ushort usAction;
        public ushort iswin;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GVE_GOGOGO
    {
        public MsgHead msgHead;
        public ushort usAction;
        public int nCurStage;
        public int nMaxStage;
        public int nTimeLimit;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GVE_QUIT
    {
        public MsgHead msgHead;
        public ushort usAction;
        public long userID;
    }

    /// <summary>
    /// After the header the body is 22 bytes: usAction 2, two longs 16 and run_id 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GVE_RUN
    {
        public MsgHead msgHead;
        public ushort usAction;
        public long userID;
        public long creatureID;
        public int run_id;
    }
}
