/*
 * Declares the character-info action codes and two messages. One carries a character's identity,
 * level and position, and the other its avatar appearance. Both pack at one-byte alignment after
 * MsgHead, so each field sits at a fixed offset.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    //角色信息
    public enum PLAYER_INFO_CMD
    {
        /// <summary>
        /// Codes 2–5 and 13 are not assigned in this enum.
        /// </summary>
        PLAYER_INFOS_DATA = 1,		 //角色数据
        PLAYER_INFOS_AVATAR = 6,		 //改变角色模型
        PLAYER_INFOS_AVATAR_CHANGE = 7,  //改变角色模型信息命令
        MONSTER_INFO_DATA = 8,		 //怪物数据
        HP_ATTR = 9,
        ROLE_CMD_RELIVE = 10, //复活命令
        ROLE_BATTLE_AVATAR = 11,  //角色改变模型
        ROLE_BATTLE_INFO=12, //角色改变属性
        ROLE_CMD_RELIVE_NEW=14,//新版复活
        ROLE_CMD_MAX_HP=15,

    };

    [Serializable]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_PLAYER_INFO_DATA
    {
        /// <summary>
        /// The payload after the head is 2 + 8 + 32 + 2 + 4 + 4 = 52 bytes.
        /// </summary>
        public MsgHead msgHead;
        public ushort usAction;
        public long userID;		//角色ID
        /// <summary>
        /// Always 32 bytes on the wire; one goes to the terminator, which leaves 31 for the name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string name;		//角色名(UTF8)
        public ushort usLv;
        public int posX; //位置
        public int posZ; //位置
    };

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_PLAYER_INFO_AVATA
    {
        public MsgHead msgHead;
        public ushort usAction;
        public long userID;	  //角色ID
        public int cardIndex;                 //武将ID
        public ushort cardStarLv;  //武将星级
        public ushort itemCardStarLv;  //武将突破等级
        public int title;
        public int wing;
        public AvatarIDs avatarIDs;
    };

}
