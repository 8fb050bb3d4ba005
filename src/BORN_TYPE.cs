
/// <summary>
/// Spawn modes are numbered from 1, so default(BORN_TYPE), which is 0, matches no member.
/// </summary>
public enum BORN_TYPE
{
    Idle = 1,
    Appear = 2,
    Scene=3,
}
