// The rank of the creature last killed (FightMgr.curCreatorType, from CreatureTemplate.rank) that drops its
// gold as several coins.
public enum CreatorType
{
    MultiPlayer = 5,
    PVP,
}
