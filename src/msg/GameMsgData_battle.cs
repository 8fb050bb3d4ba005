using System;
using System.Runtime.InteropServices;

namespace msg
{
    //PK
    public enum PK_CMD
    {
        START = 1,			//开始战斗( PK_START)
        QUIT,				//战斗中退出( PK_QUIT)
        FINISH,				//战斗结束 ( PK_FINISH)
        RUN,//逃跑( PK_RUN)
        READY,
		SETLEADER = 7,			//设置队长( PK_SET_LEADER)	
        SWITCH		//切换武将 PK_MSG_SWITCH	
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK_QUIT
    {
        public MsgHead msgHead;
        public ushort usAction;	//	0x008D	命令
        public Int64 userID;		//	角色ID
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK_FINISH
    {
        public MsgHead msgHead;
        public ushort usAction;	//命令
        public ushort iswin;	//0:胜利 1:失败 2:逃跑
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK_RUN
    {
        public MsgHead msgHead;
        public ushort usAction;	//	0x002B	命令
        public Int64 userID;		//	角色ID
        public Int64 creatureID; //  
        public int run_id;	//0:成功 1:失败
    };
    
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PK_SWITCH
    {
        public MsgHead msgHead;
        public ushort usAction;//0x00B8	命令
        public Int64 userID;		//角色ID
        public Int64 warriorID; //要切换的武将ID
    };
}
