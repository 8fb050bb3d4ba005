using System.Runtime.InteropServices;

namespace msg
{
    // 世界boss
    public enum WBOSS_CMD
    {
        SWITCH = 1,
        HP,
        RANK,
        FIGHT_TIMELEFT, //战斗开始倒计时
        BEGIN_FIGHT, //战斗开始
        ENTER_SCENE = 7, //进入场景
        MY_RANK, //自己排名
        OTHER_RANK, //他人排名
        REVIVE_CD, //复活cd
        BOSS_LV,
        REENTER, //重新进入
        INSPIRE = 22, //鼓舞
    }


    //开关:
    // 世界boss开启、结束
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WBOSS_SWITCH
    {
        public MsgHead msgHead;
        public ushort usAction;
        public byte isopen;//1:开始 0：结束
    }




    //boss剩余时间: 单位(s)
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WBOSS_REMAINTIME
    {
        public MsgHead msgHead;
        public ushort usAction;
        public int timerepaireleft;//修复时间
        public int timeleft;		//剩余时间
    }
}
