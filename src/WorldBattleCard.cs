/*
 * Holds a player's world-battle camp, crystal count and safe-zone flag; every crystal assignment,
 * even of an unchanged value, fires onCryStalChange.
 */
using System;

/// <summary>
/// 世界战斗中玩家的状态：阵营、收集的水晶数、是否在安全区
/// </summary>
public class WorldBattleCard {
    public int camp;
    int _crystal;
    public int crystal {
        get { return _crystal; }
        set {
            _crystal = value;
            if (onCryStalChange != null) onCryStalChange();
        }
    }

    public bool isInSafeZone;
    public Action onCryStalChange;
}
