// Plays a list of stages by itself, as Lua's StartAutoStage gives it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoStage : MonoBehaviour
{
    /// <summary>
    /// This is static and shared by every AutoStage, which steps through it with curIndex.
    /// </summary>
    public static List<int> autoStages = new List<int>();

    public int curIndex;

    public void StartAutoStage()
    {
        StopAllCoroutines();
        StartCoroutine(PlayStages());
    }

    /// <summary>
    /// For each stage, this waits for the city with no level loaded, enters the stage with auto
    /// objectives on, then waits for a level before advancing. Restarting keeps curIndex, so play
    /// resumes where it stopped.
    /// </summary>
    IEnumerator PlayStages()
    {
        while (curIndex < autoStages.Count)
        {
            while (!Scene.IsInCity() || LevelLoader.Instance.CurLevel != null)
            {
                yield return null;
            }
            FightMgr.autoObjectiveWorking = true;
            LuaHelp.EnterStage(autoStages[curIndex], 0, string.Empty);
            while (LevelLoader.Instance.CurLevel == null)
            {
                yield return null;
            }
            curIndex++;
        }
    }
}
