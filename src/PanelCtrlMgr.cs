/*
 * Gives panel code fast access to a panel's controls through an inspector-filled array: a
 * GameObject, or its NGUI button, sprite, toggle or label, found by name or by position. It also
 * forwards tooltip and close events to Lua. On Awake it hooks the first tween so that every second
 * time the tween finishes, the panel is hidden. The Lua table it holds is disposed when the object
 * is destroyed.
 */
using UnityEngine;
using LuaInterface;

// ------------------------------------------------------------
// C#面板公共组件管理器, 挂到面板根节点上.
// 对于控件比较多的面板, 大大缩短在界面逻辑层中查找控件的时间.
// ------------------------------------------------------------
public class PanelCtrlMgr : PanelLogic
{
	// 这个vecCtrl必须保证与lua源码中的顺序一致
	public GameObject[] vecCtrl;
	// 将组件对应的GameObject在这里赋值, 以便检查
	public GameObject[] objScripts;

    public LuaTable luaTable;
	
	/// <summary>
	/// Scans the array in order and returns the first control whose name compares equal, or null
	/// when none matches.
	/// </summary>
	public GameObject GetCtrl(string strName)
	{
		for (int i = 0; i < vecCtrl.Length; ++i)
		{
			if (vecCtrl[i].name.CompareTo(strName) == 0)
				return vecCtrl[i];
		}
		
		return null;
	}
	
	public GameObject GetCtrl(int nIndex)
	{
		if (nIndex < 0 || nIndex >= vecCtrl.Length)
			return null;
		
		return vecCtrl[nIndex];
	}
	
	/// <summary>
	/// The index getters return null for an index outside the array, and GetComponent also gives
	/// null when the control lacks that component.
	/// </summary>
	public UIButton GetButton(int nIndex)
	{
		if (nIndex < 0 || nIndex >= vecCtrl.Length)
			return null;
		
		return vecCtrl[nIndex].GetComponent<UIButton>();
	}

	public UISprite GetSprite(int nIndex)
	{
		if (nIndex < 0 || nIndex >= vecCtrl.Length)
			return null;
		
		return vecCtrl[nIndex].GetComponent<UISprite>();
	}
	
	public UIToggle GetToggle(int nIndex)
	{
		if (nIndex < 0 || nIndex >= vecCtrl.Length)
			return null;
		
		return vecCtrl[nIndex].GetComponent<UIToggle>();
	}

	public UILabel GetLabel(int nIndex)
	{
		if (nIndex < 0 || nIndex >= vecCtrl.Length)
			return null;
		
		return vecCtrl[nIndex].GetComponent<UILabel>();
	}

	public void OnTooltip(bool show)
	{
		if (null != luaTable)
		{
			// Calls the table's own OnTooltip with the table as the first argument, so the Lua
			// side can use it as self.
			LuaFunction func = luaTable.RawGetFunc("OnTooltip");
			
			if (null != func)
				func.Call(luaTable, show);
		}
	}

	[ContextMenu("CopyFromCtrlMgr")]
	public void CopyFromCtrlMgr()
	{
		PanelCtrlMgr oTemp = this.gameObject.GetComponent<PanelCtrlMgr>();
		
		if (oTemp != null && oTemp != this)
		{
			if (oTemp.vecCtrl.Length > 0)
				vecCtrl = new GameObject[oTemp.vecCtrl.Length];
			
			if (oTemp.objScripts.Length > 0)
				objScripts = new GameObject[oTemp.objScripts.Length];
			
			for (int i = 0; i < oTemp.vecCtrl.Length; ++i)
			{
				vecCtrl[i] = oTemp.vecCtrl[i];
			}
			
			for (int i = 0; i < oTemp.objScripts.Length; ++i)
			{
				objScripts[i] = oTemp.objScripts[i];
			}
		}
	}

    bool isHiding = true;

    void Awake()
    {
        if (tweenAni != null && tweenAni.Length > 0)
        {
            // isHiding starts true, so the first finish (the forward play from Open) sets it
            // false, and the next finish (the reverse play from OnClickClose) sets it true and
            // hides the panel.
            tweenAni[0].onFinished.Add(new EventDelegate(()=>{
                isHiding = !isHiding;
                if (isHiding)
                {
                    UIUtility.HidePanel(this);
                }
            }));
        }
    }

    public void OnDestroy()
    {
        if (luaTable != null)
        {
            luaTable.Dispose();
        }

        luaTable = null;
    }

    public void CloseWnd()
    {
        LuaSystem.Instance().CacheCall("OnClickClose", gameObject.name);
    }
}
