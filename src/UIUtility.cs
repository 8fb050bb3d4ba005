/*
 * Keeps a single live UIUtility in Instance and a static table of UIScreen objects keyed by
 * integer handle. Callers reach panels through these handles, and overloads without a handle use
 * DEFAULT_SCREEN. Awake must run first, because screens are cloned from screenTemplate under
 * rootPivotInstance. Init then builds the resident screen, and Reset rebuilds the reserved and
 * default screens. Each frame Update routes Escape to the topmost visible screen and refreshes
 * joystick visibility, and on timer ticks it decides whether walking players are drawn. Static
 * helpers convert positions between world, screen, viewport and UI-root space and find children of
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// UI辅助类
/// </summary>
public class UIUtility : MonoBehaviour {
    /// <summary>常驻屏幕,储存Loading和MessageBox，随Init和Destroy</summary>
    public const int RESIDENT_SCREEN = 1;
    /// <summary> 预留屏幕 </summary>
    public const int RESERVED_SCREEN = 2;
	/// <summary>默认屏幕,游戏中各种常驻的主界面板子，例如EntryPanel</summary>
	public const int DEFAULT_SCREEN = 3;

    /// <summary>Singleton accesor, UIUtility.Instance.xxx</summary>
    public static UIUtility Instance;
	/// <summary>
	/// Inspector references. The static getters below return null for these while no instance is
	/// alive.
	/// </summary>
	public UIScreen screenTemplate;
	public UIRoot rootPivotInstance;
	public UICamera uiCameraInstance;
    public Camera cameraInstance;
    public Transform uiEffectNodeInstance;

    /// <summary>
    /// Read only by the screenScale fallback, when no instance exists.
    /// </summary>
    public static int DEV_SCREEN_WIDTH = 1920;

    /// <summary>
    /// Handles 1 to 3 are fixed, so dynamic screens start at 4. These fields are static, so they
    /// survive OnDestroy. Neither Reset nor OnDestroy rewinds topHandle, so dynamic handles keep
    /// rising for the whole process.
    /// </summary>
    private static int screenHandleStart = DEFAULT_SCREEN + 1;
    private static int topHandle = screenHandleStart;
    /// <summary>
    /// Holds both the fixed screens and the dynamic ones. Every per-handle method looks the handle
    /// up here and does nothing, or returns null, false, 0 or an empty string, when the handle is
    /// absent.
    /// </summary>
    private static Dictionary<int, UIScreen> screens = new Dictionary<int, UIScreen>();

	/// <summary>
	/// A later UIUtility that wakes replaces Instance. This method sets the UIRoot design size
	/// before any screen is parented under it.
	/// </summary>
	void Awake(){
		Instance = this;

		if (rootPivotInstance) {
			// Portrait uses 1080x1920 and fits both axes. Landscape uses 1920x1080 and fits width
			// only.
			if(GameConfig.IsPortraitScreen){
				rootPivotInstance.manualWidth = 1080;
				rootPivotInstance.manualHeight = 1920;
                rootPivotInstance.fitWidth = true;
                rootPivotInstance.fitHeight = true;
			}else{
				rootPivotInstance.manualWidth = 1920;
				rootPivotInstance.manualHeight = 1080;
                rootPivotInstance.fitWidth = true;
                rootPivotInstance.fitHeight = false;
			}
		}
		// Survives scene loads, so the screens parented under this object also persist across
		// scenes.
		DontDestroyOnLoad( gameObject );
        // Arms the timer that Update polls to throttle CheckCityShow.
        timer.StartUp(0.1f);
	}

    /// <summary>
    /// Destroys every registered screen, then empties the table and the shared effect and
    /// panel-stack state. A later Init sees no stale handles, including the resident one.
    /// </summary>
    void OnDestroy()
    {
        foreach (var screen in screens.Values)
        {
            if (screen != null && screen.gameObject != null)
            {
                GameObject.Destroy(screen.gameObject);
            }
        }
        screens.Clear();
        UIEffect.Clear();
        PanelStack.Clear();
        Instance = null;
    }

    /// <summary>
    /// UI scale factor. Without an instance it uses the 1920-wide design. For example, at 1280x720
    /// the result is 720 / round(1920*0.5625) = 720 / 1080 ≈ 0.667. With an instance it is the
    /// inverse of UIRoot's pixelSizeAdjustment.
    /// </summary>
    public static float screenScale
    {
        get
        {
            if (Instance == null)
            {
                return (float)Screen.height / Mathf.RoundToInt(DEV_SCREEN_WIDTH * ( (float)Screen.height/Screen.width) );
            }
            return 1.0f / Instance.rootPivotInstance.pixelSizeAdjustment;
        }
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            TryHotkeyClosePanel();
        }

        // Runs every frame, so any joystick visibility set elsewhere (for example by
        // SetScreenVisible) is overwritten with IsCanShow() on the next Update.
        CheckJoyStick();

        // CheckCityShow runs only on frames where the timer reports a tick, not on every frame.
        if (timer.ToNextTime())
        {
            CheckCityShow();
        }
	}

    static private void CheckJoyStick()
    {
        KofJoystickEvent.SetVisible(KofJoystickEvent.IsCanShow());
    }

    static private CTimer timer = new CTimer();
    /// <summary>
    /// Decides whether other walking players are drawn. It only acts in the city or a world-boss
    /// scene, and never while loading.
    /// </summary>
    private static void CheckCityShow()
    {
        if (!(Scene.IsInCity() || Scene.IsInWorldBoss()))
        {
            return;
        }

        if (LoadingPanel.isLoading)
        {
            return;
        }

        // In the city proper, walkers are hidden when more than one panel is on PanelStack and the
        // player is missing or above level 2. For example, a level-2 player with three panels open
        // still sees walkers. Any other city sub-area always hides them.
        if (Scene.entry == Scene.CITY_ID)
        {
            if (LevelCityMgr.inwhere == LEVEL_CITY.CITY)
            {
                if (PanelStack.Count > 1)
                {
                    if (Player.mainPlayer == null || Player.mainPlayer.level > 2)
                    {
                        PlayerWalkManager.Instance().ShowAll(false);
                    }
                    else
                    {
                        PlayerWalkManager.Instance().ShowAll(true);
                    }
                }
                else
                {
                    PlayerWalkManager.Instance().ShowAll(true);
                }
            }
            else
            {
                PlayerWalkManager.Instance().ShowAll(false);
            }
        }
        else if (LevelWorldBoss.current != null)
        {
            if (PanelStack.Count > 1)
            {
                PlayerWalkManager.Instance().ShowAll(false);
            }
            else
            {
                PlayerWalkManager.Instance().ShowAll(true);
            }
        }
    }

	public static Camera GetCamera() {
		if (Instance == null)
		{
			return null;
		}
		return Instance.cameraInstance;
	}

    public static UICamera GetUICamera()
    {
        if (Instance == null)
        {
            return null;
        }
        return Instance.uiCameraInstance;
    }

    public static Transform GetUIEffectNode()
    {
        if (Instance == null)
        {
            return null;
        }
        return Instance.uiEffectNodeInstance;
    }

    public static Transform GetUIRootNode()
    {
        if (Instance == null)
        {
            return null;
        }
        return Instance.rootPivotInstance.transform;
    }

    /// <summary>
    /// Returns null for an unknown handle.
    /// </summary>
    public static UIScreen GetScreen(int handle)
    {
        UIScreen screen = null;
        screens.TryGetValue(handle, out screen);
        return screen;
    }

    /// <summary>
    /// <param name="enable">是否能响应UI输入事件</param>
    /// </summary>
    public static void SetEnable(bool enable)
    {
        UICamera camera = GetUICamera();
        if (camera != null)
        {
            camera.isEnableUpdate = enable;
        }
    }

	/// <summary>
	/// 创建常驻屏幕ResidentScreen和默认屏幕DefaultScreen
	/// </summary>
	public static void Init()
	{
		CreateScreenInternal("ResidentScreen", RESIDENT_SCREEN);
        ShowPanel(RESIDENT_SCREEN, "LoadingPanel");
        ShowPanel(RESIDENT_SCREEN, "MessageBoxPanel");
        ShowPanel(RESIDENT_SCREEN, "FlyIconPanel");

		if (GameConfig.IsPortraitScreen)
		{
			ShowPanel (RESIDENT_SCREEN, "BackMaskPanel");
		}
	}

    /// <summary>
    /// Checks only LoadingPanel and MessageBoxPanel. FlyIconPanel and BackMaskPanel are not
    /// required for this to report true.
    /// </summary>
    public static bool IsInitFinished()
    {
        return GetPanelGameObject(RESIDENT_SCREEN, "LoadingPanel") != null 
            && GetPanelGameObject(RESIDENT_SCREEN, "MessageBoxPanel") != null;
    }

    /// <summary>
    /// 重置Screen, 清空全部Panel
    /// </summary>
    public static void Reset()
    {
        // Clears effects and the panel stack before the screens holding those panels are
        // destroyed.
        UIEffect.Clear();
        PanelStack.Clear();

        // Keys are copied to a list first, because removing entries while enumerating the
        // dictionary would throw. Every screen except the resident one is removed, including
        // reserved, default and all dynamic screens. Their handles are not reissued.
        List<int> ls = screens.Keys.ToList();
        ls.Remove(RESIDENT_SCREEN);
        ls.ForEach(handle => RemoveScreen(handle));

        // Both are recreated after the removal loop, so Add does not hit an existing key. Panel
        // calls that target DEFAULT_SCREEN do nothing until this has run once.
        CreateScreenInternal("ReservedScreen", RESERVED_SCREEN);
        CreateScreenInternal("DefaultScreen", DEFAULT_SCREEN);
    }

    public static void ClearEffect()
    {
        UIEffect.Clear();
    }

    /// <summary>
    /// 创建UIScreen, Screen用于隔离子界面显示队列用.
    /// <param name="name">Screen名称，调试用</param>
    /// </summary>
    private static int CreateScreenInternal(string name, int handle)
    {
        // Returns -1 without touching the table when no instance exists.
        if (Instance == null)
        {
            return -1;
        }
        // The clone is registered under the given handle and parented under the UIRoot. Because
        // Add throws on duplicates, each handle can be registered only once until it is removed.
        var screenGo = Instantiate(Instance.screenTemplate) as UIScreen;
        screenGo.handle = handle;
        screenGo.name = name;
        screenGo.transform.parent = Instance.rootPivotInstance.transform;
		screenGo.transform.ClearPRS ();
        screens.Add(handle, screenGo);
        return handle;
    }
    
    public static int CreateScreen(string name = "UIScreen")
    {
        // Post-increment, so the first call returns 4 and the next returns 5. The counter advances
        // even when creation fails and -1 is returned.
        return CreateScreenInternal(name, topHandle++);
    }

    public static void RemoveScreen(int handle)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(handle, out screen))
        {
            return;
        }
        // Destroy takes effect at the end of the frame, but the handle leaves the table now, so
        // lookups stop finding it immediately.
        GameObject.Destroy(screen.gameObject);
        screens.Remove(handle);
    }

    /// <summary>设置所有Screen可见性</summary>
    public static void SetScreenVisible(bool show)
    {
        // Hiding always hides the joystick, while showing only reveals it when IsCanShow allows.
        if (!show)
        {
            KofJoystickEvent.SetVisible(false);
        }
        else
        {
            if (KofJoystickEvent.IsCanShow())
            {
                KofJoystickEvent.SetVisible(true);
            }
        }

        foreach (var screen in screens.Values)
        {
            screen.SetVisible(show);
        }
    }

    /// <summary>设置所有Screen可用性</summary>
    public static void SetScreenEnable(bool enable)
    {
        foreach (var screen in screens.Values)
        {
            screen.SetEnable(enable);
        }
    }

	#region Screen methods
    /// <summary>设置指定Screen可见性</summary>
	public static void SetScreenVisible(int handle, bool show) {
        UIScreen t = null;
        if (!screens.TryGetValue(handle, out t))
        {
            return;
        }
	    t.SetVisible(show);
	}

	/// <summary>设置指定Screen可见性</summary>
	public static void SetScreenSizeVisible(int handle, bool show) {
		UIScreen t = null;
		if (!screens.TryGetValue(handle, out t))
		{
			return;
		}
		if(!show) {
			t.transform.localScale = new Vector3(0.000001f,0.000001f,0.000001f);
		}else{
			// On show, the object is deactivated, rescaled to 1 and reactivated. Unity therefore
			// runs OnDisable and then OnEnable on its active components with the restored scale in
			// place.
			var go = t.gameObject;
            go.SetActive(false);
            t.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
            go.SetActive(true);
        }
	}

    /// <summary>设置指定Screen可用性</summary>
    public static void SetScreenEnable(int handle, bool enable)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(handle, out t))
        {
            return;
        }
        t.SetEnable(enable);
    }

    /// <summary>在默认Screen中打开子界面</summary>
    public static void ShowPanel(string panelName)
    {
        ShowPanel(DEFAULT_SCREEN, panelName);
    }
    /// <summary>在默认Screen中打开子界面</summary>>
    public static void ShowPanel(int screenHandle, string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return;
        }
        t.ShowPanel(panelName);
    }

    /// <summary>在指定Screen中打开子界面，并显示在最上层</summary>
    public static void ShowPanelOnTheTop(string panelName)
    {
        ShowPanelOnTheTop(DEFAULT_SCREEN, panelName);
    }
    public static void ShowPanelOnTheTop(int screenHandle, string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return;
        }
        t.ShowPanelOnTheTop(panelName);
    }
    public static void SubstitutePanel(string parentPanel, string childPanel)
    {
        SubstitutePanel(DEFAULT_SCREEN, parentPanel, childPanel);
    }

    public static void SubstitutePanel(int screenHandle, string parentPanel, string childPanel)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return;
        }
        t.SubstitutePanel(parentPanel,childPanel);
    }

    /// <summary>在默认Screen中关闭子界面</summary>
    public static void HidePanel(PanelLogic panel)
    {
        // Goes through the screen the panel records as current rather than a handle lookup, so it
        // reaches panels in any screen. It does nothing when the panel or its screen is null.
        if (panel != null && panel.currentScreen != null)
        {
            panel.currentScreen.HidePanel(panel.panelName);
        }
    }
    public static void HidePanel(string panelName)
    {
        HidePanel(DEFAULT_SCREEN, panelName);
    }
    public static void HidePanel(int screenHandle, string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return;
        }
        t.HidePanel(panelName);
    }

    /// <summary>
    /// 强制在默认Screen下显示一个界面
    /// 用于加载地图界面等不需要关闭恢复的，临时界面
    /// </summary>
    public static void ShowPanelWhenRemind(string panelName)
    {
        // Always targets DEFAULT_SCREEN; there is no handle overload.
        UIScreen t = null;
        if (!screens.TryGetValue(DEFAULT_SCREEN, out t))
        {
            return;
        }
        t.ShowPanelWhenRemind(panelName);
    }

    /// <summary>
    /// 在默认Screen中强制关闭界面
    /// </summary>
    public static void HidePanelWhenRemind(string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(DEFAULT_SCREEN, out t))
        {
            return;
        }
        t.HidePanelWhenRemind(panelName);
    }

    /// <summary>在默认Screen中切换子界面可见性</summary>
    public static void TogglePanel(string panelName)
    {
        TogglePanel(DEFAULT_SCREEN, panelName);
    }
    /// <summary>在默认Screen中切换子界面可见性</summary>
    public static void TogglePanel(int screenHandle, string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return;
        }
        t.TogglePanel(panelName);
    }

    /// <summary>在默认Screen中检查子界面是否显示</summary>
    public static bool IsPanelShowing(string panelName)
    {
        return IsPanelShowing(DEFAULT_SCREEN, panelName);
    }
    /// <summary>在默认Screen中检查子界面是否显示</summary>
    public static bool IsPanelShowing(int screenHandle, string panelName)
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return false;
        }
        return t.IsPanelShowing(panelName);
    }

    /// <summary>
    /// 获得Gameobject
    /// </summary>
    public static GameObject GetPanelGameObject(string panelName)
    {
        // Searches every screen in the dictionary's enumeration order, not handle order, and
        // returns the first match. If the same panel name is open in two screens, the result is
        // not tied to either handle.
        GameObject repGO = null;
        foreach (var kv in screens)
        {
            int handle = kv.Key;
            repGO = GetPanelGameObject(handle, panelName);
            if (repGO != null)
                break;
        }

        return repGO;
    }

    /// <summary>
    /// 获得panel是否真的在显示了
    /// IsPanelShowing是致力于打开时，IsPanelRealShowing是另外一个查询。比如打开后的上一帧，IsPanelShowing已经是true，但是IsPanelRealShowing还在false
    /// </summary>
    public static bool IsPanelRealShowing(string panelName)
    {
        // The panel counts as really showing only once its UIPanel component is registered in
        // NGUI's UIPanel.list. A panel that exists but has not registered yet reports false.
        GameObject panelGO = GetPanelGameObject(panelName);
        if ( panelGO == null )
            return false;

        return UIPanel.list.Contains(panelGO.GetComponent<UIPanel>());
    }

	/// <summary>
    /// PanelGameObject, panel on null
    /// </summary>
	public static GameObject GetPanelGameObject(int screenHandle, string panelName)
	{
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return null;
        }
		return t.GetPanelGameObject (panelName);
	}

    public static string IsPanelInView(int screenHandle, string panelName, string specialName = "")
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            // An unknown handle yields an empty string rather than null.
            return string.Empty;
        }
        return t.IsPanelInView(panelName, specialName);
    }

    /// <summary>
    /// PanelLogic, panel off null
    /// </summary>
    public static PanelLogic GetPanelLogic(GameObject go)
    {
        // Walks up from go through its parents and returns the nearest PanelLogic found.
        var panelLogic = NGUITools.FindInParents<PanelLogic>(go);

        return panelLogic;
    }

    public static T GetPanelScript<T>(string panelName) where T : PanelLogic
    {
        return GetPanelScript<T>(DEFAULT_SCREEN, panelName);
    }
    public static T GetPanelScript<T>(int screenHandle, string panelName) where T : PanelLogic
    {
        UIScreen t = null;
        if (!screens.TryGetValue(screenHandle, out t))
        {
            return null;
        }
        return t.GetPanelScript<T>(panelName);
    }

    public static HudPanelRoot GetHUDRoot(int screenHandle)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return null;
        }

        return screen.GetHUDRoot();
    }

    public static Transform GetHUDRootTrans(int screenHandle)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return null;
        }

        // The HUD root of the chosen screen; the lookup returns null for an unknown handle.
        HudPanelRoot hudRoot = screen.GetHUDRoot();
        if (hudRoot.transform == null)
        {
            return null;
        }
        return hudRoot.transform;
    }
    
    //控制头顶血条显示
    public static void ShowHUDRoot(bool bShow)
    {
        HudPanelRoot hudroot = GetHUDRoot();
        if (hudroot == null)
        {
            return;
        }
        hudroot.gameObject.SetActive(bShow);
    }
    public static HudPanelRoot GetHUDRoot()
    {
        return GetHUDRoot(DEFAULT_SCREEN);
    }

    public static Transform GetHUDRootTrans()
    {
        return GetHUDRootTrans(DEFAULT_SCREEN);
    }

    public static AsyncLoadResult CreateHudPanel(string hudName, HudTarget hudTarget, 
        System.Action<HudPanelLogic> onCreated, Camera gameCamera = null, Camera uiCamera = null)
    {
        return CreateHudPanel(hudName, DEFAULT_SCREEN, hudTarget, onCreated, gameCamera, uiCamera);
    }

    /// <summary>
    /// Returns null and creates nothing when the screen has no HUD root or the named template is
    /// missing; only the missing template is logged. Otherwise the result of the asynchronous load
    /// is returned, and onCreated is handed to the HUD root.
    /// </summary>
    public static AsyncLoadResult CreateHudPanel(string hudName, int screenHandle, HudTarget hudTarget,
        System.Action<HudPanelLogic> onCreated, Camera gameCamera = null, Camera uiCamera = null)
    {
        var hudRoot = GetHUDRoot(screenHandle);
        if (hudRoot == null)
        {
            return null;
        }

        var template = TemplateDict<string, HudPanelTemplate>.GetTemplate(hudName);
        if (template == null)
        {
            Debug.LogWarning("Create HUD panel failed." + hudName + " does not exist.");
            return null;
        }

        return hudRoot.CreateHudPanelAsync(template.assetPath, screenHandle, hudTarget, onCreated, gameCamera, uiCamera);
    }
	#endregion

	/// <summary>
	/// 计算panel适合的位置
	/// </summary>
	public static Vector3 CalcPanelPosition(GameObject panel, Vector2 panelSize, Transform trans)
	{
		// The one-argument camera overload always projects trans through Camera.main.
		return CalcPanelPosition (Camera.main, panel, panelSize, trans);
	}

	public static Vector3 CalcPanelPosition(Camera sceneCamera, GameObject panel, Vector2 panelSize , Transform trans)
	{
		Camera cam = GetCamera();
		if (cam == null) {
			Debug.LogWarning ("Can't find ui camera.");
			return Vector3.zero;
		}
		
		// Without a transform the anchor is the mouse. With one, the transform is projected
		// through sceneCamera. The anchor is then normalised to viewport 0..1.
		Vector3 anchor = Input.mousePosition; 
		if (trans!=null) {
			anchor = sceneCamera.WorldToScreenPoint(trans.position);
		}
		
		anchor.x = Mathf.Clamp01(anchor.x / Screen.width);
		anchor.y = Mathf.Clamp01(anchor.y / Screen.height);
		
		// Half the panel's size is turned into a viewport fraction and kept as a margin so the
		// panel stays on screen. For example, at 1920x1080 with orthographicSize 1 and parent
		// lossyScale.y 1/540, ratio is 540 and scale is 1. A 400x200 panel then gives offsetX ≈
		// 0.104 and offsetY ≈ 0.052, and a mouse at (1900, 1070) clamps to about (0.896, 0.948).
		float ratio = cam.orthographicSize / panel.transform.parent.lossyScale.y;
		float scale = Screen.height * 0.5f / ratio;
		float offsetX = (scale * panelSize.x / (2 *  Screen.width));
		float offsetY = (scale * panelSize.y / (2 * Screen.width)); // always use width for scale, same as ugui
		Vector2 min = new Vector2 (offsetX, offsetY);
		Vector2 max = new Vector2 (1 - offsetX, 1 - offsetY);
		
		anchor.x = Mathf.Clamp (anchor.x, min.x, max.x);
		anchor.y = Mathf.Clamp (anchor.y, min.y, max.y);

		// Moves the panel itself as a side effect. Its local position is then read back, rounded
		// to whole units, and the panel's original local z is restored in the returned value.
		var uipos = cam.ViewportToWorldPoint (anchor);
		var uipz = panel.transform.localPosition.z;
		panel.transform.position = uipos;
		
		uipos = panel.transform.localPosition;
		uipos.x = Mathf.Round (uipos.x);
		uipos.y = Mathf.Round (uipos.y);
        uipos.z = uipz;

        return uipos;
	}

	public static Camera FindGameCamera()
	{
		// Falls back to the first object tagged MainCamera that has a Camera component, and
		// returns null if none does.
		if(Camera.main != null)
		{
			return Camera.main;
		}
		
		var arrCameras = GameObject.FindGameObjectsWithTag("MainCamera");
		foreach(var obj in arrCameras)
		{
			var camera = obj.GetComponent<Camera>();
			if(camera != null){
				return camera;
			}
		}
		
		return null;
	}

    // Where the line from the viewport's centre towards viewportPos meets the viewport's side: one
    // coordinate is exactly 0 or 1. False for the centre itself, which points nowhere.
    public static bool GetViewportSidePoint(Vector2 viewportPos, out Vector2 sidePoint)
    {
        // For example, (0.75, 0.6) gives dx 0.25, dy 0.1 and reach 0.5, so the side point is (1.0,
        // 0.7).
        float dx = viewportPos.x - 0.5f;
        float dy = viewportPos.y - 0.5f;
        float reach = Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) * 2f;
        if (reach == 0f)
        {
            sidePoint = viewportPos;
            return false;
        }
        sidePoint = new Vector2(0.5f + dx / reach, 0.5f + dy / reach);
        return true;
    }

	public static bool IsOverUI(Vector3 vec)
	{
        // A UI camera that exists but is disabled counts as over UI, so callers treat the point as
        // blocked. With no UI camera at all, only the raycast decides.
        UICamera uicamera = GetUICamera();
        if (uicamera != null
            && !uicamera.enabled)
        {
            return true;
        }

        if (UICamera.Raycast(vec)) 
            return true;
		
        return false;
	}

    public static T FindInParents<T>(Transform tran) where T : Component
    {
        // Checks tran itself before its parents, and returns default(T), which is null, when no
        // ancestor has the component.
        while (tran != null && tran.GetComponent<T>() == null)
            tran = tran.parent;
        return (tran != null) ? tran.gameObject.GetComponent<T>() : default(T);
    }

    public static Transform FindPanelChildTransformWithPath(string panelName, string subPath)
    {
        GameObject panel = GetPanelGameObject(panelName);
        if (panel == null)
        {
            return null;
        }
        Transform trans = FindChildTransformWithPath(panel.transform, subPath);
        if (trans == null)
        {
            // Logs the failed path but still returns the null result.
            Debug.LogWarning(string.Format("Can not find path{0} on panel{1} ", subPath, panelName));
        }
        return trans;
	}

	/// <summary>
	/// 支持多级查找
	/// FindChildTransformWithPath(trans, "Bg/Bar")
	/// FindChildTransformWithPath(trans, "*/Bar") 参考TypeExtention.FindRecursively
	/// FindChildTransformWithPath(trans, "Bg/*/Bar") 先处理Bg/* 然后在 * / Bar
	/// FindChildTransformWithPath(trans, "Bg/*/Bar/*/Background") 逐步查找直到末尾
	/// </summary>

	public static Transform FindChildTransformWithPath(Transform trans, string subPath){
		// A null transform or empty path returns trans unchanged.
		if (trans == null || string.IsNullOrEmpty(subPath)) {
			return trans;
		}

		List<string> paths = new List<string>(subPath.Split('/'));

		if (paths.Count == 0) {
			return trans.Find(subPath);
		}else{
			if(paths[0] == "*"){
                #region MyRegion
                if (paths.Count == 1) {
                    return trans;
                }

                Transform t = trans.FindRecursively(paths[1]);

                paths.RemoveRange(0,2);
                if(t == null || paths.Count == 0)
                    return t;

                string newPath = string.Join("/",paths.ToArray()); 
                return FindChildTransformWithPath(t, newPath);
#endregion
            }else{
				int idx = paths.IndexOf("*");
				if(idx > 0) {
					List<string> pathList = paths.GetRange(0, idx);

					paths.RemoveRange(0,idx);
					string t1 = string.Join("/",pathList.ToArray());
					Transform tf = trans.Find(t1);
					if(tf == null || paths.Count == 0)
						return tf;
					
					t1 = string.Join("/",paths.ToArray());
					return FindChildTransformWithPath(tf, t1);
				}else{
					string path = string.Join("/",paths.ToArray());
					return trans.Find(path);
				}
			}
		}
	}

	public static Transform FindPanelChildTransform(string panelName, string childName)
	{
		// Searches panels in every screen, using the first screen where the name is found.
		GameObject panel = GetPanelGameObject(panelName);
		if (panel == null)
		{
			return null;
		}
		Transform trans = panel.transform.FindRecursively(childName);

		return trans;
	}

	public static Transform FindPanelChildTransform(string panelName, string parentName, string name){
		// Finds parentName anywhere in the panel, then name anywhere beneath it. Null if either
		// step fails.
		Transform parent = FindPanelChildTransform (panelName, parentName);
		if (parent != null) {
			return parent.FindRecursively (name);
		}
		return null;
	}

	/// <summary>
	/// screenHandle, panelName
	/// </summary>
	public static Transform FindPanelChildTransform(int screenHandle, string panelName, string childName)
	{
		// Same as the name-only overload but limited to one screen.
		GameObject panel = GetPanelGameObject(screenHandle, panelName);
		if (panel == null)
		{
			return null;
		}
		Transform trans = panel.transform.FindRecursively(childName);
		
		return trans;
	}

    void TryHotkeyClosePanel()
    {
        // Screens are tried from the highest handle down, so dynamic screens come first, then
        // default, reserved and resident. Hidden screens are skipped, and the loop stops at the
        // first screen that reports it closed something.
        List<int> keys = new List<int>(screens.Keys);
        keys.Sort();

        for (int idx = keys.Count - 1; idx >= 0; --idx )
        {
            UIScreen screen = screens[keys[idx]];
            if (!screen.IsVisible)
            {
                continue;
            }
            if (screen.TryHotkeyClosePanel())
            {
                break;
            }
        }
    }

    public static Texture2D TransparentTexture
    {
        get
        {
            // Created once on first access and cached statically. Unity's null comparison means it
            // is rebuilt if the texture has been destroyed.
            if (transparentTexture == null)
            {
                transparentTexture = new Texture2D(1, 1);
                transparentTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
                transparentTexture.Apply();
            }

            return transparentTexture;
        }
        
    }
    static Texture2D transparentTexture;

    public static Texture2D WhiteTexture
    {
        get
        {
            if (whiteTexture == null)
            {
                whiteTexture = new Texture2D(1, 1);
                whiteTexture.SetPixel(0, 0, new Color(1, 1, 1, 1));
                whiteTexture.Apply();
            }

            return whiteTexture;
        }

    }
    static Texture2D whiteTexture;

    /// <summary>
    /// 获得手机屏幕适配系数
    /// 因为美术制作界面图片资源的时候的屏幕宽高尺寸是 1136*640 ，所以需要通过系数来调节当前的界面，不同尺寸的手机需要不同的调节比例
    /// iphone4的尺寸是960*640
    /// android大于炒鸡平板0.8 寸的屏幕设计宽高是 1280*800
    /// 都使用什么样子的换算值呢？= Result.x/Result.y，那么就看如何获得这个比例了
    /// 象限比1.5  mobile_screenAdapter iphone4
    /// 象限比1.775 mobile_screenAdapter  iphone5
    /// 象限比1.333 mobile_screenAdapter iPad
    /// </summary>
    public static Vector2 GetCommonSize4Mobile()
    {
        // Returns the design size whose aspect ratio is nearest the current screen's. For example,
        // 1920x1080 (≈1.778) gives 1136x640, and 1280x800 (1.6) is 0.1 from 1.5 and gives 960x640.
        // The comparison is strict, so on a tie the earlier entry wins.
        KeyValuePair<float, Vector2>[] sizes = new KeyValuePair<float, Vector2>[]{ 
            new KeyValuePair<float, Vector2>(1.775f, new Vector2(1136f, 640f) ),
            new KeyValuePair<float, Vector2>(1.5f, new Vector2(960f, 640f)  ), //这是iphone4
            new KeyValuePair<float, Vector2>(4f/3f, new Vector2(1024f, 768f)  )
        };

        float curRatio = (float)Screen.width / Screen.height;
        float minRatio = 9999999f;

        Vector2 minSize = Vector2.one;

        for (int i = 0; i < sizes.Length; i++)
        {
            if ( Mathf.Abs(sizes[i].Key - curRatio) < minRatio )
            {
                minRatio = Mathf.Abs(sizes[i].Key - curRatio);
                minSize = sizes[i].Value;
            }
        }
        
        return minSize;
    }

    public static void LoadUISceneBoxModelAsync(
        string avatarPath, Vector3 position, Quaternion rotation, System.Action<GameObject> OnLoaded = null)
    {
        AssetLoader.Load(avatarPath, (ass) =>
        {
            // If the asset fails to load, nothing is instantiated and OnLoaded is never called.
            if (ass != null)
            {
                GameObject go = Instantiate(ass) as GameObject;
                go.SetLayerRecursively(LayerMask.NameToLayer("UISceneBox"));
                // The offset is added to the prefab's own local position rather than replacing it,
                // and all of this happens before OnLoaded runs.
                go.transform.localPosition += position;
                go.transform.localRotation = rotation;

                if (OnLoaded != null)
                {
                    OnLoaded(go);
                }
            }
        }, GameAsset.AssetLoadPriority.Middle, null, true);
    }

    /// <summary>
    /// 加载一个头像到UISceneBox层.
    /// </summary>
    public static void LoadUISceneBoxAvataAsync(AvatarTemplate template, Vector3 position, Quaternion rotation, System.Action<GameObject> OnLoaded = null)
    {
        AvatarLoader.Load(template, (modelGo) =>
        {
            if (modelGo != null)
            {
                modelGo.SetLayerRecursively(LayerMask.NameToLayer("UISceneBox"));

                // Unlike the model loader, the callback runs before the offset and rotation are
                // applied. It sees the unadjusted transform, and if it reparents the model, the
                // offset is then added relative to the new parent.
                if (OnLoaded != null)
                {
                    OnLoaded(modelGo);
                }
                
                modelGo.transform.localPosition += position;
                modelGo.transform.localRotation = rotation;
            }
        });
    }

    /// <summary>
    /// Set ui position 
    /// </summary>
    /// <param name="uiPosition">UI position.</param>
	public static bool SetUIPosition(Transform control, Vector3 uiPosition)
	{	
		Transform root  = GetUIRootNode();
		if(root == null)
		{
			return false;
		}
			
		// uiPosition is read as a point in UIRoot local space. The control keeps its current world
		// z, and false is returned without moving it when no instance exists.
		Vector3 vpos = root.TransformPoint(uiPosition);
		
		vpos.z = control.position.z;
		
		control.position = vpos;

		return true;
	}

    public static Vector3 CalcUIPositoin(Vector3 pos)
    {
        Transform root = GetUIRootNode();
        if (root == null)
        {
            return Vector3.zero;
        }

        // Inverse of SetUIPosition: converts a world point into UIRoot local space, or returns
        // zero without an instance.
        return root.InverseTransformPoint(pos);
    }

    /// <summary>
    /// Calculate a point in game world, convert it into UI coordinates.
    /// <param name="wpos">Point in game world</param>
    /// <return>UI coordinates in orthographic UI space.</return>
    /// </summary>
    public static Vector3 CalcWorldObjUIPosition(Vector3 wpos, Camera gameCamera = null)
	{
		Camera uicam = GetCamera();
        Camera gcamera = (gameCamera != null) ? gameCamera : Camera.main;

		// Returns zero when either camera is missing. The game camera defaults to Camera.main.
		if (uicam == null || gcamera == null)
		{
			return Vector3.zero;
		}

        Vector3 newPos = gcamera.WorldToViewportPoint(wpos);
		// A negative z means the point is behind the game camera, where the projected x and y come
		// out mirrored. Flipping them about 1 places the result on the side the point lies toward.
		if (newPos.z < 0) {
			newPos.x = 1 - newPos.x;
			newPos.y = 1 - newPos.y;
		}
        // The viewport depth is the UI camera's local z negated. For example, a camera at local z
        // -700 gives depth 700.
        newPos.z = -uicam.transform.localPosition.z;
		newPos = CalcUIPositoin(uicam.ViewportToWorldPoint(newPos));

		// Floors toward negative infinity, so -3.5 becomes -4, not -3.
		newPos.x = Mathf.FloorToInt(newPos.x);
		newPos.y = Mathf.FloorToInt(newPos.y);

		return newPos;
    }

    public static Vector3 ScreenToWorldPoint(Vector3 position)
    {
        // Requires a live instance, because GetCamera returns null without one.
        return GetCamera().ScreenToWorldPoint(position);
    }
    public static Vector3 WorldToScreenPoint(Vector3 position)
    {
        return GetCamera().WorldToScreenPoint(position);
    }
    public static void SetParentPanels(int screenHandle, object luaTbl)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.SetParentPanels(luaTbl);
    }

    public static void ClearChildPanels(int screenHandle)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.ClearChildPanels();
    }

    public static void ClearScreenWhenOpenPveMap()
    {
		UIScreen screen = null;
        if (!screens.TryGetValue(DEFAULT_SCREEN, out screen))
        {
            return;
        }
        screen.ClearScreenWhenOpenPveMap();
    }

    /// <summary>
    /// An unknown handle reports depth 0.
    /// </summary>
    public static int GetScreenTopDepth(int screenHandle)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return 0;
        }
        return screen.GetTopPanelDepth();
    }

    public static void HideTheHigherPanels(string panelName, int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.HideTheHigherPanels(panelName);
    }

    public static void ShowTheHigherPanels(string panelName, int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.ShowTheHigherPanels(panelName);
    }

    public static void RemoveHigherPanels(string panelName, int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.RemoveHigherPanels(panelName);
    }

    public static void RemoveAllHigherPanels(int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.RemoveAllHigherPanels();
    }

    public static void SetPanelFilter(object luaTbl, int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.SetPanelFilter(luaTbl);
    }

    /// <summary>
    /// 如果panel要放在top的上面，就必须在打开前调用，并且要保证的是一个时间差的，否则到打开哪里，才执行这里，为时晚矣
    /// 注意必须是有时间差的！！！
    /// </summary>
    public static void SetTopPanelBeforeOpen(string panelName, int second = 5, int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        // Only the first request for a name is acted on. While the name is in topPanelFactory,
        // later calls start no second coroutine. The coroutine runs on the screen, so it ends if
        // that screen is destroyed.
        if (!screen.topPanelFactory.ContainsKey(panelName))
        {
            screen.topPanelFactory[panelName] = true;
            screen.StartCoroutine(screen.CheckOpenTopPanelName(second, panelName));
        }
    }

    public static void DestroyAllHigherPanels(int screenHandle = DEFAULT_SCREEN)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.DestroyAllHigherPanels();
    }

    public static void SetSpecialPanel(int screenHandle, object luaTbl)
    {
        UIScreen screen = null;
        if (!screens.TryGetValue(screenHandle, out screen))
        {
            return;
        }
        screen.SetSpecialPanel(luaTbl);
    }
}
