/*
 * Switches the game between scenes identified by template ids and keeps the current scene's id,
 * asset name and texts as static state. LoadScene looks up the template, removes creature loaders
 * and broadcasts OnUnloadLevel. It then hands off to the loading screen, which loads the scene
 * asset, an optional logic prefab, and finally OnSceneLoaded. isLoading stays true from an
 * accepted request until OnSceneLoaded, and any second request in that window is rejected. The Is*
 * queries classify entry against the id constants, and SDK logout waits out a running load before
 * returning to the login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class Scene
{
    /// <summary>
    /// Set to the requested id before loading finishes, so every Is* query already answers for the
    /// target scene while the loading screen is up.
    /// </summary>
    public static int entry;                // 场景入口
    public static string assetName;         // 资源包名
    public static string title;             // 场景的标题
    public static string description;       // 场景的描述
    public static string loadingpic;        // loading场景用的图片
    public static bool isLoading;           // 正在加载就要返回true

    public static int LOGIN_ID = 100001;
    public static int REGIST_ID = 200001;
    public static int CITY_ID = 400001;
    public static int WBOSS_ID = 700002;
    public static int TEST_ID = 410004;
    public static int WBATTLE_ID = 700007;
    public static int WBATTLE_RES_ID = 7000071;
    public static int TDBATTLE_ID = 700008;
    public static int WB3V3_ID = 700009;
    public static int EXPEDITION_ID = 510006;

    public static bool isInCityWar = false;

    /// <summary>
    /// Kept in push order; pushing an existing pair moves it to the end rather than adding a copy.
    /// </summary>
    static List<KeyValuePair<string, int>> autoPopupPanels = new List<KeyValuePair<string, int>>(); //战斗回来需要打开的面板

    /// <summary>
    /// Bounds how long the logout coroutine waits for a running scene switch.
    /// </summary>
    static CTimer maxTime = new CTimer();

    // 因为ulua的一个bug必须启用该接口
    public static void LoadScene(int sceneId, LuaFunction onLoaded)
    {
        // The Lua callback is wrapped so that it is called once after loading and then disposed,
        // releasing the Lua reference after its single use.
        LoadScene(sceneId, () =>
        {
            if (onLoaded != null)
            {
				onLoaded.Call();
                onLoaded.Dispose();
            }
        });
    }

    /// <summary>
    /// 进入指定场景
    /// </summary>
    public static void LoadScene(int sceneId, System.Action onLoaded = null)
    {
        if (isLoading)
        {
            Debug.LogWarning("Can't load scene " + sceneId + " when another is loading.");
            return;
        }

        // An unknown id returns before any state changes, so isLoading stays false and the current
        // scene is untouched.
        SceneTemplate temp = TemplateDict<int, SceneTemplate>.GetTemplate(sceneId);
        if (temp == null)
        {
            Debug.LogWarning("Can't load scene : " + sceneId);
            return;
        }

        // DestroyImmediate removes the loaders now instead of at frame end, so they are already
        // gone when the unload message is broadcast below.
        CreatureLoader[] creatures = UnityEngine.Object.FindObjectsOfType<CreatureLoader>();
        for (int i = 0; i < creatures.Length; ++i)
        {
            UnityEngine.Object.DestroyImmediate(creatures[i]);
        }

        GameObject[] objects = UnityEngine.Object.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objects.Length; ++i )
        {
            // DontRequireReceiver lets objects without an OnUnloadLevel handler be skipped without
            // an error.
            objects[i].SendMessage("OnUnloadLevel", SendMessageOptions.DontRequireReceiver);
        }

        // The static fields are updated before the asset loads so the loading screen and other
        // readers see the target scene's title, description and picture.
        entry = sceneId;
        assetName = temp.assetName;
        title = temp.title;
        description = temp.description;
        loadingpic = temp.loadingpicname;

        //手动送调 加入到切换场景的事件调用
        KofJoystickEvent.OnWarriorLoaded(null);

        if (LevelLoader.Instance.CurLevel != null && LevelLoader.Instance.CurLevel.IsPaused)
        {
            LevelLoader.Instance.CurLevel.Resume();
        }

        EffectCreator.Clear();
        if (HudFloatingText.Instance != null)
        {
            HudFloatingText.Instance.Clear();
        }
        // Everything below runs from the loading screen's callback: UI reset and bundle cache
        // clearing come first, then the scene asset, with progress forwarded per step.
        Loading.Instance.Begin(delegate
        {
            UIUtility.Reset();
            AssetBundleLoader.ClearCachedBundles();
            GameAsset.LoadScene(assetName, delegate(UnityEngine.Object asset)
            {
                // A failed logic asset is logged but still reaches OnSceneLoaded, so a missing
                // logic prefab never leaves the game stuck on the loading screen.
                if (!string.IsNullOrEmpty(temp.gameLogicPath))
                {
                    AssetLoader.Load(temp.gameLogicPath, delegate(UnityEngine.Object LogicAsset)
                    {
                        if (LogicAsset == null)
                        {
                            Debug.LogError(temp.gameLogicPath + "load logic assets is failed");
                            OnSceneLoaded(onLoaded);
                        }else{
                            GameObject.Instantiate(LogicAsset);
                            OnSceneLoaded(onLoaded);  
                        }    
                    }
    , GameAsset.AssetLoadPriority.Middle);
                }
                else
                {
                    OnSceneLoaded(onLoaded);  
                }
        
            }, delegate(int step, float p)
            {
                Loading.Instance.SetProgress(step, p);
            });
        });

        // Login and register scenes skip asking Lua for the loading text.
        if (sceneId != LOGIN_ID && sceneId != REGIST_ID)
        {
            Loading.Instance.SetInfo((string)LuaSystem.Instance().CacheCall("GLGetLoadingInfo")[0]);
        }

        isLoading = true;
    }

    static void OnSceneLoaded(System.Action onLoaded = null)
    {
        // The caller's onLoaded runs before Lua is told of the new scene and before isLoading is
        // cleared, so inside that callback isLoading is still true.
        UIUtility.ClearEffect();
        if (entry == CITY_ID)
        {
            LevelCityMgr.inwhere = LEVEL_CITY.CITY;
            PlayerWalkManager.Instance().SetHudVisible(true);
        }
        GameSpeedMgr.ClearSpeed();

        if (onLoaded != null)
            onLoaded();

        if (entry != LOGIN_ID && entry != REGIST_ID)
        {
            PlayerWalkManager.Instance().OnSceneChanged();

            //通知逻辑场景切换了,顺带把场景ID传进去
            LuaSystem.Instance().CacheCall("OnEnterScene", entry);
        }

        if (SoundManager.musicPlayer != null)
        {
            SoundManager.musicPlayer.clip = null;
        }

        // Lua garbage is collected first, then unreferenced Unity assets are unloaded, then the C#
        // heap is collected.
        LuaSystem.Instance().CacheCall("LuaGC");  // 用来控制Lua的垃圾量 防止Lua占用内存太多
        Resources.UnloadUnusedAssets();
        System.GC.Collect(); //强制C＃ 垃圾回收
        // Outside the city the panel stack is emptied; in the city it is kept and joystick control
        // is switched back on.
        if ( entry != CITY_ID)  // 回到主城以后PATCH时再操作
        {
            PanelStack.Clear();
        }
        else
        {
            KofJoystickEvent.IsEnableControl = true;
        }

        isLoading = false;

        if( IsInBattle() ){
            GameMode.sceneNode = GameObject.Find("scene");
        }

        if (entry == TDBATTLE_ID)
        {
            GameObject go = GameObject.Find("td_hid");
            if (go != null)
            {
                go.SetActive(false);
            }
        }

        Loading.Instance.End();
    }

    /// <summary>
    /// 判断当前场景是不是在主城
    /// </summary>
    public static bool IsInCity()
    {
        return entry == CITY_ID;
    }

    public static bool IsInWorldBoss()
    {
        return entry == WBOSS_ID;
    }

    public static bool IsInBattle()
    {
        // Any id other than city, login and register counts as battle, including world boss and
        // the world battle result scene.
        if (entry != CITY_ID && entry != LOGIN_ID && entry != REGIST_ID)
            return true;
        else
            return false;
    }

    public static bool IsPetBattleMode()
    {
        // Needs the pet flag and a battle scene; in the world boss scene the current boss level
        // must also exist and be fighting.
        return (FightMgr.canUseBattlePet && IsInBattle() &&
                (entry != WBOSS_ID || (LevelWorldBoss.current != null && LevelWorldBoss.current.isFighting))); // 世界BOSS可战斗时才出战宠物
    }

    /// <summary>
    /// 主角隐藏翅膀的场景
    /// </summary>
    public static bool IsHideWingScene()
    {
        // Example: world boss with no current boss level gives false, with a fighting one gives
        // true; an id such as TDBATTLE_ID falls through to true.
        if (entry == CITY_ID || entry == LOGIN_ID || entry == REGIST_ID)
        {
            return false;
        }

        if (entry == WBOSS_ID)
        {
            if (LevelWorldBoss.current == null)
            {
                return false;
            }

            return LevelWorldBoss.current.isFighting;
        }

        if (entry == WBATTLE_ID) 
        {
            return false;
        }

        if (entry == WBATTLE_RES_ID)
        {
            return false;
        }

        return true;
    }

    public static void PushAutoPopupPanel(string panelName, int screenHandle = 3)
    {
        // KeyValuePair equality compares both name and handle, so the same panel pushed with a
        // different handle is kept as a separate entry.
        KeyValuePair<string, int> kvp = new KeyValuePair<string, int>(panelName, screenHandle);
        if (autoPopupPanels.Contains(kvp))
        {
            autoPopupPanels.Remove(kvp);
        }
        autoPopupPanels.Add(kvp);
    }

    public static void ShowAutoPopupPanel()
    {
        // Panels open in push order, then the list is emptied so they show only once.
        foreach (var kvp in autoPopupPanels)
        {
            UIUtility.ShowPanel(kvp.Value, kvp.Key);
        }
        autoPopupPanels.Clear();
    }

    public static void ClearAutoPopupPanels()
    {
        autoPopupPanels.Clear();
    }

    static public void OnSDKLogOut()
    {
        // 如果正好切换场景, 就先推迟到新场景加载完成
        LoginPanel.ClearToken();
        PlatformUtils.ClearAcountName();

        // With a GameLaunch object present the network close and scene reload below are skipped.
        GameLaunch gameLaunch = UnityEngine.Object.FindObjectOfType<GameLaunch>();
        if (gameLaunch != null)
            return;        // 在登入界面登出就算了, 直接由GameLaunch.cs来处理
        NetManager.Instance().Close();
        // The wait runs only when a GameProcedure instance exists to host the coroutine.
        if (GameProcedure.Instance())
            GameProcedure.Instance().StartCoroutine(OnSDKLogOutWait());
    }

    // 等待切换场景(正加载场景, 场景切换未完成, PATCH等)完成
    static IEnumerator OnSDKLogOutWait()
    {
        // 超时就不再等待
        maxTime.StartUp(6);
        // Polls once per frame until neither the scene load nor the loading panel is busy, or
        // until the timer started with 6 runs out.
        while (!maxTime.IsTimeOut() && (isLoading || LoadingPanel.isLoading))
            yield return null;

        // Pending web requests are cleared before Lua hears of the logout.
        WebRequest.Clear();

        // 通知lua登出了
        LuaSystem.Instance().CacheCall("OnLogout");

        // 回到登入场景
        if (entry != LOGIN_ID)
            LoadScene(LOGIN_ID);
    }
}
