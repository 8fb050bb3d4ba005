/*
 * Keeps a static stack of open panels as name and screen-handle pairs: pushing a panel hides the
 * one below it, and popping it shows that one again. Static methods forward to the live instance
 * set in Awake and do nothing when there is none, while the list itself is static and outlives the
 * instance. Passive calls never touch the stack. The plain pair uses HidePanel and ShowPanel on
 * the screen, and the Ex pair uses HidePanelButNoDestroy and ShowPanelButNoOpen. The class also
 * closes the top panel and forwards remind show and hide to every stacked panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PanelStack : MonoBehaviour {

	/** 界面栈
	 * 		存在界面可以从界面栈中跳出
	 *  */
	private static PanelStack Instance = null;
	private static List<KeyValuePair<string,int>> panelStacks = new List<KeyValuePair<string,int>>();
	
	public static int Count {
		get {return panelStacks.Count;}
	}
	
	public static void Clear()
	{
		panelStacks.Clear();
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	void PushPanelInternal(PanelLogic panel,bool passiveCall, bool closePrev = true)
	{
		if (null == panel)
		{
			return;
		}
		
        // Passive opens are not recorded, so they neither hide the previous panel nor appear in
        // the stack.
        if (passiveCall)
            return;

        // 检查是否存在界面
        KeyValuePair<string, int> topPanelInfo;

        // The current top is hidden before the new entry is added, so it is the panel just below
        // the new one.
        if (closePrev && GetTopPanel(out topPanelInfo))
        {
            UIScreen screen = UIUtility.GetScreen(topPanelInfo.Value);

            screen.HidePanel(topPanelInfo.Key,true);
        }
		
        panelStacks.Add(new KeyValuePair<string, int>(panel.panelName, panel.currentScreen.handle));
	}
	
	void PopPanelInternal(PanelLogic panel,bool passiveCall, bool openPrev = true)
	{
		if (null == panel)
		{
			return;
		}
		
        if (passiveCall)
            return;

        // Stack has panel
        if (panelStacks.Count > 0)
        {
            KeyValuePair<string, int> prevTopPanel;

            // The previous panel is looked up while this panel is still in the list; removal comes
            // after.
            if (openPrev && GetPrevPanelByName(panel.panelName, out prevTopPanel))
            {
                UIScreen screen = UIUtility.GetScreen(prevTopPanel.Value);

                screen.ShowPanel(prevTopPanel.Key,true);
            }

            RemovePanelStackByName(panel.panelName);
        }
	}

    void PushPanelInternalEx(PanelLogic panel, bool passiveCall ,bool hidePrev = true)
    {
        if (null == panel)
        {
            return;
        }

        if (passiveCall)
        {
            return;
        }

        KeyValuePair<string, int> panelInfo;

        if (GetTopPanel(out panelInfo))
        {
            UIScreen screen = UIUtility.GetScreen(panelInfo.Value); 
            
            if(hidePrev)
                screen.HidePanelButNoDestroy(panelInfo.Key);
        }

        panelStacks.Add(new KeyValuePair<string, int>(panel.panelName, panel.currentScreen.handle));
    }

    /// <summary>
    /// Removes only the first entry with that name; a name pushed twice leaves the later entry in
    /// place.
    /// </summary>
    void RemovePanelStackByName(string panelName)
    {
        for(int i = 0; i < panelStacks.Count;++i)
        {
            if (panelStacks[i].Key == panelName)
            {
                panelStacks.RemoveAt(i);
                break;
            }
        }
    }
	
    void PopPanelInternalEx(PanelLogic panel, bool passiveCall,bool showPrev = true)
	{
        if (null == panel)
        {
            return;
        }

        if (passiveCall)
        {
            return;
        }

        if (panelStacks.Count > 0)
        {
            KeyValuePair<string, int> prevTopPanel;

            if (GetPrevPanelByName(panel.panelName, out prevTopPanel))
            {
                UIScreen lastScreen = UIUtility.GetScreen(prevTopPanel.Value);

                // Unlike PopPanelInternal, the lookup always runs, and showPrev is handed to the
                // screen instead of skipping the call.
                lastScreen.ShowPanelButNoOpen(prevTopPanel.Key,showPrev);
            }

            RemovePanelStackByName(panel.panelName);
        }
	}
	
	void CloseTopPanelInternal()
	{
		KeyValuePair<string,int> panelinfo;
		
		if (GetTopPanel(out panelinfo))
		{
            GameObject panel = UIUtility.GetPanelGameObject(panelinfo.Value, panelinfo.Key);

            if (panel != null)
            {
                // Lua OnClickClose gets the panel name first. Only when it returns false does the
                // panel's own OnClickClose run through SendMessage, and a missing receiver is not
                // an error.
                if (!(bool)LuaSystem.Instance().CacheCall("OnClickClose", panelinfo.Key)[0])
                {
                    panel.SendMessage("OnClickClose", SendMessageOptions.DontRequireReceiver);
                }
            }
		}
	}
	
	public static void PushPanel(PanelLogic panel,bool passiveCall, bool closePrev = true)
	{
		if (null != Instance)
		{
            Instance.PushPanelInternal(panel,passiveCall, closePrev);
		}
	}
	
	public static void PopPanel(PanelLogic panel, bool passiveCall, bool openPrev = true)
	{
		if (null != Instance)
		{
            Instance.PopPanelInternal(panel,passiveCall, openPrev);
		}
	}
	
	public static void PushPanelEx(PanelLogic panel,bool passiveCall)
	{
        PushPanelEx(panel, passiveCall, true);
	}

    public static void PushPanelEx(PanelLogic panel, bool passiveCall, bool hidePrev)
    {
        if (null != Instance)
        {
            Instance.PushPanelInternalEx(panel, passiveCall, hidePrev);
        }
    }
	
	public static void PopPanelEx(PanelLogic panel, bool passiveCall)
    {
        PopPanelEx(panel, passiveCall, true);
	}

    public static void PopPanelEx(PanelLogic panel, bool passiveCall,bool showPrev)
    {
        if (null != Instance)
        {
            Instance.PopPanelInternalEx(panel, passiveCall,showPrev);
        }
    }
	
	// 通常调用关闭当前顶层界面出栈操作
	public static void CloseTopPanel()
	{
		if (null != Instance)
		{
			Instance.CloseTopPanelInternal();
		}
	}
	
	/// <summary>
	/// Walks every stacked panel by name, not only the top one.
	/// </summary>
	public static void ShowPanelWhenRemind ()
	{
		foreach(KeyValuePair<string,int> it in panelStacks)
		{
            UIUtility.ShowPanelWhenRemind(it.Key);
		}
	}
	
	public static void HidePanelWhenRemind()
	{
		foreach(KeyValuePair<string,int> it in panelStacks)
		{
            UIUtility.HidePanelWhenRemind(it.Key);
		}
	}
}
