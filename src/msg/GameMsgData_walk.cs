/*
 * Declares the walk action codes and the messages for position, scene change, position with
 * rotation, and logout. Each begins with MsgHead, usAction and an Int64 user ID, packed at
 * one-byte alignment, so a receiver can read that prefix before choosing the struct.
 */
using System;
using System.Runtime.InteropServices;

namespace msg
{
    // 命令
    public enum WALK_CMD
    {
        WALK_CMD_WALK_PLAYER = 2,		 
        WALK_CMD_WALK_LOGOUT = 3,		 
        WALK_CMD_WALK_CHANGE_SCENE = 4,	
        /// <summary>
        /// Implicit numbering from 4: ROLE_WALKTO is 5, and the codes run up to
        /// WALK_CMD_SKILL_STOP_IMMEDIATLY at 12.
        /// </summary>
        ROLE_WALKTO,   //角色行走
        ROLE_STOP, //停止行走
        ROLE_STOP_IMMEDIATLY, //停止行走,立即停止
        TANSLATE_POS,		//瞬移
        SYN_POS_TOSERVER,	//同步坐标到服务器
        WALK_REMOVE,		//Remove command 
        WALK_CMD_SKILL_MOVE,		//技能强制移动
        WALK_CMD_SKILL_STOP_IMMEDIATLY,	//技能强制停止
		BATTLE_ROLE_SHOW = 20,			//出场后,客户端播放
        /// <summary>
        /// Follows BATTLE_ROLE_SHOW = 20, so WALK_FLY is 21 and ROLE_WALKTONEW is 22.
        /// </summary>
        WALK_FLY,//飞行
        ROLE_WALKTONEW,   //角色行走新
    }


/* walk命令基类 */
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_WALK_POS
    {
        public MsgHead msgHead;
        public ushort usAction;	    //0031	命令
        public Int64 userID;			//角色ID
        public Int64 creatureID;
        public int posX;  //坐标
        public int posY;  //坐标
        public int posZ;  //坐标

        /// <summary>
        /// An int, not a byte; the payload after the head is 2 + 8 + 8 + 12 + 4 = 34 bytes.
        /// </summary>
        public int stop; //停止
    }
	/* 角色横跨场景 */
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_WALK_CHANGE_SCENE
    {
        public MsgHead msgHead;
        public ushort usAction;	    //0034	命令
        public Int64 userID;			//角色ID
        public int entry;
    }
	/* 角色位置与朝向发送协议 */
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_WALK_POS_EX
    {
        public MsgHead msgHead;
        public ushort usAction;	    //0031	命令
        public Int64 userID;			//角色ID
        public Int64 creatureID;

        public int posX;  //坐标
        public int posY;  //坐标
        public int posZ;  //坐标
        /// <summary>
        /// Rotation uses the same int type as position; the payload after the head is 42 bytes.
        /// </summary>
        public int rotX;  //朝向
        public int rotY;  //朝向
        public int rotZ;  //朝向
    }

	/* 玩家离开NPC程序 */
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_ACTION_WALK_POS_LOGOUT
    {
        public MsgHead msgHead;
        public ushort usAction;	    //0031	命令
        public Int64 userID;			//角色ID
    }
}
