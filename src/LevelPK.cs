/*
 * A PK level that loads the scene numbered by its entry on start and returns to the city scene
 * when destroyed. It reports the combat result through the callback given at creation;
 * LevelPKScript calls OnFinishCombat when the fight ends.
 */
using UnityEngine;
using System;

public class LevelPK : LevelBase
{
    int entryLevelID;
    Action<bool, float, LevelPK> onFinishCallback;

    public LevelPK(int entry, int[] goalEntries, Action<bool, float, LevelPK> onFinish)
    {
        levelType = LevelTypes.PK;
        this.entryLevelID = entry;
        onFinishCallback = onFinish;
    }

    public static LevelPK current
    {
        get
        {
            return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelPK : null;
        }
    }

    public void OnFinishCombat(bool isWinner, float combatTime)
    {
        if (onFinishCallback != null)
        {
            onFinishCallback(isWinner, combatTime, this);
        }

        Debug.Log("OnFinish");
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
        // Entries of zero or below load nothing and return false.
        if (entryLevelID <= 0)
            return false;

        Scene.LoadScene(entryLevelID, onLoaded);
        return true;
    }

    /// <summary>
    /// Returns null for entries of zero or below, so callers must check the result.
    /// </summary>
    public static LevelPK Create(int entry, int[] goalEntries, Action<bool, float, LevelPK> onFinish)
    {
        if (entry <= 0)
        {
            return null;
        }

        return new LevelPK(entry, goalEntries, onFinish);
    }
}
