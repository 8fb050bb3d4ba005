using Galaxy;

public enum ATTACK_DIRECTION : int
{
    ATTACK_DIRECTION_RIGHT = 1,
    ATTACK_DIRECTION_LEFT = 2,
}
