/*
 * Manages a set of UI panels under this object, keyed by name. Panels are loaded asynchronously
 * from a Lua template table, instantiated as children, opened through their PanelLogic, and closed
 * and destroyed when hidden. While an asset is still loading, show, hide and toggle requests only
 * update a wanted-state flag in loadingPanels. OnPanelAssetLoaded reads that flag to either open
 * or discard the instance. Showing a panel on top deactivates the deeper panels and records them
 * under its name in hiddenPanel, so HidePanel can reactivate them; substitution pairs let a child
 * replace a shown parent and bring the parent back when the child closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public sealed class UIScreen : MonoBehaviour {
    /// <summary>
    /// Records one pending asset load; panelLoadList keeps these in request order, with at most one
    /// entry per panel name.
    /// </summary>
    class LoadingPanelInfo
    {
        public GameObject assetObj;
        public string panelName;
        public LoadingPanelInfo( string pname )
        {
            panelName = pname;       
        }
    }

    string willCloseTopPanelName;

	// Panels
    Dictionary<string, PanelLogic> panelMap = new Dictionary<string, PanelLogic>(); 
    /// <summary>
    /// Panel name to wanted visibility for panels whose asset is still loading; an entry exists
    /// only between LoadPanel and the load callback.
    /// </summary>
    Dictionary<string, bool> loadingPanels = new Dictionary<string, bool>();
    /// <summary>
    /// Child panel name to the parent panel it replaced; the parent is reshown when the child
    /// closes.
    /// </summary>
    Dictionary<string, string> substitution = new Dictionary<string, string>();

    /// <summary>
    /// Names that GetHigherPanels never collects or hides.
    /// </summary>
    List<string> panelFilter = new List<string>();

    /// <summary>
    /// Panel name to the names it deactivated when shown on top, used to reactivate them when it
    /// closes.
    /// </summary>
    Dictionary<string, List<string>> hiddenPanel = new Dictionary<string, List<string>>();
    /// <summary>
    /// Names that should hide deeper panels once they are opened; each entry is consumed when its
    /// panel opens.
    /// </summary>
    public Dictionary<string, bool> topPanelFactory = new Dictionary<string, bool>();

    /// <summary>
    /// Nested counters starting at 1: every false call must be balanced by a true call, so after
    /// two SetVisible(false) calls the panels need two SetVisible(true) calls before they show
    /// again.
    /// </summary>
    int visibleCount = 1;
    int enableCount = 1;
    public int handle = -1;

    // HUD
    HudPanelRoot hudRoot;

    List<LoadingPanelInfo> panelLoadList = new List<LoadingPanelInfo>();

    LuaTable _panelTemplate;
    List<string> listParentPanel = new List<string>();

    List<string> listSpecialPanel = new List<string>();

    public bool IsVisible
    {
        get { return visibleCount > 0; }
    }
    public bool IsEnable
    {
        get { return enableCount > 0 && visibleCount > 0; }
    }    
    void Start()
    {
    }
    void OnDestroy()
    {
        Destroy();
    }
    public void Destroy()
    {
        substitution.Clear();
        foreach (PanelLogic i in panelMap.Values)
        {
            if (i != null && i.gameObject != null)
            {
                Destroy(i.gameObject);
            }
        }
        panelMap.Clear();

        loadingPanels.Clear();

        hiddenPanel.Clear();
        topPanelFactory.Clear();

        listSpecialPanel.Clear();
    }

    public void SetVisible(bool show)
    {
        if (show)
        {
            visibleCount++;
        }
        else
        {
            visibleCount--;
        }
        
        // The shared counter decides the state of every loaded panel, not only a particular one.
        foreach (PanelLogic i in panelMap.Values)
        {
            i.gameObject.SetActive(visibleCount > 0);
        }
    }

    public void SetEnable(bool enable)
    {
        if (enable)
        {
            enableCount++;
        }
        else
        {
            enableCount--;
        }
        RefreshLayer();
    }

    /// <summary>
    /// Picks the layer from both counters, with hidden taking precedence over disabled:
    /// visibleCount 0 gives UIInvisible whatever enableCount is, visible and enabled gives UI2D,
    /// and visible but disabled gives UIDisable.
    /// </summary>
    void RefreshLayer()
    {
        int toLayer = 0;
        if (visibleCount > 0)
        {
            if (enableCount > 0)
            {
                toLayer = LayerMask.NameToLayer("UI2D");
            }
            else
            {
                toLayer = LayerMask.NameToLayer("UIDisable");
            }
        }
        else
        {
            toLayer = LayerMask.NameToLayer("UIInvisible");
        }

        // Only walks the hierarchy when the layer actually changes.
        if (gameObject.layer != toLayer)
        {
            TypeExtention.SetLayerRecursively(gameObject, toLayer);
        }
    }
    /// <summary>
    /// Runs the Lua ReOpenWnd handler for an already loaded panel without calling Open; names that
    /// are not loaded are ignored.
    /// </summary>
    public void ShowPanelButNoOpen(string panelName, bool showPrev)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic))
        {
            if (showPrev)
            {
                logic.gameObject.SetActive(true);
            }
            LuaSystem.Instance().CacheCall("ReOpenWnd", logic);
        }
    }
    
    /// <summary>
    /// Opens a loaded panel directly or starts loading it. If the panel is already loading, only
    /// its wanted state is set to shown, so the load callback opens it.
    /// </summary>
    public void ShowPanel(string panelName, bool passiveCall = false)
    {
        if (loadingPanels.ContainsKey(panelName))
        {
            loadingPanels[panelName] = true;
            return;
        }
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic))
        {
            logic.Open(passiveCall);

            // A pending on-top request is consumed here: stopping coroutines cancels any
            // CheckOpenTopPanelName timeout, then the panels deeper than this one are deactivated
            // and recorded.
            bool topVal;
            if (topPanelFactory.TryGetValue(panelName, out topVal))
            {
                if (topVal == true)
                {
                    topPanelFactory.Remove(panelName);
                    StopAllCoroutines();
                    HideTheHigherPanels(panelName);
                }
            }
        }
        else
        {
            LoadPanel(panelName, passiveCall, false);
        }
    }

    /// <summary>
    /// Flags the panel before showing it, so whichever path opens it, now or after loading, hides
    /// the panels above it.
    /// </summary>
    public void ShowPanelOnTheTop(string panelName)
    {
        topPanelFactory[panelName] = true;
        ShowPanel(panelName);
    }

    /// <summary>
    /// Only deactivates the object; the panel stays in panelMap and is not closed.
    /// </summary>
    public void HidePanelButNoDestroy(string panelName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic))
        {
            logic.gameObject.SetActive(false);  
        }
    }

    /// <summary>
    /// Closes and destroys a loaded, showing panel, first reactivating the panels it hid when shown
    /// on top and dropping that record. During loading, only the wanted state is cleared, so the
    /// instance is destroyed when it arrives.
    /// </summary>
    public void HidePanel(string panelName, bool passiveCall = false)
    {
        if (loadingPanels.ContainsKey(panelName))
        {
            loadingPanels[panelName] = false;
            return;
        }

        ShowTheHigherPanels(panelName);
        RemoveHigherPanels(panelName);

        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic) && logic != null && logic.isShowing)
        {
            logic.Close(passiveCall);
            // Runs after Close so a substituted parent comes back once this child is gone; the map
            // entry is removed before Destroy so lookups stop finding it.
            TryRevertSubstitution(panelName);
            panelMap.Remove(panelName);
            Destroy(logic.gameObject);
        }  
    }

    public void ShowPanelWhenRemind(string panelName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic) && logic != null)
        {
            logic.gameObject.SetActive(true);
        }
    }

    public void HidePanelWhenRemind(string panelName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic) && logic != null)
        {
            logic.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the wanted state during loading; otherwise IsPanelShowing chooses between hide and
    /// show.
    /// </summary>
    public void TogglePanel(string panelName)
    {
        if (loadingPanels.ContainsKey(panelName))
        {
            loadingPanels[panelName] = !loadingPanels[panelName];
            return;
        }
        if (IsPanelShowing(panelName))
        {
            HidePanel(panelName);
        }
        else
        {
            ShowPanel(panelName);
        }
    }

    /// <summary>
    /// Hides a shown parent passively, shows the child and remembers the pair, so closing the child
    /// restores the parent. If the parent is not showing, the child is simply shown and no pair is
    /// recorded.
    /// </summary>
    public void SubstitutePanel(string parentPanel, string childPanel)
    {
        if (IsPanelShowing(parentPanel) == true)
        {
            substitution[childPanel] = parentPanel;
            HidePanel(parentPanel, true);
            ShowPanel(childPanel);
        }
        else
        {
            ShowPanel(childPanel);
        }
    }

    /// <summary>
    /// Does nothing while this panel is itself the parent in any recorded pair. Otherwise, if it
    /// replaced a parent, that parent is shown and the pair removed.
    /// </summary>
    public void TryRevertSubstitution(string panelName)
    {
        foreach (string i in substitution.Values)
        {
            if (i == panelName)
            {
                return;
            }
        }
        string parent = string.Empty;
        if (substitution.TryGetValue(panelName, out parent))
        {
            ShowPanel(parent);
            substitution.Remove(panelName);
        }
    }

    /// <summary>
    /// For a loading panel this reports the wanted state, not whether the panel is on screen.
    /// </summary>
    public bool IsPanelShowing(string panelName)
    {
        if (loadingPanels.ContainsKey(panelName))
        {
            return loadingPanels[panelName];
        }
        PanelLogic logic = null;
        return panelMap.TryGetValue(panelName, out logic) && logic.isShowing;
    }

    /// <summary>
    /// Each layer gets a band of 100 depths; for example, layer value 3 starts at 300.
    /// </summary>
    public int CalcPanelDepth(UIPanelLayers layer)
    {
        return (int)layer * 100/* panelPerLayer*/;
    }

    /// <summary>
    /// Finishes a load: names and parents the instance, then either registers and opens it or
    /// destroys it, depending on the wanted state recorded while loading.
    /// </summary>
    void OnPanelAssetLoaded(string panelName, GameObject panel,  bool passiveCall,bool IsNeedTop)
    {
        LuaTable panelData = (LuaTable)panelTemplate[panelName];

        panel.name = panelName;
        Vector3 originPosition = panel.transform.localPosition;
        Vector3 originScale = panel.transform.localScale;
        Quaternion originRotation = panel.transform.localRotation;


        // Assigning parent keeps the world transform and so changes the local values. The original
        // local scale and rotation are therefore restored, and the local position is kept with z
        // set to 0.
        panel.transform.parent = gameObject.transform;
        panel.transform.localPosition = new Vector3(originPosition.x, originPosition.y, 0);
        panel.transform.localScale = originScale;
        panel.transform.localRotation = originRotation;

		// Matches the screen's current layer, so a panel loaded while the screen is disabled or
		// invisible gets the same layer.
		TypeExtention.SetLayerRecursively(panel, gameObject.layer);

        PanelLogic logic = panel.GetComponent<PanelLogic>();
        // A prefab without PanelLogic on its root cannot be managed: the error pauses the editor
        // and the load is abandoned.
        if (logic == null)
        {
            Debug.LogError("PanelLogic must attach to the root gameobject of the panel " + panel.name);
            Debug.Break();
            loadingPanels.Remove(panelName);
            Destroy(panel);
            return;
        }
        bool isShowing = loadingPanels[panelName];
        loadingPanels.Remove(panelName);
        if (isShowing )
        {
            // Lua numbers arrive as double and are cast to int; with IsNeedTop set, the template
            // layer is replaced by Top.
            logic.Init( this, panelName, !IsNeedTop ? (UIPanelLayers)((int)(double)panelData["panelLayer"]) : UIPanelLayers.Top);
            logic.gcFlag = (int)(double)panelData["gcFlag"];
            panelMap[panelName] = logic;
            logic.Open(passiveCall);


            bool topVal;
            if (topPanelFactory.TryGetValue(panelName, out topVal))
            {
                if (topVal == true)
                {
                    topPanelFactory.Remove(panelName);
                    StopAllCoroutines();
                    HideTheHigherPanels(panelName);
                }
            }
        }
        else
        {
            Destroy(logic.gameObject);
        }
    }

    /// <summary>
    /// Read from the template store on first use and cached afterwards.
    /// </summary>
    LuaTable panelTemplate
    {
        get
        {
            if (_panelTemplate == null)
            {
                _panelTemplate = TemplateLuaData.GetTemplate("UIPanelTemplate");
            }
            return _panelTemplate;
        }
    }

	/// <summary>
	/// A name with no template entry is ignored and no loading entry is created. Otherwise the
	/// panel is marked as loading with wanted state shown, and its record is moved to the end of
	/// panelLoadList before the asset load starts.
	/// </summary>
	private void LoadPanel(string panelName, bool passiveCall, bool isNeedTop)
	{
        LuaTable panelData = (LuaTable)panelTemplate[panelName];
        if (panelData == null)
        {
            return;
        }

        loadingPanels[panelName] = true;

        int idx = panelLoadList.FindIndex(v => v.panelName == panelName);
        if (idx >= 0)
            panelLoadList.RemoveAt(idx);
        panelLoadList.Add(new LoadingPanelInfo(panelName));

        AssetLoader.LoadBy(gameObject, (string)panelData["assetPath"], delegate (Object asset)
        {
            // The callback removes this panel's record; a null asset drops the loading entry so a
            // later ShowPanel can start a new load.
            if (panelLoadList.Count > 0)
            {
                int findIdx = panelLoadList.FindIndex(v => v.panelName == panelName);
                panelLoadList.RemoveAt(findIdx);
                if (asset != null)
                {
                    GameObject panel = (GameObject)Instantiate(asset);
                    OnPanelAssetLoaded(panelName, panel, passiveCall, isNeedTop);
                }
                else
                {
                    loadingPanels.Remove(panelName);
                }
            }
        }, GameAsset.AssetLoadPriority.High , null );        
    }

    public GameObject GetPanelGameObject(string panelName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic))
        {
            return logic.gameObject;
        }

        return null;
    }
    /// <summary>
    /// Returns the name of the first other loaded panel, in dictionary order, that is active and
    /// deeper than the given panel, skipping specialName and names in listSpecialPanel. Returns an
    /// empty string when the given panel is not loaded or no such panel exists.
    /// </summary>
    public string IsPanelInView(string panelName, string specialName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic) == false)
        {
            return string.Empty;
        }

        foreach (var p in panelMap)
        {
            bool boolSpecial = false;
            if (p.Value != null && listSpecialPanel != null && listSpecialPanel.Contains(p.Value.panelName) == true)
            {
                boolSpecial = true;
            }

            if (panelName != p.Value.panelName && specialName != p.Value.panelName
                && p.Value.gameObject.activeSelf && p.Value.depth > logic.depth && boolSpecial == false)
            {
                return p.Value.panelName;
            }
        }
        return string.Empty;
           
    }

    /// <summary>
    /// Counts loaded panels whose own active flag is set; the bool test also skips destroyed
    /// components.
    /// </summary>
    public int CalcActivePanel()
    {
        int nSum = 0;
        foreach (var p in panelMap)
        {
            if(p.Value && p.Value.gameObject.activeSelf)
            {
                ++nSum;
            }
        }
        return nSum;
    }

    /// <summary>
    /// Returns null both for a name that is not loaded and for a panel whose script is not a T.
    /// </summary>
    public T GetPanelScript<T>(string panelName) where T : PanelLogic
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic))
        {
            return logic as T;
        }

        return null;
    }

  	#region HUD

    /// <summary>
    /// Creates the HUD root on the first call, with its own UIPanel and the screen's layer, and
    /// returns it at once. The floating text prefab is attached later when its load finishes;
    /// nothing is attached if the template or asset is missing.
    /// </summary>
    public HudPanelRoot GetHUDRoot()
    {
        if (hudRoot == null)
        {
            GameObject rootGo = new GameObject("HUD Root");
			rootGo.transform.AttachTo(transform, true);
            rootGo.layer = gameObject.layer;
            rootGo.AddComponent<UIPanel>();

            hudRoot = rootGo.AddComponent<HudPanelRoot>();

            HudPanelTemplate hudTemplate = TemplateDict<string, HudPanelTemplate>.GetTemplate("floatingtext");
            if (hudTemplate != null)
            {
                AssetLoader.LoadBy(rootGo, hudTemplate.assetPath, (Object asset) =>
                {
                    if (asset == null)
                    {
                        return;
                    }
                    GameObject gameObject = asset as GameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    GameObject hud = Instantiate(gameObject) as GameObject;
					hud.transform.AttachTo(rootGo.transform, true);
                }, GameAsset.AssetLoadPriority.Middle, null);
            }
        }
        return hudRoot;
    }

    #endregion

    /// <summary>
    /// Closes the showing panel in the highest panelLayer that allows hotkey closing, and tries
    /// lower layers when higher ones refuse. Returns false if no panel qualifies. The order within
    /// one layer is not defined, because List.Sort is not stable.
    /// </summary>
    public bool TryHotkeyClosePanel()
    {
        List<PanelLogic> sortList = new List<PanelLogic>(panelMap.Values);
        sortList.Sort((PanelLogic left, PanelLogic right) =>
        {
            return left.panelLayer.CompareTo(right.panelLayer);
        });
        for (int i = sortList.Count - 1; i >= 0; --i)
        {
            PanelLogic currentLogic = sortList[i];
            if (!currentLogic.isShowing)
            {
                continue;
            }
            if (currentLogic.CanHotkeyClose())
            {
                // The object name equals the panel name set in OnPanelAssetLoaded, so it works as
                // the panelMap key.
                HidePanel(currentLogic.gameObject.name);
                return true;
            }
        }
         
        return false;
    }

    /// <summary>
    /// Replaces the list of panels that ClearChildPanels keeps; a null argument leaves the current
    /// list unchanged.
    /// </summary>
    public void SetParentPanels( object luaTbl )
    {
        if (luaTbl == null)
        {
            return;
        }
        LuaTable luaTable = (LuaTable)luaTbl;

        listParentPanel.Clear();
        // Lua arrays are 1-based, hence i + 1; entries that are not strings are skipped.
        for(int i=0; i<luaTable.Count; ++i)
        {
            object data = (object)luaTable[i + 1];
            if (data is string)
            {
                listParentPanel.Add(data as string);
            }
        }
    }

    /// <summary>
    /// Closes every showing panel not named in listParentPanel. Unlike HidePanel, it does not
    /// reactivate panels recorded by on-top requests.
    /// </summary>
    public void ClearChildPanels()
    {
        List<string> listClearPanel = new List<string>();
        foreach (var p in panelMap)
        {
             if (listParentPanel.Contains(p.Key) == true)
            {
                continue;
            }

            // A panel that is still loading is marked unwanted, so it is destroyed when it
            // arrives.
            if (loadingPanels.ContainsKey(p.Key))
            {
                loadingPanels[p.Key] = false;
            }
            else if (p.Value != null && p.Value.isShowing)
            {
                listClearPanel.Add(p.Key);
            }
        }
        
        // Closing happens in a second pass because removing from panelMap while enumerating it
        // would throw.
        foreach (string clearPanel in listClearPanel)
        {
            PanelLogic logic = null;
            if (panelMap.TryGetValue(clearPanel, out logic) && logic != null && logic.isShowing)
            {
                logic.Close();
                TryRevertSubstitution(clearPanel);
                panelMap.Remove(clearPanel);
                Destroy(logic.gameObject);
            }  
        }
	}

    /// <summary>
    /// Same two-pass close as ClearChildPanels, except that the kept set is these four fixed names
    /// instead of listParentPanel.
    /// </summary>
    public void ClearScreenWhenOpenPveMap()
    {
        List<string> listClearPanel = new List<string>();
        foreach (var p in panelMap)
        {
            if (p.Key == "ToolbarPanel" ||
                p.Key == "ChatPanel" ||
                p.Key == "HUD Root" ||
                p.Key == "MapPanel")
            {
                continue;
            }
            if (loadingPanels.ContainsKey(p.Key))
            {
                loadingPanels[p.Key] = false;
            }
            else if (p.Value != null && p.Value.isShowing)
            {
                listClearPanel.Add(p.Key);
            }
        }

        foreach (string clearPanel in listClearPanel)
        {
            PanelLogic logic = null;
            if (panelMap.TryGetValue(clearPanel, out logic) && logic != null && logic.isShowing)
            {
                logic.Close();
                TryRevertSubstitution(clearPanel);
                panelMap.Remove(clearPanel);
                Destroy(logic.gameObject);
            }
        }
    }

    /// <summary>
    /// Takes the largest panel depth, or 0 if none is positive. A depth of 100 or more is turned
    /// into its layer band by integer division, so 305 returns 3, while a depth of 40 is returned
    /// unchanged.
    /// </summary>
    public int GetTopPanelDepth()
    {
        int depth = 0;
        foreach (PanelLogic logic in panelMap.Values)
        {
            if (depth < logic.depth)
            {
                depth = logic.depth;
            }
        }
        if(depth >= 100)
        {
            return depth / 100;
        }
        return depth;
        
    }

    /// <summary>
    /// Uses the panel's UIPanel depth as the threshold; a panel without UIPanel hides and records
    /// nothing.
    /// </summary>
    public void HideTheHigherPanels(string panelName)
    {
        PanelLogic logic = null;
        if (panelMap.TryGetValue(panelName, out logic) && logic != null)
        {
            UIPanel uiPanel = logic.gameObject.GetComponent<UIPanel>();
            if (uiPanel != null)
            {
                GetHigherPanels(panelName, uiPanel.depth, true);
            }
        }
    }

    /// <summary>
    /// Reactivates recorded panels that are still loaded; the record itself is left for
    /// RemoveHigherPanels.
    /// </summary>
    public void ShowTheHigherPanels(string panelName)
    {
        List<string> hiddenPanels;
        if (hiddenPanel.TryGetValue(panelName, out hiddenPanels) && hiddenPanels != null)
        {                     
            foreach (string hidenOne in hiddenPanels)
            {
                PanelLogic logic = null;
                if (panelMap.TryGetValue(hidenOne, out logic) && logic != null)
                {
                    if (!logic.gameObject.activeSelf)
                    {
                        logic.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects showing, active, unfiltered panels whose UIPanel depth is strictly greater than
    /// depth, and deactivates them when bHide is set. A non-empty result is stored under key,
    /// replacing any earlier record; an empty result returns null and leaves any previous record in
    /// place.
    /// </summary>
    public List<string> GetHigherPanels( string key, int depth, bool bHide = false )
    {
        List<string> higherPanels = new List<string>();
        foreach (var p in panelMap)
        {
            if (p.Value != null)
            {
                UIPanel uiPanel = p.Value.gameObject.GetComponent<UIPanel>();
                if (!panelFilter.Contains(p.Key) && uiPanel != null && uiPanel.depth > depth && p.Value.isShowing && p.Value.gameObject.activeSelf)
                {
                    higherPanels.Add(p.Key);
                    if (bHide)
                    {
                        if (!panelFilter.Contains(p.Key))
                        {
                            if (p.Value.gameObject.activeSelf)
                            {
                                p.Value.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        if (higherPanels.Count > 0)
        {
            hiddenPanel[key] = higherPanels;
            return higherPanels;
        }
        return null;
    }

    public void RemoveHigherPanels(string key)
    {
        if (hiddenPanel.ContainsKey(key))
        {
            hiddenPanel.Remove(key);
        }
    }

    /// <summary>
    /// Also drops pending on-top requests.
    /// </summary>
    public void RemoveAllHigherPanels()
    {
        hiddenPanel.Clear();
        topPanelFactory.Clear();
    }

    public void RemoveOneHigherPanel(string key, string panelName)
    {
        List<string> hiddenPanels;
        if (hiddenPanel.TryGetValue(key, out hiddenPanels) && hiddenPanels != null)
        {
            hiddenPanels.Remove(panelName);
        }
    }

    /// <summary>
    /// Iterates over a copy because HidePanel removes entries from hiddenPanel during the loop.
    /// </summary>
    public void DestroyAllHigherPanels()
    {
        foreach (var p in new List<KeyValuePair<string, List<string>>>(hiddenPanel))
        {
            List<string> destroyPanels = p.Value;
            foreach (var panelName in destroyPanels)
            {
                HidePanel(panelName);
            }
        }
        RemoveAllHigherPanels();       
    }

    /// <summary>
    /// Replaces the names that GetHigherPanels excludes, reading the Lua array the same 1-based way
    /// as SetParentPanels.
    /// </summary>
    public void SetPanelFilter(object luaTbl)
    {
        if (luaTbl == null)
        {
            return;
        }
        LuaTable luaTable = (LuaTable)luaTbl;

        panelFilter.Clear();
        for (int i = 0; i < luaTable.Count; ++i)
        {
            object data = (object)luaTable[i + 1];
            if (data is string)
            {
                panelFilter.Add(data as string);
            }
        }
    }

    /// <summary>
    /// Cancels the on-top request for key if the panel has not opened within the given seconds.
    /// Opening an on-top panel stops all coroutines on this component, which ends any wait still
    /// pending.
    /// </summary>
    public IEnumerator CheckOpenTopPanelName(int second,string key)
    {
        yield return new WaitForSeconds(second);
        if (topPanelFactory.ContainsKey(key))
        {
            topPanelFactory.Remove(key);
        }
    }

    /// <summary>
    /// Replaces the names that IsPanelInView ignores, reading the Lua array the same 1-based way as
    /// SetParentPanels.
    /// </summary>
    public void SetSpecialPanel(object luaTbl)
    {
        if (luaTbl == null)
        {
            return;
        }
        LuaTable luaTable = (LuaTable)luaTbl;

        listSpecialPanel.Clear();
        for (int i = 0; i < luaTable.Count; ++i)
        {
            object data = (object)luaTable[i + 1];
            if (data is string)
            {
                listSpecialPanel.Add(data as string);
            }
        }
    }
}
