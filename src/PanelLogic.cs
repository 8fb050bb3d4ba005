/*
 * Base class for UI panels that drives opening, refreshing and closing. Each step goes first to a
 * global Lua function, and the virtual C# hook runs when Lua returns false or the object's name is
 * in wndFilter. Init must run before Open, since Open takes its depth from the screen and layer
 * set there. Open lifts every child UIPanel's depth above the layer base, plays the tweens and can
 * blur the scene; Close drops the showing state and deactivates the object. The class also
 * disables and restores child colliders, reads a title from a Lua template and sends messages to
 * panels by name.
 */
using UnityEngine;
using LuaInterface;
using System;

using System.Collections.Generic;

// UI面板控件脚本基类, 所有UI界面脚本继承自此
public class PanelLogic : MonoBehaviour {
	
	/// <summary>
	/// Shared by all panels: counts closes since the last asset unload (see OnClickClose).
	/// </summary>
	public static int unloadTimes = 0;
	
	private string _panelName = string.Empty;
	private bool _isShowing = false;
	private UIPanelLayers _panelLayer = UIPanelLayers.fixed_wnd;

    //tween animtion objects
    public UITweener[] tweenAni = null;

    public bool blurScene; // 是否需要重叠界面模糊场景

    public bool passiveCall; // 面板是否被动调用，false代表正常开启面板，true代表面板被动调用

    /// <summary>
    /// Panels whose GameObject name is listed here skip the Lua open and close functions and always
    /// use OnOpen and OnClose.
    /// </summary>
    public static List<string> wndFilter = new List<string>()
    {
        "LoadingPanel",
        "ChatPanel",
        "PveFightPanel",
        "PveFightRightTopPanel",
        "StageBeaconPanel",
        "VoiceoverLablePanel",
        "LoginPanel",
        "PostPanel",
        "WaitPanel",
        "GuideStageFightPanel",
    };

    LuaFunction _funcOpenWnd;
    LuaFunction _funcCloseWnd;
    LuaFunction _funcRefreshWnd;

    protected bool isBindLua = false;

    #region CONST

    public string panelName { get { return _panelName; } }
	public bool isShowing { get { return _isShowing; } set { _isShowing = value; } }
	public UIPanelLayers panelLayer { get { return _panelLayer; } }

	#endregion

	#region UI DEPTH HANDLE

	/// <summary>
	/// int.MinValue marks a panel that is not open; Close sets both depth fields back to it.
	/// </summary>
	int _depth = int.MinValue;
	public int depth { get { return _depth; } }

	int _maxDepthInChildren = int.MinValue;
	public int MaxDepthInChildren { get { return _maxDepthInChildren; } }

	public virtual bool easeIn
	{ get { return false; } }

	// 因最终的原始数据会被更改
	// 所以在打开界面时, 首先保存下来原始的值
	Dictionary<int, int> originalDepthMap = new Dictionary<int, int>();

    #endregion

    public UIScreen currentScreen { get; private set; }

    public void Init(UIScreen screen, string panelName, UIPanelLayers uiLayer)
    {
        this.currentScreen = screen;
        this._panelName = panelName;
        this._panelLayer = uiLayer;
    }

	public void SetPanelDepth()
	{
        // Each child panel's first seen depth is kept in originalDepthMap, keyed by instance ID,
        // so a reopen adds the new base to the authored depth rather than to the already shifted
        // one. Authored 3 with base 100 becomes 103, and a later open with base 200 gives 203, not
        // 303. _maxDepthInChildren tracks the highest authored depth, not the shifted one.
        _depth = currentScreen.CalcPanelDepth(panelLayer);

		//因为子UIWidget取的是父节点的PanelDepth
		//当重复打开界面的时候, 父节点保存的已经不是原来的值, 而是被修改过之后的值
		UIPanel[] subPanels = this.GetComponentsInChildren<UIPanel>(true);

		foreach(UIPanel panel in subPanels)
		{
			if(panel != null)
			{
				int originalDepth;

                // 如果找到, 说明已经添加过, 复用之前的值
				if(!originalDepthMap.TryGetValue(panel.GetInstanceID(), out originalDepth))
				{
                    // 没有找到, 说明没有添加过, 添加到map中保存
					originalDepth = panel.depth;
					originalDepthMap.Add(panel.GetInstanceID(), panel.depth);
				}

				panel.depth = originalDepth + _depth;

				if(originalDepth > _maxDepthInChildren)
				{
					_maxDepthInChildren = originalDepth;
				}
			}
		}
	}

    /// <summary>
    /// The three Lua functions are looked up by global name on first use and then cached for the
    /// life of the panel.
    /// </summary>
    public LuaFunction funcOpenWnd
    {
        get
        {
            if (_funcOpenWnd == null)
            {
                _funcOpenWnd = LuaScriptMgr.Instance.GetLuaFunction("OpenWnd");
            }

            return _funcOpenWnd;
        }
    }

    LuaFunction funcCloseWnd
    {
        get
        {
            if (_funcCloseWnd == null)
            {
                _funcCloseWnd = LuaScriptMgr.Instance.GetLuaFunction("CloseWnd");
            }

            return _funcCloseWnd;
        }
    }

    LuaFunction funcRefreshWnd
    {
        get
        {
            if (_funcRefreshWnd == null)
            {
                _funcRefreshWnd = LuaScriptMgr.Instance.GetLuaFunction("RefreshWnd");
            }

            return _funcRefreshWnd;
        }
    }
	
	#region UI PANEL INTERFACE

    public void Open(bool passiveCall)
    {
        // passiveCall is visible to the hooks only during this call and is set back to false at
        // the end.
        this.passiveCall = passiveCall;

        SetPanelDepth();

        gameObject.SetActive(true);

        if (!isShowing)
        {
            isShowing = true;

            try
            {
                // Lua OpenWnd receives the panel object, and a true result means Lua handled the
                // open. Any exception is logged, and the tweens and blur below still run.
                if (wndFilter.Contains(name) || !(bool)funcOpenWnd.Call(this)[0])
                {
                    OnOpen();
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }

            // 如果此UI界面上的动画对象不为空, 则播放指定的动画
            if (tweenAni != null)
            {
                for (int i = 0; i < tweenAni.Length; ++i)
                {
                    if (tweenAni[i])
                    {
                        tweenAni[i].PlayForward();
                    }
                }
            }

            if (easeIn)
            {
                UIPanel panel = GetComponent<UIPanel>();

                if(panel)
                {
                    // Starts fully transparent and fades to opaque over half a second.
                    panel.alpha = 0.0f;
                    TweenAlpha.Begin(this.gameObject, 0.5f, 1.0f);
                }
            }
        }
        else
        {
            // A repeated Open on a panel already showing only refreshes: Lua RefreshWnd gets the
            // panel name, and OnRefresh runs if it returns false.
            if (!(bool)funcRefreshWnd.Call(panelName)[0])
            {
                OnRefresh();
            }
        }

        if (blurScene)
        {
            ScreenBlurEffect.SetEnable(true);
        }

        this.passiveCall = false;
    }
	
	public void Close(bool passiveCall = false)
	{
        this.passiveCall = passiveCall;

        if (isShowing)
        {
            // Lua CloseWnd and OnClose run only if the panel was showing, but the depth reset,
            // blur off and deactivation below happen on every call.
            if (wndFilter.Contains(name) || !(bool)funcCloseWnd.Call(this)[0])
                OnClose();

            isShowing = false;
        }

        _depth = int.MinValue;
        _maxDepthInChildren = int.MinValue;

        if (blurScene)
        {
            ScreenBlurEffect.SetEnable(false);
        }

        gameObject.SetActive(false);

        this.passiveCall = false;
    }
	
	protected virtual void OnOpen() {}
	protected virtual void OnClose() {}
    protected virtual void OnRefresh() { }
	
	public virtual string GetPanelTitle()
	{
        // Reads the title field of this panel's entry in the UIPanelTemplate Lua table, and
        // returns an empty string when the table, the entry or the field is missing.
        LuaTable uiPanelMeta = TemplateLuaData.GetTemplate("UIPanelTemplate");

        if (uiPanelMeta == null)
            return string.Empty;

        LuaTable panelMeta = uiPanelMeta[panelName] as LuaTable;

        if (panelMeta == null)
            return string.Empty;

        return panelMeta["title"] == null ? string.Empty : ((string)panelMeta["title"]);
	}
	
    // 用于快捷键关闭
	public virtual bool CanHotkeyClose()
	{
		return false;
	}
	
	public virtual bool OnHotkeyClose()
	{
		return true;
	}
	
	// 关闭面板
	public virtual void OnClickClose()
	{
        // With tweens, closing is a reverse play that PanelCtrlMgr's finish handler turns into a
        // hide. While the first tween is still running, the click is ignored.
        if (tweenAni != null && tweenAni.Length > 0)
        {
            if (tweenAni[0].enabled)
                return;

            for (int i = 0; i < tweenAni.Length; i++)
            {
                tweenAni[i].PlayReverse();
            }
        }
        else
        {
            UIUtility.HidePanel(this);

            // gcFlag picks the unload policy: 1 unloads and collects on every close, 0 unloads
            // every 10th close, a larger value N unloads every Nth close, and a negative value
            // does nothing. With gcFlag 3, unloadTimes goes 1, 2, 3, and the third close unloads
            // and resets it to 0.
            if (gcFlag == 1)
            {
                PanelLogic.unloadTimes = 0;
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
            else if (gcFlag >= 0)
            {
                PanelLogic.unloadTimes++;

                if (PanelLogic.unloadTimes >= (gcFlag == 0 ? 10 : gcFlag))
                {
                    PanelLogic.unloadTimes = 0;

                    Resources.UnloadUnusedAssets();
                }
            }
        }
    }

    public int gcFlag { get; set; }

    // 为了解决界面打开时在3d世界点击没反映的bug, 当隐藏时关掉CS
    public bool isEnabled
    {
        get { return enabledFlag; }
        // Setting false records each active child BoxCollider with its current enabled state and
        // turns it off, leaving the root's own collider alone. Setting true restores those states
        // and clears the record. A repeated set of the same value is ignored, so the record is
        // never overwritten with the already disabled states.
        set
        {
            if (enabledFlag == value)
                return;

            enabledFlag = value;

            if (enabledFlag)
            {
                if (collideList.Count == 0)
                    return;

                foreach (var e in collideList)
                {
                    e.Key.enabled = e.Value;
                }

                collideList.Clear();
            }
            else
            {
                collideList.Clear();

                var lst = gameObject.GetComponentsInChildren<BoxCollider>();

                foreach (var e in lst)
                {
                    if (e.gameObject == this.gameObject) continue;
                    collideList.Add(new KeyValuePair<BoxCollider, bool>(e, e.enabled));
                    e.enabled = false;
                }
            }
        }
    }

    // 启用标记
    private bool enabledFlag = true;

    private List<KeyValuePair<BoxCollider, bool>> collideList = new List<KeyValuePair<BoxCollider, bool>>();

    // 供lua调用
    public static bool SendEventToPanel(string panelName, string eventName)
    {
        // Returns true when the panel script is found, whether or not it has a method named
        // eventName.
        var script = UIUtility.GetPanelScript<PanelLogic>(UIUtility.DEFAULT_SCREEN, panelName);

        if (script != null)
        {
            script.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like the overload above, but passes one argument to the receiver and searches the screen
    /// given by screenHandle.
    /// </summary>
    public static bool SendEventToPanel(string panelName, string eventName,object value,int screenHandle = 3)
    {
        var script = UIUtility.GetPanelScript<PanelLogic>(screenHandle, panelName);

        if (script != null)
        {
            script.SendMessage(eventName,value, SendMessageOptions.DontRequireReceiver);

            return true;
        }

        return false;
    }
    #endregion
}
