/*
 * Mirrors PvP2 units onto a minimap texture. Units add themselves to a static list shared by every
 * minimap instance. Each frame Update keeps one icon per listed unit in a dictionary and picks its
 * prefab from the unit's type, side, death and control state. It re-creates the icon when that
 * choice changes and places it by scaling the unit's world x and z from mapRegion onto the
 * background size. Icons whose units have left the list are destroyed and forgotten in the same
 * pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pvp2MiniMap : MonoBehaviour
{
    /// <summary>
    /// The world-space area shown by the map: its x range matches world x and its y range matches
    /// world z. It is static and set from outside this class.
    /// </summary>
    public static Rect mapRegion;
    private static List<Pvp2MiniMapUnit> miniMapUnits = new List<Pvp2MiniMapUnit>();
    public UITexture mapBackground;

    public Pvp2MiniMapUnitIcon mySpawnerIcon;
    public Pvp2MiniMapUnitIcon enemySpawnerIcon;
    public Pvp2MiniMapUnitIcon myFlagIcon;
    public Pvp2MiniMapUnitIcon enemyFlagIcon;
    public Pvp2MiniMapUnitIcon myTowerIcon;
    public Pvp2MiniMapUnitIcon enemyTowerIcon;
    public Pvp2MiniMapUnitIcon myWarriorIcon;
    public Pvp2MiniMapUnitIcon enemyWarriorIcon;
    public Pvp2MiniMapUnitIcon myControlWarriorIcon;
    public Pvp2MiniMapUnitIcon deadWarriorIcon;
    public Pvp2MiniMapUnitIcon mySoliderIcon;
    public Pvp2MiniMapUnitIcon enemySoliderIcon;

    private Dictionary<Pvp2MiniMapUnit, MiniMapUnitIconEntry> icons = new Dictionary<Pvp2MiniMapUnit, MiniMapUnitIconEntry>();

    /// <summary>
    /// Pairs the live icon with the prefab it was made from so a change of prefab can be detected;
    /// icon stays null while the prefab is null.
    /// </summary>
    private class MiniMapUnitIconEntry
    {
        public Pvp2MiniMapUnitIcon icon;
        public Pvp2MiniMapUnitIcon lastIconPrefab;
    }

    public static void RegisterMiniMapUnit(Pvp2MiniMapUnit u)
    {
        // Duplicate registrations are ignored, so each unit is listed once and a single Remove
        // takes it out.
        if (miniMapUnits.FindIndex(t => t == u) == -1)
        {
            miniMapUnits.Add(u);
        }
    }

    public static void UnregisterMiniMapUnit(Pvp2MiniMapUnit u)
    {
        miniMapUnits.Remove(u);
    }

    public static void ClearMiniMap()
    {
        miniMapUnits.Clear();
    }

    /// <summary>
    /// Dead spawners, flags, towers and Solider units get no icon, while dead warriors switch to
    /// deadWarriorIcon. Friendly controlled warriors use myControlWarriorIcon. Unlisted types also
    /// return null.
    /// </summary>
    private Pvp2MiniMapUnitIcon GetIconPrefab(Pvp2MiniMapUnit unit)
    {
        switch (unit.unitType)
        {
            case Pvp2MiniMapUnitTypes.Spawner:
                if (unit.isDead)
                {
                    return null;
                }
                return unit.isFriendly ? mySpawnerIcon : enemySpawnerIcon;
            case Pvp2MiniMapUnitTypes.Flag:
                if (unit.isDead)
                {
                    return null;
                }
                return unit.isFriendly ? myFlagIcon : enemyFlagIcon;
            case Pvp2MiniMapUnitTypes.Tower:
                if (unit.isDead)
                {
                    return null;
                }
                return unit.isFriendly ? myTowerIcon : enemyTowerIcon;
            case Pvp2MiniMapUnitTypes.Warrior:
                if (unit.isDead)
                {
                    return deadWarriorIcon;
                }
                return unit.isFriendly ? (unit.isControlled ? myControlWarriorIcon : myWarriorIcon) : enemyWarriorIcon;
            case Pvp2MiniMapUnitTypes.Solider:
                if (unit.isDead)
                {
                    return null;
                }
                return unit.isFriendly ? mySoliderIcon : enemySoliderIcon;
        }

        return null;
    }

    private void Update()
    {
        if (miniMapUnits.Count == 0)
        {
            return;
        }

        // Iterating a copy means registrations or removals on the shared list during the loop
        // cannot break the enumeration.
        foreach(var item in miniMapUnits.ToArray())
        {
            Pvp2MiniMapUnit unit = item;

            MiniMapUnitIconEntry entry = null;
            // A newly seen unit always gets an entry, even with a null prefab, so a later non-null
            // prefab is handled by the change branch below.
            if (!icons.TryGetValue(unit, out entry))
            {
                entry = new MiniMapUnitIconEntry();
                Pvp2MiniMapUnitIcon iconPrefab = GetIconPrefab(unit);
                if (iconPrefab != null)
                {
                    entry.icon = Instantiate(iconPrefab) as Pvp2MiniMapUnitIcon;
                    entry.icon.transform.AttachTo(mapBackground.transform);
                    if (entry.icon.foreground != null && unit.icon != null)
                    {
                        entry.icon.foreground.MainTexture = unit.icon;
                    }
                }

                entry.lastIconPrefab = iconPrefab;

                icons[unit] = entry;
            }
            else
            {
                Pvp2MiniMapUnitIcon iconPrefab = GetIconPrefab(unit);
                // Comparing prefab references catches state changes such as a warrior dying or
                // gaining control; the old icon is destroyed before the new one is made.
                if (iconPrefab != entry.lastIconPrefab)
                {
                    if (entry.icon != null)
                    {
                        Destroy(entry.icon.gameObject);
                        entry.icon = null;
                    }

                    if (iconPrefab != null)
                    {
                        entry.icon = Instantiate(iconPrefab) as Pvp2MiniMapUnitIcon;
                        entry.icon.transform.AttachTo(mapBackground.transform);
                        if (entry.icon.foreground != null && unit.icon != null)
                        {
                            entry.icon.foreground.MainTexture = unit.icon;
                        }
                    }

                    entry.lastIconPrefab = iconPrefab;
                }
            }

            if (entry.icon != null)
            {
                // The unit's offset from the region centre is turned into a fraction of half the
                // region size, then scaled by half the background size. For example, centre x 0,
                // width 200 and unit x 50 give 0.5, and a 400-wide background puts the icon at x
                // 100. Units outside the region land beyond the background edge.
                float percentX = (unit.transform.position.x - mapRegion.center.x) / (mapRegion.width / 2);
                float percentY = (unit.transform.position.z - mapRegion.center.y) / (mapRegion.height / 2);

                float posX = percentX * (mapBackground.width / 2);
                float posY = percentY * (mapBackground.height / 2);

                entry.icon.transform.localPosition = new Vector3(posX, posY, 0);
            }
        }

        //　移除不再显示的单位
        var existIcons = new HashSet<Pvp2MiniMapUnit>(icons.Keys);
        // Keys still in the dictionary but no longer registered are the units whose icons must go.
        existIcons.ExceptWith(miniMapUnits);
        foreach (var item in existIcons)
        {
            Pvp2MiniMapUnit unit = item;

            MiniMapUnitIconEntry entry = null;
            if (icons.TryGetValue(unit, out entry))
            {
                entry.lastIconPrefab = null;
                if (entry.icon != null)
                {
                    Destroy(entry.icon.gameObject);
                    entry.icon = null;
                }
            }

            icons.Remove(unit);
            
        }
        
        
    }
}
