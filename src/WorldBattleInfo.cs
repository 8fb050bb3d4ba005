/*
 * Plain data record for one world-battle participant: identity, level, VIP, hit points, position,
 * camp and crystal.
 */
using UnityEngine;


public class WorldBattleInfo
{
    public long userId;
    public string userName;
    public ushort userLev;
    public ushort userVip;
    public long userHp;
    public long userMaxHp;
    public int posX;
    public int posY;
    public int posZ;
    public int camp;
    public int crystal;
}
