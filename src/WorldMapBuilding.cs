// A chapter of the world map standing in the city as a building, with its HUD marker.
using System.Collections.Generic;
using UnityEngine;

public class WorldMapBuilding : Doodad
{
    public HudTarget hudTarget;
    public string buildingName;
    public int idWorldMap;
    public string luaFunction;

    /// <summary>
    /// Buildings add themselves in Awake and remove themselves in OnDestroy. The loop below skips
    /// destroyed entries.
    /// </summary>
    static List<WorldMapBuilding> buildings = new List<WorldMapBuilding>();

    public static void ShowAllWorldMapBuilding(bool show)
    {
        foreach (WorldMapBuilding building in buildings)
        {
            if (building == null)
            {
                continue;
            }
            building.gameObject.SetActive(show);
            // The HUD object is toggled as well when it exists.
            if (building.hudTarget != null && building.hudTarget.hudObj != null)
            {
                building.hudTarget.hudObj.SetActive(show);
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        buildings.Add(this);
    }

    void OnDestroy()
    {
        buildings.Remove(this);
    }

    public override void Start()
    {
        base.Start();
        if (hudTarget != null)
        {
            // The marker gets this building as its panel parameter.
            hudTarget.hudPanelParam = this;
        }
    }

    public override void OnClick()
    {
        // A click runs the Lua UI function named in luaFunction and passes it this building.
        LuaSystem.Instance().RunUIScript(luaFunction, this);
    }
}
