/*
 * Runs the guide stage as a level that steps through ID_GUIDESTAGES in order. OnStart loads the
 * scene for the current floor, and TeleportNextLevel advances floor and loads the next scene until
 * the array runs out. OnEnd destroys the shared static controller, tears down the level through
 * LevelLoader and only then invokes onEndEvent.
 */
using UnityEngine;
using System;

public class LevelGuideStage : LevelBase
{   
    public Action onEndEvent;
    public static ControllerGuideStage controller;

    public int[] ID_GUIDESTAGES = new int[] { 700004, 400004 };

    public bool isAutoObjective = false;

    /// <summary>
    /// Private, so instances come only from Create. Floor starts at 0, which selects the first
    /// array entry.
    /// </summary>
    private LevelGuideStage()
    {
        controller = null;
        levelType = LevelTypes.GuideStage;
        floor = 0;
    }

    public static LevelGuideStage Create()
    {
        return new LevelGuideStage();
    }

    public static LevelGuideStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelGuideStage; }
    }

    public int floor
    {
        get;
        private set;
    }
     
    protected override void OnContinue()
    {
        base.OnContinue();
    }

    protected override void OnPaused()
    {
        base.OnPaused();
    }

    protected override void OnEnd()
    {
        if (controller != null)
        {
            GameObject.Destroy(controller);
            controller = null;
        }
        
        base.OnEnd();
        LevelLoader.Instance.DestroyLevel();
        if (onEndEvent != null)
        {
            onEndEvent();
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        int guideID = ID_GUIDESTAGES[floor];
        Scene.LoadScene(guideID, () =>
        {
        });
    }

    public void TeleportNextLevel()
    {
        controller = null;
        floor++;

        // Past the last entry nothing loads. With two entries, the first call moves floor from 0
        // to 1 and loads; the second moves it to 2 and loads nothing.
        if (floor < ID_GUIDESTAGES.Length)
        {
            int guideID = ID_GUIDESTAGES[floor];
            Scene.LoadScene(guideID, () =>
            {
            });
        }
    }
}
