


/// <summary>
/// Callback codes: NONE is zero, and no member takes 1 or 2.
/// </summary>
public enum CALLBACK_TYPE
{
    NONE				= 0,
    //战斗相关
    CHECK_HEROPOS = 3,
    MONSTER_DEAD = 4,
    SKILL_CAST = 5,
}
