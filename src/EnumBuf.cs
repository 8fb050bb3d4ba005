// The buffs a multiplayer buff message names (MultiPlayerBuffs), and Show, the state that applies an effect.
public enum EnumBuf
{
    Stunned,
    Frozen,
    Wind,
    Shield,
    Show = 1,
}
