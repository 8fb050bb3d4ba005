/*
 * A PK battle level whose stage entry is resolved to a scene through Lua template data. That scene
 * loads on start, and the city scene loads on destroy.
 */
using UnityEngine;
using System;
using LuaInterface;

public class LevelPKBattle : LevelBase
{
    public int entryLevelID;

    public LevelPKBattle(int entry)
    {
        levelType = LevelTypes.PKBattle;
        this.entryLevelID = entry;
    }

    public static LevelPKBattle current
    {
        get
        {
            return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelPKBattle : null;
        }
    }

    protected override void OnStart()
    {
        LoadLevel();
    }

    protected override void OnEnd()
    {

    }

    protected override void OnDestroy(object param)
    {
        if (param == null)
            param = LeaveTypes.Leave;

        Scene.LoadScene(Scene.CITY_ID, delegate()
        {
        });
    }

    bool LoadLevel(Action onLoaded = null)
    {
        if (entryLevelID <= 0)
            return false;

        LuaTable templateData = TemplateLuaData.GetStageTemplateData(entryLevelID);

        // Stays 0 when no template exists for the entry, and scene 0 is then loaded.
        int sceneID = 0;

        if (templateData != null)
        {
            // Lua numbers arrive boxed as double, so the value is unboxed as double before
            // converting to int.
            sceneID = (int)(double)templateData["sceneEntries"];
        }

        Scene.LoadScene(sceneID, onLoaded);
        return true;
    }

    public static LevelPKBattle Create(int entry, int[] goalEntries)
    {
        if (entry <= 0)
        {
            return null;
        }

        return new LevelPKBattle(entry);
    }
}
