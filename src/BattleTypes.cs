/*
 * Declares the enums and small data types shared by battle code: teams, unit kinds, spell and
 * effect targeting, floating text styles, stat modifier fields, objectives, patrols and movement.
 * Many enums leave their values implicit, so their numbers follow declaration order from 0, while
 * others pin explicit numbers starting at 1 or below. The two structs only carry data: a
 * serializable group of transforms and a ranking entry.
 */
using UnityEngine;

public enum AllUnitType
{
    AllWarrior = 1,
    AllCreature = 2,
    BothWarriorAndCreature = 3,
}

public enum AutoDirection
{
    Horizontal = 1,
    Vertical = 2,
}

public enum CaptainSpellType
{
    SingleTarget = 1,
    Area = 2,
    AreaAtPosition = 3,
}

/// <summary>
/// Teams fall in numbered bands: PvP main players 11 to 15, PvP enemies 21 to 25 and two WB camps
/// at 31 and 32. Undefined is -1, so a fresh default(CombatUnitTeams) is MainPlayer (0), not
/// Undefined.
/// </summary>
public enum CombatUnitTeams
{
    Undefined = -1,
    MainPlayer = 0,
    PvpTargetPlayer = 1,
    Creature = 2,
    NeutralCreature = 3,
    Peace = 10,
    PvpMainPlayer1 = 11,
    PvpMainPlayer2 = 12,
    PvpMainPlayer3 = 13,
    PvpMainPlayer4 = 14,
    PvpMainPlayer5 = 15,
    PvpEnemy1 = 21,
    PvpEnemy2 = 22,
    PvpEnemy3 = 23,
    PvpEnemy4 = 24,
    PvpEnemy5 = 25,
    WBCamp1 = 31,
    WBCamp2 = 32,
}

public enum CreatureEffectControlType
{
    Delete,
    Activate,
    Deactivate,
}

public enum Creature_Type
{
    Normal,
    Elite,
    Boss,
    Invincible,
    Building,
}

public enum Effct_Type
{
    Enemy = 1,
    Caster = 2,
    CasterFriend = 3,
    Hit_Caster = 4,
    Hit_CasterFriend = 5,
    End_Caster = 6,
    End_CasterFriend = 7,
}

/// <summary>
/// None is 1 here, so the zero default is not None.
/// </summary>
public enum EnableClearType
{
    None = 1,
    Buff = 2,
    DeBuff = 3,
    Control = 4,
    Private = 5,
    BackUp = 6,
}

public enum Fight_Mode
{
    PVE,
    PVP,
    GVE,
    PK,
    PKBATTLE,
    SEAPVE,
}

public enum GameSpeedLayer
{
    CameraVibration,
    UltimateSpell,
    System,
    Spell,
}

/// <summary>
/// Values are implicit, so inserting a style shifts every later number; Heal is 5 now (Chat 0
/// through FriendCritInjury 4) and would become 6 after a new member placed above it.
/// </summary>
public enum GameUnitFloatingTextStyles
{
    Chat,
    EnemyInjury,
    EnemyCritInjury,
    FriendInjury,
    FriendCritInjury,
    Heal,
    Miss,
    Gold,
    RagePointInc,
    RagePointDec,
    Feather0,
    Feather1,
    Feather2,
    Item,
    HpInc,
    HpDec,
    DmgInc,
    DmgDec,
    ArmorInc,
    ArmorDec,
    CritInc,
    CritDec,
    DodgeInc,
    DodgeDec,
    SpeedInc,
    SpeedDec,
    HpStealInc,
    HpStealDec,
    ArmorReductionInc,
    ArmorReductionDec,
    CritDmgInc,
    CritDmgDec,
    DmgPowerInc,
    DmgPowerDec,
    DmgReductionInc,
    DmgReductionDec,
    Absorb,
    Immune,
    Frozen,
    Stun,
    Sleep,
    Entangling,
    Silence,
    Disorient,
    Thorn,
    Gas,
    Exp,
}

public enum Game_Mode
{
    View_X_Only = 1,
    View_360 = 2,
}

/// <summary>
/// Serializable so Unity can show and save the points array on components; copying the struct
/// copies the array reference, so both copies share one array.
/// </summary>
[System.Serializable]
public struct GroupPoint
{
    public Transform[] points;
}

public enum HIT_MODE
{
    NORMAL,
    FLY,
    BACK,
}

public enum Hero_Join
{
    Join_Seq = 1,
    Join_Together = 2,
    Not_Join = 3,
}

public enum HitResult
{
    Hit,
    Dodge,
    Crit,
    Pure,
    Extra,
}

public enum JOB_TYPE
{
    Physic,
    Magic,
}

public enum JudgeHighType
{
    Default,
    Judge,
    NotJudge,
    TooHigh,
    Local,
    Server,
    Judge_NON,
}

public enum MovementTypes
{
    Normal,
    NetNormal,
    Mount,
    Hanghai,
}

public enum NormalSpellType
{
    Default,
    Buff,
    Control,
    Heal,
}

public enum ObjAmbig
{
    None,
    U3dObj,
    NetObj,
    All,
}

/// <summary>
/// Numbering starts at 1, so the zero default matches no comparison.
/// </summary>
public enum ObjectiveCmpTypes
{
    Less = 1,
    LessEqual = 2,
    Equal = 3,
    Great = 4,
    GreatEqual = 5,
}

public enum ObjectiveTypes
{
    None,
    WarriorDead,
    KillCount,
    StagePlayTime,
    ComboHit,
    WarriorChange,
    KillMonsterById,
    KillMonsterByRef,
}

public enum PET_BATTLE_OP
{
    AUTO,
    FOLLOW,
}

public enum PVEMOBA_VIEW
{
    VIEW1,
    VIEW2,
}

public enum PVE_TYPE
{
    CanSwitchHero = 1,
    CanNotSwitchHero = 2,
}

public enum PassiveSpellTriggerEffectTarget
{
    Friendly,
    Enemy,
    FriendlyCheckEnemy,
}

public enum PatrolActions
{
    NextPoint,
    NextPointDelayed,
    TriggerAnimatorParam,
}

public enum PatrolTypes
{
    Loop,
    PingPong,
    RndPoint,
    Once,
}

/// <summary>
/// ADD and MUL fields mostly come in pairs per stat; values run from 0 in declaration order, so
/// MAX_HP_ADD is 0 and MAX_HP_MUL is 1, and reordering members changes the number behind each name.
/// </summary>
public enum PropModField
{
    MAX_HP_ADD,
    MAX_HP_MUL,
    DAMAGE_ADD,
    DAMAGE_MUL,
    ARMOR_ADD,
    ARMOR_MUL,
    CRIT_ADD,
    CRIT_MUL,
    DODGE_ADD,
    DODGE_MUL,
    SPEED_ADD,
    SPEED_MUL,
    HP_STEAL_ADD,
    HP_STEAL_MUL,
    ARMOR_REDUCTION_ADD,
    ARMOR_REDUCTION_MUL,
    CRIT_DMG_RATIO_ADD,
    DAMAGE_POWER_ADD,
    DAMAGE_REDUCTION_ADD,
    PHYSIC_DEFENCE_ADD,
    PHYSIC_DEFENCE_MUL,
    MAGIC_DEFENCE_ADD,
    MAGIC_DEFENCE_MUL,
    HIT_ADD,
    HIT_MUL,
    MAX_HP_MUL_WARRIOR,
    DAMAGE_MUL_WARRIOR,
    CRIT_MUL_WARRIOR,
    DODGE_MUL_WARRIOR,
    HIT_MUL_WARRIOR,
    PHYSIC_DEFENCE_MUL_WARRIOR,
    MAGIC_DEFENCE_MUL_WARRIOR,
}

public enum PropertyType
{
    Type_HP,
    Type_Damage,
    Type_Armor,
    Type_Critical,
    Type_CritDmg,
    Type_Dodge,
    Type_Speed,
    Type_Rage,
    Type_hpRechange,
    Type_hpStolen,
    Type_dmgUp,
    Type_dmgDown,
    Type_ArmorDec,
    Type_FightTime,
    Type_Cooldown,
    Type_Hit,
    Type_FinaldmgUp,
    Type_FinaldmgDown,
    Type_Resist,
    Type_PhysicDef,
    Type_MagicDef,
    Type_StormDefence,
    Type_StrategyDefence,
    Type_NaturalDefence,
    Type_CareerDefDec,
}

public enum Pvp2MiniMapUnitTypes
{
    Spawner,
    Flag,
    Tower,
    Warrior,
    Solider,
}

public enum SpellWarningType
{
    None,
    Friendly,
    Hostile,
}

public enum TotemTargetType
{
    Enemy,
    Friend,
}

public enum UNITCMD
{
    NONE,
    WALK,
    SKILL,
    SKILLDMG,
}

public struct WBOSS_RANK_NODE
{
    public float usDemage;
    public string name;
}
