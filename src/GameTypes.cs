/*
 * Holds shared game enums and fixed-layout structs for player, avatar and technology data. The
 * structs use sequential layout with Pack = 1, so marshaling writes fields in declared order with
 * no padding between them. Strings are marshaled as fixed-size inline buffers.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Eight ushort equipment ids with no padding take exactly 16 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AvatarIDs
{
    public ushort usHelm;
    public ushort usArmor;
    public ushort usGlove;
    public ushort usBoot;
    public ushort usRweapon;
    public ushort usLweapon;
    public ushort usbelt;
    public ushort uscloak;
}

public enum ChatChannelType
{
    Whisper,
    Guild,
    World,
    Notice,
    All,
    GVE,
    Team,
    Universe,
    UniServer,
    ServerGroup,
}

/// <summary>
/// Backed by byte, so values fit 0 to 255 and convert directly to and from a byte; here they run
/// from 0 to 14.
/// </summary>
public enum CityBuildingType : byte
{
    FriendBoss,
    TreasureStageGoldExp,
    TreasureStageEquipWeapon,
    PK,
    Shop,
    Mail,
    Bag,
    Pve,
    Wingtower,
    Crusade,
    Moba,
    Union,
    Challenge,
    Talk,
    WBMime,
}

public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE,
}

public interface ILuaWrap
{
    void Register();
}

public enum LEVEL_CITY
{
    CITY = 1,
    HOME = 2,
    REP = 3,
}

public enum LOGINCMD
{
    LOGINCMD_LOGINGS = 1,
    LOGINCMD_ENERGAME = 3,
    LOGINCMD_CLIENTREADY = 4,
    LOGINCMD_SERVEROK = 5,
    LOGINCMD_KICK_PLAYER = 7,
    KEEP_ALIVE = 13,
    CREATEROLE = 21,
    CREATETEAM = 23,
    RESETNAME = 24,
}

public enum LUACMD
{
    CMD_Lua = 1,
    CMD_FromLua = 2,
    LUA_CMD_SUB_START = 3,
    LUA_CMD_SUB_END = 4,
    CMD_Lua_TCPJSON = 11,
}

/// <summary>
/// No member uses 5 or 17, so those numbers never map to a named level.
/// </summary>
public enum LevelTypes
{
    None = 0,
    Stage = 1,
    FirendBoss = 2,
    Tournament = 3,
    WingTower = 4,
    TreasureStage = 6,
    GuideStage = 7,
    Crusade = 8,
    PvP2 = 9,
    GVE = 10,
    WorldBoss = 11,
    WorldStage = 12,
    PK = 13,
    PKBattle = 14,
    ClubStage = 15,
    Expedition = 16,
    Lua = 18,
}

public enum MessageBoxButtonTypes
{
    OK,
    OKCancel,
    AbortRetryIgnore,
    YesNoCancel,
    YesNo,
    RetryCancel,
    Retry,
    OKPay,
    JoinCancel,
    CancelOpen,
    GoClub,
    GoBag,
}

public enum MountCardTrainAttr
{
    damage,
    armor,
    maxHp,
    crit,
    dodge,
    none,
}

/// <summary>
/// Packed size is 116 bytes: 32 for the name buffer, 16 for two longs, 4 single bytes, 28 for seven
/// uints and 36 for nine ints.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PlayerBaseProperty
{
    /// <summary>
    /// ByValTStr with SizeConst 32 reserves 32 characters inline; with the default ANSI char set
    /// that is 32 bytes including the terminator, so at most 31 characters survive marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string StrName;
    public long m_id;
    public long idPartner;
    public byte ucProfession;
    public byte ucGender;
    public byte ucLv;
    public byte ucVipLv;
    public uint uiExp;
    public uint uiMaxExp;
    public uint uiMoney;
    public uint uiGold;
    public uint uiBindingGold;
    public uint uiCurVigour;
    public uint uiMaxVigour;
    public int lHP;
    public int lMP;
    public int lMaxHP;
    public int lMaxMP;
    public int uiGlory;
    public int nBrains;
    public int nGrowthRate;
    public int nHabitus;
    public int nPower;
}

/// <summary>
/// Two longs and eleven ints pack into 60 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PlayerFightProperty
{
    public long m_id;
    public long idPartner;
    public int m_lMaxHP;
    public int m_lMaxMP;
    public int m_lFight;
    public int m_lPhpAttck;
    public int m_lMagicAttack;
    public int m_lDefend;
    public int m_lMagicDefend;
    public int m_usHit;
    public int m_usEvade;
    public int m_usCRIT;
    public int m_usToughness;
}

public enum PointTypes
{
    Diamond = 1,
    Gold = 2,
    FameExp = 3,
    CrusadeCoin = 4,
    MaxPoint = 16,
}

public enum REP_CMD
{
    SIMULATE_WIN = 0,
    ENTER = 1,
    ENTER_SUCC = 2,
    ENTER_FAIL = 3,
    SUCC = 4,
    FAIL = 5,
    ACTIVITY_INFO = 7,
    ENTER_MULTI_REP = 17,
    /// <summary>
    /// ASK_WIN has no explicit value, so it follows ENTER_MULTI_REP and equals 18.
    /// </summary>
    ASK_WIN,
}

public enum SEX
{
    SEX_MALE = 1,
    SEX_FEMAILE = 2,
}

public enum STAR_CONDITION
{
    PASS = 1,
    PASS_INTIME = 2,
    MAIN_HP = 3,
    NO_DEATH = 4,
    TOWER_HP = 5,
    BOSS_INTIME = 6,
    COLLECTALL = 7,
    NO_GETDAMAGE = 8,
}

public enum StagePlayFlag
{
    Invalid,
    CanNotPlay,
    CanNotPlayAgain,
    CanPlay,
    Locked,
}

/// <summary>
/// None is -1, so default(StageTypes) is 0, which names no member.
/// </summary>
public enum StageTypes
{
    None = -1,
    Normal = 1,
    Elite = 2,
    Gold = 3,
    Exp = 4,
    Equip = 5,
    Weapon = 6,
    TimeLimit = 7,
}

/// <summary>
/// Sixteen byte-sized levels take 16 bytes in total.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TechnologyLevel
{
    public byte SpeedLevel;
    public byte LifeLevel;
    public byte NormalAtkLevel;
    public byte PiercingAtkLevel;
    public byte MagicAtkLevel;
    public byte HitLevel;
    public byte MissLevel;
    public byte CritLevel;
    public byte CritResLevel;
    public byte VertigoLevel;
    public byte VertigoResLevel;
    public byte WeakLevel;
    public byte WeakResLevel;
    public byte FreezeLevel;
    public byte FreezeResLevel;
    public byte AtkSpeedLevel;
}
