/*
 * Runs a single loading-screen controller that survives scene changes. Begin shows the
 * LoadingPanel, or runs the callback at once if there is no panel. End chooses one of three
 * coroutines by game type. Each of them notifies Lua of the new scene, waits on Lua and scene
 * readiness checks, waits a short delay, hides the panel and resets the current level's start
 * time. SetInfo and SetProgress pass their values on to the panel when it exists.
 */
using UnityEngine;
using System.Collections;
using System;

public class Loading : MonoBehaviour
{
    public static Loading Instance { get; protected set; }

    void Awake()
    {
        // Survives scene loads, so End's coroutines keep running after the new scene arrives.
        // Instance points at whichever object ran Awake last.
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void Begin(LoadingPanel.OnLoadFinished onFinished = null)
    {
        // Stops any end coroutine still pending, so a Hide left over from an earlier End cannot
        // close the panel for this new load.
        this.StopAllCoroutines();

        if (LoadingPanel.Instance != null)
        {
            LoadingPanel.Instance.Show(onFinished);
        }
        else
        {
            // With no panel, the callback still runs, synchronously.
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    public void End()
    {
        // HANGHAI takes LazyEndHanghai. GUAJI, TIANTI and GVE take LazyEndGuaJi. Any other type,
        // or a missing config, takes LazyEnd. Every path passes a 0.2 second delay.
        if (GameConfig.Instance != null && GameConfig.Instance.gameType == global::GameConfig.GameType.HANGHAI)
        {
            this.StartCoroutine(LazyEndHanghai(0.2f));
        }
        else if (GameConfig.Instance != null && ((GameConfig.Instance.gameType == global::GameConfig.GameType.GUAJI) || (GameConfig.Instance.gameType == global::GameConfig.GameType.TIANTI)  || (GameConfig.Instance.gameType == global::GameConfig.GameType.GVE)))
        {
            this.StartCoroutine(LazyEndGuaJi(0.2f));
        }
        else
        {
            this.StartCoroutine(LazyEnd(0.2f));
        }       
    }

    IEnumerator LazyEndHanghai(float seconds)
    {
        // Login, register and city scenes skip the Lua OnSceneLoaded notice. Every other scene
        // passes its entry id.
        if (Scene.entry == Scene.LOGIN_ID || Scene.entry == Scene.REGIST_ID || Scene.entry == Scene.CITY_ID)
        { }
        else
        {
            LuaSystem.Instance().CacheCall(global::LuaFunctions.OnSceneLoaded, Scene.entry);
        }

        float tBegin = Time.time;
        // Polls Lua once per frame, casting result element 0 to bool. The loop ends on true or
        // once more than 2 seconds of game time have passed, so a check that never passes delays
        // the hide by about 2 seconds at most.
        while ((bool)LuaSystem.Instance().CacheCall(LuaFunctions.OnSceneLoadedCheck)[0] == false)
        {
            yield return null; //等待1帧
            if (Time.time - tBegin > 2) // 最多等待2秒
                break;
        }

        // Adds the caller's delay (0.2 seconds from End) before hiding.
        yield return new WaitForSeconds(seconds);
        LoadingPanel.Instance.Hide();

        // The level start time is reset only after the panel has been hidden, and only if a
        // current level exists.
        if (LevelLoader.Instance != null && LevelLoader.Instance.CurLevel != null) LevelLoader.Instance.CurLevel.InitStartTime();
    }

    IEnumerator LazyEndGuaJi(float seconds)
    {
        if (Scene.entry == Scene.LOGIN_ID || Scene.entry == Scene.REGIST_ID || Scene.entry == Scene.CITY_ID)
        { }
        else
        {
            LuaSystem.Instance().CacheCall(global::LuaFunctions.OnSceneLoaded, Scene.entry);
        }

		// Unlike the 2-second check below, this forced check has no timeout. Outside login and
		// register it waits frame by frame until Lua returns true.
		if (Scene.entry != Scene.LOGIN_ID && Scene.entry != Scene.REGIST_ID)
		{
			while ((bool)LuaSystem.Instance().CacheCall(LuaFunctions.OnSceneLoadedForceCheck)[0] == false)
			{
				yield return null;
			}
		}

		float tBegin = Time.time;
        while ((bool)LuaSystem.Instance().CacheCall(LuaFunctions.OnSceneLoadedCheck)[0] == false)
        {
            yield return null; //等待1帧
            if (Time.time - tBegin > 2) // 最多等待2秒
                break;
        }

        yield return new WaitForSeconds(seconds);

        LoadingPanel.Instance.Hide();

        if (LevelLoader.Instance != null && LevelLoader.Instance.CurLevel != null) LevelLoader.Instance.CurLevel.InitStartTime();

    }

    IEnumerator LazyEnd(float seconds)
    {
        #region 进入城市环境测试时需要加载的特殊处理
        // In the city with a player above level 1, this waits with no timeout until the city
        // controller exists and its camera has made its first look-at.
        if (Scene.entry == Scene.CITY_ID && Player.mainPlayer.level > 1)
        {
            while (CityWarriorController.instance == null || CityWarriorController.instance.firstCameraLookAt == false)
            {
                yield return null;
            }
        }
        #endregion

        if (Scene.entry == Scene.LOGIN_ID || Scene.entry == Scene.REGIST_ID || Scene.entry == Scene.CITY_ID)
        { }
        else
        {
            LuaSystem.Instance().CacheCall(global::LuaFunctions.OnSceneLoaded, Scene.entry);
        }

        // In battle, with one of the listed level types active and a main player present: normal
        // mode waits for an active warrior, action mode waits a fixed second, and then both wait
        // for creature preloading to end.
        if (Scene.IsInBattle() && (LevelStage.current != null || LevelGvEStage.current != null || LevelPKBattle.current != null || LevelPK.current != null || LevelTournament.current != null|| LevelClubStage.current != null ||LevelWorldStage.current != null) && Player.mainPlayer != null)
        {
            if (!GameMode.isActionPlay)
            {
                while (FightMgr.Instance.activeWarrior == null) yield return null;
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
            if (CreaturePreLoader.Instance != null)
            {
                while (CreaturePreLoader.Instance.isLoading == true)
                {
                    yield return null;
                }
            }
            // Unused assets are unloaded and a collection is forced while the loading screen still
            // covers the scene.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        float tBegin = Time.time;
        while ((bool)LuaSystem.Instance().CacheCall(LuaFunctions.OnSceneLoadedCheck)[0] == false)
        {
            yield return null; //等待1帧
            if (Time.time - tBegin > 2) // 最多等待2秒
                break;
        }

        if (Scene.IsInCity())
        {
            // City scenes also wait, with no timeout, until the city reports ready.
            while (CityScript.IsCityReady() == false)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(seconds);

        LoadingPanel.Instance.Hide();

        if (LevelLoader.Instance != null && LevelLoader.Instance.CurLevel != null) LevelLoader.Instance.CurLevel.InitStartTime();
    }

    public void SetInfo(string s)
    {
        if(LoadingPanel.Instance != null)
            LoadingPanel.Instance.SetInfo(s);
    }

    /// <summary>
    /// The panel uses only step 1; other steps have no visible effect.
    /// </summary>
    public void SetProgress(int s, float d)
    {
        if (LoadingPanel.Instance != null)
            LoadingPanel.Instance.SetProgress(s, d);
    }
}
