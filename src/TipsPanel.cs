/*
 * Shows one or more tip panels as a single group and places the group beside the control that
 * triggered it. The static Show methods store a request in tipsShowInfo and ask UIUtility to show
 * the panel, and OnOpen reads that request. OnOpen clones tip prefabs from panelList, which are
 * looked up by name in panelMap, and fills them with data. ShowPanel then re-lays out each tip,
 * arranges the tips side by side and picks an on-screen position near a trigger collider or a
 * fixed rect. HideTips clears the request, and OnClose destroys every cloned tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TipsPanel : PanelLogic
{
    public UISprite uiSprite;
    public GameObject[] panelList;
	public GameObject TipsTextItem;
	
    /// <summary>
    /// Size of the whole group as set by CalculateSize: x is the sum of the tip background widths,
    /// y is the tallest background height.
    /// </summary>
    private Vector3 mSize = Vector3.zero;
    /// <summary>
    /// Facts about the first tip only: background width (x), background height (y), local x (z) and
    /// local y (w). Used to offset the final group position.
    /// </summary>
    private Vector4 mSize0 = Vector4.zero;
    /// <summary>
    /// Tip panels cloned by this instance. They are laid out by CalculateSize and destroyed in
    /// ClosePanel.
    /// </summary>
    private List<UITips> tipsList = new List<UITips>();

    /// <summary>
    /// Static name-to-prefab lookup, rebuilt from panelList in Awake.
    /// </summary>
    private static Dictionary<string, GameObject> panelMap = new Dictionary<string, GameObject>();
    /// <summary>
    /// Pending request written by the static Show methods before the panel opens. A null value
    /// makes OnOpen hide the panel at once.
    /// </summary>
    private static ShowTipsInfo tipsShowInfo = null;
    private enum ShowTipsTypes
    {
        Custom,
        Simple,
    }

    private class ShowTipsInfo
    {
        public ShowTipsTypes Type = ShowTipsTypes.Custom;
    }

    private class ShowCustomTipsInfo : ShowTipsInfo
    {
        public class Para
        {
            public string name;
            public object[] objs;
            public Para(string name, object[] objs)
            {
                this.name = name;
                this.objs = objs;
            }
        }
        public Para[] Paras;
        public bool Clear;
        public bool UseFixedPosition;

        public ShowCustomTipsInfo(Para[] paras, bool clear, bool fixdPosition = false)
        {
            Type = ShowTipsTypes.Custom;
            Paras = paras;
            Clear = clear;
            UseFixedPosition = fixdPosition;
        }
    }

    private class ShowSimpleTipsInfo : ShowTipsInfo
    {
        public string[] Paras;
        public int Width;
        public ShowSimpleTipsInfo(string[] paras, int width)
        {
            Type = ShowTipsTypes.Simple;
            Paras = paras;
            Width = width;
        }
    }    

    private void Awake()
    {
        // Entries are overwritten by name, so if panelList holds duplicate names the last prefab
        // wins.
        panelMap.Clear();

        foreach (GameObject go in panelList)
        {

            panelMap[go.name] = go;
        }

        // The template background stays hidden; CreateBackground activates each clone it makes.
        uiSprite.gameObject.SetActive(false);
    }

    protected override void OnOpen()
    {
        if (tipsShowInfo == null)
        {
            UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
            return;
        }
        // Types other than Custom and Simple fill nothing, but ShowPanel still runs.
        if (tipsShowInfo.Type == ShowTipsTypes.Custom)
        {
            OpenCustomTips(tipsShowInfo as ShowCustomTipsInfo);
        }
        else if (tipsShowInfo.Type == ShowTipsTypes.Simple)
        {
            OpenSimpleTips(tipsShowInfo as ShowSimpleTipsInfo);
        }
        ShowPanel();
    }
    private bool bUseFixedPosition = false;
    private void OpenCustomTips(ShowCustomTipsInfo cti)
    {
        // Without Clear, new tips are appended next to those left from an earlier request.
        if (cti.Clear)
        {
            ClosePanel();
        }

        // An entry with an empty name, or with no matching prefab, adds nothing. An entry with
        // null objs still gets a new clone, but it is left unfilled.
        foreach (ShowCustomTipsInfo.Para para in cti.Paras)
        {
            if (!string.IsNullOrEmpty(para.name))
            {
                UITips tipPanel = GetPanelGameObject(para.name, false);
                if (tipPanel != null)
                {
                    if (para.objs != null)
                    {
                        tipPanel.SetData(para.objs);
                    }
                }
            }
        }
        if (cti.UseFixedPosition)
        {
            bUseFixedPosition = true;
        }
        else
        {
            bUseFixedPosition = false;
        }
    }

    private void OpenSimpleTips(ShowSimpleTipsInfo cti)
    {
        bUseFixedPosition = false;
        // solo is true, so an existing TipsCommonPanel is reused and each simple request adds one
        // TipsTextItem per string. The width is applied only when it is positive.
        UITips tipPanel = GetPanelGameObject("TipsCommonPanel", true);
        if (tipPanel != null && TipsTextItem != null)
        {
            foreach (string text in cti.Paras)
            {
                GameObject tipsItem = tipPanel.AddItem(this.TipsTextItem);
                TipsTextItem tti = tipsItem.GetComponent<TipsTextItem>();
                if (tti != null)
                {
                    if (cti.Width > 0)
                    {
                        tti.LineWidth = cti.Width;
                    }
                    tti.Text = text;
                }
            }
        }
    }

    protected override void OnClose()
    {  
        ClosePanel();

    }


    /// <summary>
    /// Get tips panel game object by name
    /// if Solo is true, we will not create a new object
    /// !!!!!DO NOT USE REF PARENT TO STORE TIPS PANELS
    /// </summary>
    public UITips GetPanelGameObject(string name, bool solo)
    {
        //是否重用object
        if (solo)
        {
            // With solo set, the first live tip whose GameObject name matches is returned;
            // otherwise, or when nothing matches, a new clone is made.
            foreach (UITips panel in tipsList)
            {
                if (panel != null)
                {
                    if (panel.gameObject.name == name)
                    {
                        return panel;
                    }
                }
            }
        }

        UITips currPanel = null;
        GameObject currPanelGameObject = null;
        panelMap.TryGetValue(name, out currPanelGameObject);

        if (currPanelGameObject != null)
        {
            GameObject panelObject = UnityEngine.Object.Instantiate(currPanelGameObject) as GameObject;
            // Instantiate gives clones a "(Clone)" suffix, so the name is reset here to let later
            // solo lookups match it.
            panelObject.name = name;
            panelObject.SetActive(true);
            panelObject.transform.AttachTo(transform);
            currPanel = panelObject.GetComponent<UITips>();
        }
        else
        {
            Debug.LogWarning("Can't find tips panel " + name);
        }

        // Each new tip gets its own background, cloned from uiSprite, and is tracked. Null is
        // returned when the prefab is missing or has no UITips.
        if (currPanel != null)
        {
            currPanel.CreateBackground(uiSprite);
            tipsList.Add(currPanel);
        }
        return currPanel;
    }

    public void ShowPanel()
    {
        // Each tip is re-laid out first so its background size is current before UpdatePosition
        // measures it.
        foreach (UITips panel in tipsList)
        {
            if (panel != null)
            {
                panel.Reposition();
            }
        }
        UpdatePosition();
    }

    public void ClosePanel()
    {
        foreach (UITips panel in tipsList)
        {
            if (panel != null)
            {
                // Items are cleared before the panel object is destroyed, and the list is emptied
                // afterwards, so a later open starts with no tips.
                panel.ClearItems();
                UnityEngine.Object.DestroyImmediate(panel.gameObject);
            }
        }

        tipsList.Clear();
    }

    /// <summary>
    /// Convert the specified position from world space to NGUI screen space.
    /// </summary>

    Vector3 PosToScreen(Vector3 pos)
    {
        Vector3 pos2 = pos * UIUtility.screenScale;
        return pos2;
    }

    public void UpdatePosition()
    {
        // This must run first: it arranges the tips and sets mSize and mSize0, which
        // CalculatePosition and the offsets below read.
        CalculateSize();

        Vector3 pos = Vector3.zero;
        Vector3 size = Vector3.zero;
        Vector3 offset = Vector3.zero;
        if (bUseFixedPosition)
        {
            // The centre of FixedRect is the anchor and its size is the area the group must avoid.
            // Both are scaled by UIUtility.screenScale.
            pos = new Vector3(FixedRect.x, FixedRect.y, 0);
            pos += new Vector3(FixedRect.width / 2, FixedRect.height / 2, 0);
            size = new Vector3(FixedRect.width, FixedRect.height, 0);
            pos = CalculatePosition(PosToScreen(pos), PosToScreen(size));

            transform.position = UIUtility.GetCamera().ScreenToWorldPoint(pos);
            pos = transform.localPosition;
            // The chosen screen point is moved by half the first tip's width and height and by its
            // local y, then rounded to whole units.
            pos.x = Mathf.Round(pos.x + mSize0.x / 2f);
            pos.y = Mathf.Round(pos.y - mSize0.y / 2f - mSize0.w);
            pos.z = 0;

            transform.localPosition = pos;
        }
        else if (UITipsTrigger.GetTriggerCollider() != null)
        {            
            // Only a BoxCollider contributes a size and a centre offset; any other collider is
            // treated as a point at its transform.
            BoxCollider boundBox = null;
            if (UITipsTrigger.GetTriggerCollider() is BoxCollider)
            {
                boundBox = (BoxCollider)UITipsTrigger.GetTriggerCollider();
            }

            if (boundBox != null)
            {
                size = boundBox.size;
                offset = boundBox.center;
            }

            pos = UIUtility.GetCamera().WorldToScreenPoint(UITipsTrigger.GetTriggerCollider().transform.position);
            pos += PosToScreen(offset);
            
            pos = CalculatePosition(pos, PosToScreen(size));

                        transform.position = UIUtility.GetCamera().ScreenToWorldPoint(pos);
                        pos = transform.localPosition;
                        pos.x = Mathf.Round(pos.x + mSize0.x / 2f);
                        pos.y = Mathf.Round(pos.y - mSize0.y / 2f - mSize0.w);
                        pos.z = 0;

                        transform.localPosition = pos;
        }
        else
        {
            // With no fixed position and no trigger collider there is nothing to anchor to, so the
            // panel hides itself.
            UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
        }
    }

    private void CalculateSize()
    {
        mSize = Vector3.zero;        
		// First pass: each tip is shifted right by the summed widths of the tips before it. For
		// example, widths 100 and 150 with heights 80 and 120 move the second tip right by 100 and
		// give mSize = (250, 120).
		foreach (UITips uiTips in tipsList)
		{
			if (uiTips != null)
			{
				float prevX = mSize.x;
				int w = uiTips.background.width;
				int h = uiTips.background.height;
				mSize.x += w;
				mSize.y = Mathf.Max(mSize.y, h);
				Vector3 pos = uiTips.gameObject.transform.localPosition;
				pos.x += prevX;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				uiTips.gameObject.transform.localPosition = pos;
			}
		}
		// Second pass: shorter tips are raised by half the height gap. In the example, the tip of
		// height 80 moves up by 20.
		foreach (UITips uiTips in tipsList)
		{
			if (uiTips != null)
			{
				//无须修改，只用于获取本来高度
				int h = uiTips.background.height;        	
				Vector3 pos = uiTips.gameObject.transform.localPosition;
				if (h < mSize.y)
				{
					//在同一个高度
					pos.y += (mSize.y - h) / 2f;
				}
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				uiTips.gameObject.transform.localPosition = pos;
			}
		}


        // With an empty list, mSize0 keeps its values from the previous layout.
        if (tipsList.Count > 0)
        {
            mSize0.x = tipsList[0].background.width;
            mSize0.y = tipsList[0].background.height;
            mSize0.z = tipsList[0].gameObject.transform.localPosition.x;
            mSize0.w = tipsList[0].gameObject.transform.localPosition.y;
        }

    }

    /// <summary>
    /// 判断提示框的范围是否超出屏幕，
    /// 如果超出，重设坐标
    /// </summary>
    private Vector3 CalculatePosition(Vector3 pos, Vector3 size)
    {

        // The four candidates are the group's top-left corner placed above-left, above-right,
        // below-left and below-right of the anchor rectangle, which is centred on pos. Screen y
        // grows upward.
        float finalPadding = 1f;

        float w = Screen.width;
        float h = Screen.height;

        Vector3 mSize = PosToScreen(this.mSize);
        Vector3[] corners = new Vector3[4];
        corners[0] = new Vector3(pos.x - size.x / 2f - mSize.x * finalPadding, pos.y + size.y / 2f + mSize.y * finalPadding, pos.z);
        corners[1] = new Vector3(pos.x + size.x / 2f, pos.y + size.y / 2f + mSize.y * finalPadding, pos.z);
        corners[2] = new Vector3(pos.x - size.x / 2f - mSize.x * finalPadding, pos.y - size.y / 2f, pos.z);
        corners[3] = new Vector3(pos.x + size.x / 2f, pos.y - size.y / 2f, pos.z);

        // The first candidate whose whole group rectangle lies inside the screen wins. For
        // example, on a 1280x720 screen with anchor (100,300), size (50,40) and group (200,100),
        // candidate 0 starts at x = -125 and fails. Candidate 1 spans x 125..325 and y 320..420,
        // fits, and returns (125,420).
        for (int i = 0; i < corners.Length; ++i)
        {
            float x1 = corners[i].x;
            float y1 = corners[i].y;
            float x2 = corners[i].x + mSize.x * finalPadding;
            float y2 = corners[i].y - mSize.y * finalPadding;
            Vector2 min = new Vector2(0, 0);
            Vector2 max = new Vector2(w, h);
            if (x1 >= min.x && x1 <= max.x && y1 >= min.y &&
                y1 <= max.y && x2 >= min.x && x2 <= max.x && y2 >= min.y && y2 <= max.y)
            {
                return corners[i];
            }
        }



#region 拆分坐标
        // If no candidate fits, x is kept and y moves halfway from the anchor to the top of the
        // screen, for example 300 becomes 510 when h = 720. An anchor at or above the top edge
        // gives y = 0.
        if (h - pos.y > 0f)
        {
            return new Vector3(pos.x, (h - pos.y) / 2f + pos.y, pos.z);
        }

        return new Vector3(pos.x, 0f, pos.z);
#endregion
    }

    /// <summary>
    /// The request is stored before the panel is shown because OnOpen reads it from tipsShowInfo.
    /// </summary>
    private static void ShowTipsInternal(ShowCustomTipsInfo.Para[] paras, bool clear)
    {
        tipsShowInfo = new ShowCustomTipsInfo(paras, clear);
        UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
    }

    /// <summary>
    /// Used only when a custom request sets fixedPosition; its coordinates are scaled by
    /// UIUtility.screenScale before use.
    /// </summary>
    public static Rect FixedRect = new Rect(0, 0, 0, 0);
    private static void ShowTipsInternal(ShowCustomTipsInfo.Para[] paras, bool clear, bool fixedPosition)
    {
        tipsShowInfo = new ShowCustomTipsInfo(paras, clear, fixedPosition);
        UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
    }

    public static void ShowSimpleTips(string[] paras, int width)
    {
        tipsShowInfo = new ShowSimpleTipsInfo(paras, width);
        UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
    }    

    public static void ShowTips(string name = "", object[] objs = null)
    {
        // Only forwards the name and data to the cached Lua function "ShowTips"; nothing in this
        // class changes here.
        LuaSystem.Instance().CacheCall("ShowTips", new object[] { name, objs });
	
    }

    ///封装调用的参数列表
    public static void ShowTips2(string name1, object[] objs1, string name2, object[] objs2)
    {
        // Builds two custom tips, clearing any existing ones first, and places them beside the
        // trigger rather than at FixedRect.
        ShowTipsInternal(new ShowCustomTipsInfo.Para[] {
            new ShowCustomTipsInfo.Para(name1, objs1),
            new ShowCustomTipsInfo.Para(name2, objs2) }, true);
    }
	/// <summary>
	/// Hide the ToolTip image
	/// </summary>
	public static void HideTips()
	{
        // Clearing the request makes any later OnOpen hide the panel instead of reusing stale
        // data.
        tipsShowInfo = null;
        UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "TipsPanel");
	}
}
