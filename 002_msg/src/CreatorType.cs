/*
 * The rank of the creature last killed (FightMgr.curCreatorType, from CreatureTemplate.rank) that
 * drops its gold as several coins. Ranks 0 to 4 are normal, elite, boss, invincible and building
 * (Creature); these follow them.
 */
public enum CreatorType
{
    MultiPlayer = 5,
    PVP,
}
