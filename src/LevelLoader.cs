/*
 * Keeps one persistent loader that switches scenes and holds the current level object. A scene
 * load broadcasts OnUnloadLevel to active GameObjects, then starts Unity's asynchronous load in a
 * coroutine on the surviving instance. The level object is set by CreateLevel and driven through
 * start, pause, resume, end, summarize and destroy calls, each of which does nothing while no
 * level is set.
 */
using System.Collections;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; while it is null, the static loading calls silently do
    /// nothing.
    /// </summary>
    public static LevelLoader Instance;

    LevelBase curLevel;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Only this component is removed from the later duplicate; its GameObject stays in the
            // scene.
            DestroyImmediate(this);
        }
    }

    #region 加载场景
    /// <summary>
    /// 异步加载场景
    /// </summary>
    public static void LoadLevelAsync(string levelName)
    {
        if (Instance == null) return;
        Instance.LoadLevelAsyncInternal(levelName);
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    public static void LoadLevelAsync(int levelIndex)
    {
        if (Instance == null) return;
        Instance.LoadLevelAsyncInternal(levelIndex);
    }

    void LoadLevelAsyncInternal(string levelName)
    {
        StartCoroutine(LoadingLevelAsyncInternal(levelName));
    }

    void LoadLevelAsyncInternal(int levelIndex)
    {
        StartCoroutine(LoadingLevelAsyncInternal(levelIndex));
    }

    IEnumerator LoadingLevelAsyncInternal(string levelName)
    {
        // FindObjectsOfType returns only active objects, so inactive ones miss the message.
        // DontRequireReceiver skips objects that have no OnUnloadLevel handler without raising
        // errors.
        foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>())
        {
            go.SendMessage("OnUnloadLevel", SendMessageOptions.DontRequireReceiver);
        }

        AsyncOperation asyncOp = Application.LoadLevelAsync(levelName);
        // The coroutine survives the scene change because its host is marked DontDestroyOnLoad; it
        // simply waits until the load finishes.
        while (!asyncOp.isDone)
        {
            yield return null;
        }
    }

    IEnumerator LoadingLevelAsyncInternal(int levelIndex)
    {
        Debug.Log("SendOnUnloadLevel");
        foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>())
        {
            go.SendMessage("OnUnloadLevel", SendMessageOptions.DontRequireReceiver);
        }

        AsyncOperation asyncOp = Application.LoadLevelAsync(levelIndex);
        while (!asyncOp.isDone)
        {
            yield return null;
        }
    }
    #endregion

    #region 场景对象

    public LevelBase CurLevel
    {
        get
        {
            return curLevel;
        }
    }

    /// <summary>
    /// 创建场景对象
    /// </summary>
    public void CreateLevel(LevelBase level)
    {
        curLevel = level;
    }

    /// <summary>
    /// 销毁场景对象
    /// </summary>
    public void DestroyLevel(object param = null)
    {
        if (CurLevel != null)
        {
            CurLevel.Destroy(param);
        }
        // The level is cleared even when it was already null, so later Start or End calls do
        // nothing until CreateLevel runs again.
        curLevel = null;
    }

    /// <summary>
    /// 开始场景
    /// </summary>
    public void StartLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.Start();
        }
    }

    /// <summary>
    /// 结束场景
    /// </summary>
    public void EndLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.End();
        }
    }

    public void PauseLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.Pause();
        }
    }

    public void ResumeLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.Resume();
        }
    }

    public void SummarizeLevel(object param)
    {
        if (CurLevel != null)
        {
            CurLevel.Summarize(param);
        }
    }

    #endregion
}
