/*
 * Links a game unit to the minimap: it registers in Start, unregisters in OnDestroy, and reports
 * the unit's death, side and control state.
 */
using UnityEngine;

public class Pvp2MiniMapUnit : MonoBehaviour
{
    public Pvp2MiniMapUnitTypes unitType;
    public TextureEx icon;

    private GameUnit unit;

    /// <summary>
    /// All three flags read false when the object has no GameUnit.
    /// </summary>
    public bool isDead
    {
        get
        {
            return unit != null && unit.isDead;
        }
    }
    public bool isFriendly
    {
        get
        {
            return unit != null && unit.team == (int)CombatUnitTeams.MainPlayer;
        }
    }
    public bool isControlled
    {
        get
        {
            return unit != null && unit.isControlled;
        }
    }

    private void Start()
    {
        unit = GetComponent<GameUnit>();

        Pvp2MiniMap.RegisterMiniMapUnit(this);
    }

    private void OnDestroy()
    {
        Pvp2MiniMap.UnregisterMiniMapUnit(this);
        icon = null;
    }
}
