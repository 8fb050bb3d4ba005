/*
 * Declares the skill action codes and the messages for casting, hits, knockback, damage lists,
 * buff breaks, effect hits, cooldowns and special buffs. Every message struct except the
 * SkillDamage record opens with MsgHead and usAction. All of them pack at one-byte alignment. Hit
 * and damage messages pair a count field with a fixed 20-slot array, so their size on the wire
 * never changes with the number of targets.
 */
using System;
using System.Runtime.InteropServices;




namespace msg
{
    //技能
    public enum SKILL_CMD
    {
        CAST = 1,		//技能生效,播放动画
        HIT,			//技能命中
        HITFLY,		    //击飞命令
        HITBACK,		//技能击退
        DAMAGE,			//技能伤害
        EFFECTBUFF,		//施放buff
        ALIVE_OBJ,		//角色生命状态
        ADD_HP,			//加血
        BUFF_BREAK,		//中断BUFF
        MONSTER_HP_VALUE, //怪物真实血量

        /// <summary>
        /// Numbering continues from MONSTER_HP_VALUE = 10: ABSORB_DAMAGE is 11 and so on up to
        /// BUFF_DATA_NEW at 16, so the explicit CAST_NEW = 17 follows without a gap.
        /// </summary>
        ABSORB_DAMAGE, //吸收伤害
        TOUCH_BUFF,	//接触BUFF, 播放接触BUFF特效
        SKILL_BUFF,	//Skill_Buff 提前伤害
        COMBO_DATA, //技能combo数
       SKIL_CD, //技能cd
       BUFF_DATA_NEW,
       CAST_NEW=17,
       CMD_FUNNEL=18,
       CMD_DIE_FLAY =20, //死亡
        /// <summary>
        /// Codes 19 and 21–24 are unassigned; SPECIAL_BUFF takes 26 implicitly.
        /// </summary>
        SPECIAL_DAMAGE=25,
        SPECIAL_BUFF,
    };

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SKILL_CAST
    {
        /// <summary>
        /// The payload after the head is 2 + 8 + 8 + 4 + 12 + 12 + 8 + 1 = 55 bytes.
        /// </summary>
        public MsgHead msgHead;
        public ushort usAction;
        //技能施放
        public Int64 userID;			//角色ID
        public Int64 creatureID;
        public int idxskill;		//技能索引号
        public int vRotX;	//方向 取自技能回执
        public int vRotY;	//方向 取自技能回执
        public int vRotZ;	//方向 取自技能回执

        //起始位置X坐标  取自技能回执
        public int vPosX;
        //起始位置Y坐标  取自技能回执
        public int vPosY;
        //起始位置Z坐标  取自技能回执
        public int vPosZ;
        //目标者ID  取自技能回执;
        public Int64 pidTarget;
        //子弹分裂标识
        public Byte isSubSpell;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SKILL_HIT
    {
        public MsgHead msgHead;
        public ushort usAction;

        public Int64 idUser;			//技能释放者 
        public int idSkill;			//技能id
        /// <summary>
        /// Int16, so under Pack = 1 the following ints start two bytes later with no padding.
        /// </summary>
        public Int16 hitMode;		//死效方式
        public int param1;
        public int param2;
        public int param3;
        public int param4;
        public int vPosX;
        public int vPosY;
        public int vPosZ;
        public int numHit;

        /// <summary>
        /// Always 20 Int32 slots (80 bytes); numHit does not change the marshaled size, and the
        /// payload after the head is 128 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Int32[] vecHits;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SKILL_HIT_BACK
    {
        public MsgHead msgHead;
        public ushort usAction;

        public Int64 idUser;
        public int time; //时间
        public int dis; //距离
        public int vRotX;	//方向 取自技能回执
        public int vRotY;	//方向 取自技能回执
        public int vRotZ;	//方向 取自技能回执

        public int vPosX;  //坐标
        public int vPosY;  //坐标
        public int vPosZ;  //坐标
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SkillDamage
    {
        /// <summary>
        /// Each record is 8 + 4 + 8 + 4 = 24 bytes with no padding.
        /// </summary>
        public Int64 idbeattack;
        public int nDamage;
        public Int64 hp;
        public int hitresult;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SkillDamageList
    {
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 idskillcaster;		//技能攻击者 
        public int idxskill;			//技能id
        public Int16 hitMode;		//死效方式
        public int param1;
        public int param2;
        public int param3;
        public int param4;

        /// <summary>
        /// Count next to a fixed 20-entry array of 24-byte SkillDamage records, so 480 bytes are
        /// always sent; the payload after the head comes to 514 bytes.
        /// </summary>
        public ushort nNum;

        //报文长度变化了
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public SkillDamage[] vecSkillDamage;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SKILL_BUFF_BREAK
    {
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 creatureID;
        public int skillID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SKILLEFFECTBUFF_HIT
    {
        public MsgHead msgHead;
        public ushort usAction;

        public Int64 idUser;
        public int idSkill;
        public int idSpellEffect;
        public int numHit;

        /// <summary>
        /// Fixed at 20 slots, as in SKILL_HIT, whatever numHit holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public Int32[] vecHits;
    }

    //技能cd
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    internal struct SKILL_CD_DATA
    {
        /// <summary>
        /// Internal, so only code in this assembly can build or read it.
        /// </summary>
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 pid;
        public int idSkill;
        public int remain;
        public int CD;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    internal struct SPECIAL_BUFF_DATA
    {
        public MsgHead msgHead;
        public ushort usAction;
        public Int64 pid;
        public int idSkill;
        public int nTime;
        /// <summary>
        /// One byte at the end; the payload after the head is 2 + 8 + 4 + 4 + 1 = 19 bytes.
        /// </summary>
        public byte type;
    }

}
