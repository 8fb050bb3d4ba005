/*
 * Per-level MonoBehaviour that receives game-unit switch, spawn and death reports. The static
 * Report* methods route these to LevelSelector.CurLevelSript, which forwards them to the LevelBase
 * in LevelLoader.Instance.CurLevel. Update drives LevelBase.OnTimer about once a second until
 * FightMgr.IsGameOver. Instance points to the last script that woke and is cleared on destroy.
 */
using UnityEngine;

public class LevelScript : LevelScriptBase
{
    public static LevelScript Instance;

    public string VibrateOnEnd = "vibrate_14";

    private float updateInterval = 1f;
    /// <summary>
    /// Time of the last timer tick, seeded in Awake so the first tick comes about a second later.
    /// </summary>
    private float lastInterval;

    public bool isUseNewWarriorAI = false;

    protected override void Awake()
    {
        base.Awake();
        lastInterval = Time.time;
        Instance = this;
    }

    private void OnDestroy()
    {
        UnInit();
        Instance = null;
    }

    /// <summary>
    /// Detaches every direct child to the scene root. Children are collected first because
    /// reparenting inside the index loop would shift the remaining indices and skip children.
    /// </summary>
    public virtual void Init()
    {
        System.Collections.Generic.List<Transform> tmplist = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform t = gameObject.transform.GetChild(i);
            tmplist.Add(t);
        }
        tmplist.ForEach((Transform tmp) => { tmp.parent = null; });
    }

    public virtual void UnInit()
    {

    }

    public virtual void OnGameUnitSwitch(GameUnit old, GameUnit unit)
    {
        // The control flag moves from the old unit to the new one before the level hears of the
        // switch. The LevelBase call also requires a main player to exist.
        if (old != null)
        {
            old.isControlled = false;
        }
        if (unit != null)
        {
            unit.isControlled = true;
        }

        if (Player.mainPlayer != null && LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.OnGameUnitSwitch(old, unit);
        }
    }

    public virtual void OnGameUnitSpawn(GameUnit unit)
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.OnGameUnitSpawn(unit);
        }
    }

    public virtual void OnGameUnitDead(GameUnit unit)
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.OnGameUnitDead(unit);
        }
    }

    public virtual void OnLevelStart()
    {

    }

    public virtual void OnLevelEnd()
    {
        HideUI();
    }

    public virtual void ShowUI()
    {

    }

    public virtual void HideUI()
    {

    }

    protected override void Update()
    {
        base.Update();

        if (FightMgr.IsGameOver)
            return;

        float time = Time.time;
        // Fires only after more than updateInterval seconds and passes the real gap. With
        // lastInterval 10.0, a frame at 10.98 does nothing and one at 11.02 sends 1.02.
        if (time > lastInterval + updateInterval)
        {
            if (Player.mainPlayer != null)
            {
                if (LevelLoader.Instance.CurLevel != null)
                {
                    LevelLoader.Instance.CurLevel.OnTimer(time - lastInterval);
                }
            }
            lastInterval = time;
        }
    }

    /// <summary>
    /// Uses SendMessage with DontRequireReceiver, so a missing handler on the current level script
    /// is not an error, and with no current script nothing happens.
    /// </summary>
    public static void Report(string name, System.Object obj)
    {
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.gameObject.SendMessage(name, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void ReportGameUnitSwitch(GameUnit oldUnit, GameUnit newUnit)
    {
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.OnGameUnitSwitch(oldUnit, newUnit);
        }
    }

    public static void ReportGameUnitDead(GameUnit unit)
    {
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.OnGameUnitDead(unit);
        }
    }

    public static void ReportGameUnitSpawn(GameUnit unit)
    {
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.OnGameUnitSpawn(unit);
        }
    }
}
