/*
 * Holds the game's shared constants: size limits for names, quests, items, pets and skill buttons,
 * fixed gameplay values, popup offset indices, status ids and building status flags. Most members
 * are compile-time constants, so other code gets their values baked in when it is compiled. The
 * popup offsets run from 0 to 5, and POS_OFFSET_MAX (6) is their count, so it can size an array
 * indexed by them.
 */
using UnityEngine;

public class CConstant 
{
	//士兵数量
	public const int SOLDIER_NUM = 4;

	//英雄技能造成的伤害数量
	public const int SKILLDAMAGE_NUM = 20;

	//英雄存活个数
	public const int GVEALIVE_NUM = 30;

	//称号上限
	public const int MAX_NAME = 32;

	/// <summary>
	/// This is a static field, not a const, so code can reassign it at runtime and every later
	/// reader sees the new name.
	/// </summary>
	public static string ANIMATION_WHIRLWIND = "Whirlwind";
	
	// 任务名元素个数上限
	public const int MAX_QUESTNAME = 16;
	
	// 任务描述元素个数上限
	public const int MAX_QUESTDESC = 100;
	
	// 道具名元素个数上限
	public const int MAX_ITEMNAME = 16;
	
	// 道具描述元素个数上限
	public const int MAX_ITEMDESC = 100;
	
	// 远程攻击最大距离
	public const float MAX_ATTACKRANGE = 3.0f;
	
	// 弹出框左上方偏移位置 
	public const int POS_OFFSET_LEFT_TOP =0;

	// 弹出框左方偏移位置
	public const int POS_OFFSET_LEFT =1;

	// 弹出框左下方偏移位置
	public const int POS_OFFSET_LEFT_BOTTOM =2;	

	// 弹出框右上方偏移位置
	public const int POS_OFFSET_RIGHT_TOP =3;	

	// 弹出框右方偏移位置
	public const int POS_OFFSET_RIGHT =4;

	// 弹出框右下方偏移位置
	public const int POS_OFFSET_RIGHT_BOTTOM =5;	

	// 弹出框偏移位置最大值
	public const int POS_OFFSET_MAX =6;

	// 宠物最大数量
	public const int MAX_PET =6;	
	
	// 宠物技能最大数量
	public const int MAX_SKILLBATTLE =3;
	
	// 技能按钮最大数量
	public const int MAX_UISKILLBTN = 11;	
	
	// 技能名称最大数
	public const int MAX_UISKILLNAME = 7;	

	// 战斗结算停顿时间
	public const int DELAY_SEC = 2;	
	
	// Alpha 暗
	public const float ALPHA_DARK = 0.165f;		

	// Alpha 亮
	public const float ALPHA_BRIGHT = 1.0f;		
	
	public const float ATTACK_MIN_DISTANCE = 1.0f;		

	// 状态
	public const int STATUS_WHIRLWIND = 1;								
	public const int STATUS_SKILLCOLDDOWN1 = 2;							
	public const int STATUS_SKILLCOLDDOWN2 = 3;							
	public const int STATUS_SKILLCOLDDOWN3 = 4;							
	public const int STATUS_DIZZY = 5;									
	public const int STATUS_BEATBACK = 6;								
	public const int STATUS_SELF_EXPLODE = 7;							
	public const int STATUS_HUDUN = 8;
	/// <summary>
	/// Status ids counting up from here sit far above the built-in ids 1 to 8, so the two ranges
	/// cannot collide.
	/// </summary>
	public const int STATUS_LUABEGIN = 10000;

	/// <summary>
	/// A value of 1 makes one grid unit equal one world unit.
	/// </summary>
	public const float GRIDUNIT_TO_WORLDUNIT = 1.0f;	

	public const int WARRIOR_BASESKILL	= 101;	
	public const int MAGIC_BASESKILL	= 201;	

	//Building related
	//....................................

    public const int BUILDING_STATUS_NONE        = -1;                       
	/// <summary>
	/// Apart from NONE and DESTROY, each status is a single bit, and bit 0 (value 1) is not used.
	/// WAITCONFIRM is 0 and has no bit set, so it can only be tested by equality. NONE is -1, which
	/// has every bit set, so a bitwise AND with it matches any flag.
	/// </summary>
	public const int BUILDING_STATUS_WAITCONFIRM = (0) ;
	public const int BUILDING_STATUS_BUILDING    = (1 << 1) ;
	public const int BUILDING_STATUS_PRODUCT     = (1 << 2) ;
	public const int BUILDING_STATUS_GAIN        = (1 << 3) ;
	public const int BUILDING_STATUS_SLAVE_WAR   = (1 << 4) ;
	public const int BUILDING_STATUS_SLAVE_IDLE  = (1 << 5) ;
	public const int BUILDING_STATUS_SLAVE_WORK  = (1 << 6) ;
	public const int BUILDING_STATUS_SLAVE_OCCUPY= (1 << 7) ;	
	/// <summary>
	/// 6 is BUILDING (2) plus PRODUCT (4), so a bitwise test for either of those flags also matches
	/// DESTROY.
	/// </summary>
	public const int BUILDING_STATUS_DESTROY     = (6);							//为了兼任破损筑物的特效

	public const int BUILDINGTYPE_GOLDTREE       = 54001;

	public const int PLAYER_WALK_RATE            = 10000;

	//....................................
}
