/*
 * The buffs a multiplayer buff message names (MultiPlayerBuffs), and Show, the state that applies
 * an effect: 1, as FightMgr.ProcessFromTarget reads it.
 */
public enum EnumBuf
{
    Stunned,
    Frozen,
    Wind,
    Shield,
    Show = 1,
}
