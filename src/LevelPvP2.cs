/*
 * Represents a PvP level. Create builds it from a positive entry scene ID, OnStart loads that
 * scene, and OnFinishCombat passes the win flag, the combat time and the level itself to the
 * callback given at construction.
 */
using UnityEngine;

public class LevelPvP2 : LevelBase
{
    event System.Action<bool, float, LevelPvP2> onFinishCallback;
    
    int entryLevelID;
    public LevelPvP2(int entry, int[] goalEntries, System.Action<bool, float, LevelPvP2> onFinish)
    {
        this.levelType = LevelTypes.PvP2;
        this.entryLevelID = entry;
        this.onFinishCallback = onFinish;
    }
    public void OnFinishCombat(bool isWinner, float combatTime)//战斗结束回调
    {
        // The callback is invoked only when one was supplied; the log line runs either way.
        if (onFinishCallback != null)
        {
            onFinishCallback(isWinner, combatTime, this);
        }
        Debug.Log("OnFinish");
    }
    protected override void OnStart()
    {
        //步一：载入环境
        this.LoadLevel();
    }
    protected override void OnEnd()
    {
    }
    protected override void OnDestroy(object param)
    {
    }
    bool LoadLevel(System.Action onLoaded = null)//加载关卡场景
    {
        // A non-positive ID means there is no scene data, so nothing is loaded and false is
        // returned.
        if (this.entryLevelID <= 0)
            return false;

        Scene.LoadScene(this.entryLevelID, onLoaded);
        return true;
    }

    public static LevelPvP2 Create(int entry, int[] goalEntries, System.Action<bool, float, LevelPvP2> onFinish)
    {
        if (entry <= 0) return null;//不存在指定数据

        return new LevelPvP2(entry, goalEntries, onFinish);
    }


}
