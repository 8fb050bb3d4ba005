// The club boss stage.
using LuaInterface;
using UnityEngine;

public class LevelClubStage : LevelBase
{
    public int entry;

    int bossCreatureId;
    Vector3 bossPos;
    Quaternion bossRotation;
    long bossId;
    int bossForce;
    float bossRange;
    /// <summary>
    /// This flag is true from SetTmpBossInfo until SpawnBoss consumes the stored values, so each
    /// announcement loads the boss at most once.
    /// </summary>
    bool bossPending;

    public LevelClubStage(int entry)
    {
        levelType = LevelTypes.ClubStage;
        this.entry = entry;
    }

    public static LevelClubStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelClubStage; }
    }

    public static LevelClubStage Create(int entry)
    {
        // An entry of zero or less yields no level, so callers must handle null.
        return entry <= 0 ? null : new LevelClubStage(entry);
    }

    public void SetTmpBossInfo(int creatureId, Vector3 pos, Quaternion rotation, long userId, int force, float range)
    {
        bossCreatureId = creatureId;
        bossPos = pos;
        bossRotation = rotation;
        bossId = userId;
        bossForce = force;
        bossRange = range;
        bossPending = true;
        // If the stage script is not active yet, the boss stays pending until SpawnBoss is called
        // later.
        if (LevelScript.Instance is LevelClubStageScript)
        {
            SpawnBoss();
        }
    }

    // brings in the boss the server announced, once
    public void SpawnBoss()
    {
        if (bossPending)
        {
            bossPending = false;
            CreatureLoader.LoadCreatureFromServer(bossCreatureId, bossPos, bossRotation, bossId, bossForce, bossRange);
        }
    }

    protected override void OnStart()
    {
        LuaTable templateData = TemplateLuaData.GetStageTemplateData(entry);
        // The template's sceneEntries value arrives as a Lua double and picks the scene. Without a
        // template the entry itself is used, so entry 5 with sceneEntries 12 loads scene 12.
        Scene.LoadScene(templateData != null ? (int)(double)templateData["sceneEntries"] : entry, () => { });
    }

    protected override void OnEnd()
    {
        // Lua is told of the win along with the elapsed time of the level.
        LuaSystem.Instance().CacheCall("OnBattleWin", ElapsedTime);
    }

    protected override void OnDestroy(object param)
    {
        // Leaving the stage always loads the city scene, whatever param holds.
        Scene.LoadScene(Scene.CITY_ID, () => { });
    }
}
