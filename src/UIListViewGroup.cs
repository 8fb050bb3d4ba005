/*
 * Builds a scrolling NGUI list from ListViewItem data. Each added item gets a clone of the hidden
 * template object, parented under the grid and linked both ways with its UIListViewItem view.
 * Callers add items with AddItem and then call AddOver once; AddOver repositions the grid and,
 * when clipOutItem is set, passes the panel's visible bounds to every item. FlushListView and
 * AddOnceItem bundle that sequence. Removal hides each item and destroys its clone, and viewItems
 * records what is currently shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIListViewGroup : MonoBehaviour {

	public UIScrollView scrollView;
	public UIGrid viewGrid;
	public GameObject uiItemObject;
	public bool clipOutItem = false;
	
	private List<ListViewItem> viewItems = new List<ListViewItem>();
	
	void Awake()
	{
		if (scrollView == null || viewGrid == null || uiItemObject == null)
		{
			Debug.LogError("UIListViewGroup class need UIScrollView and viewGrid and item!!!");
			return;
		}
		viewItems = new List<ListViewItem>();
		
		// The template stays under the scroll view but inactive, so only its clones made in
		// AddItem appear in the grid.
		uiItemObject.gameObject.transform.parent = scrollView.gameObject.transform;
		uiItemObject.SetActive(false);
	}
	
	public void ClearAllByItemAfter(ListViewItem item)
	{
		if (!viewItems.Contains(item)) return;
		int index = viewItems.Count-1;
		while(index >= 0)
		{
			ListViewItem item2 = viewItems[index];
			item2.Hide();
			
			if (item2.uiItem != null && item2.uiItem.gameObject != null)
			{
				item2.uiItem.gameObject.transform.parent = null;
				GameObject.Destroy(item2.uiItem.gameObject);
			}
			viewItems.Remove(item2);
			index--;
			if (item2 == item) break;
		}
		AddOver();		
	}
	
	public void ClearViewItems()
	{
		if (viewItems == null) return;
		
		foreach (ListViewItem item in viewItems)
		{
			item.Hide();
			
			if (item.uiItem != null && item.uiItem.gameObject != null)
			{
				item.uiItem.gameObject.transform.parent = null;
				GameObject.Destroy(item.uiItem.gameObject);
			}
		}
		viewItems.Clear();
	}
	
	/// <summary>
	/// 添加项目,请注意ViewItems顺序,添加完毕后需要调用一次AddOver
	/// </summary>
	/// <param name="item">项目</param>
	public void AddItem(ListViewItem item)
	{
		if (scrollView == null || viewGrid == null || uiItemObject == null || item == null || viewItems == null) return;
		
		GameObject obj = GameObject.Instantiate(uiItemObject) as GameObject;
		obj.SetActive(true);
		
		UIListViewItem view = obj.GetComponent<UIListViewItem>();
		
		if (view != null)
		{
			view.item = item;
			item.uiItem = view;
			item.Initialize();
			view.Show();
			
			//是否取消裁剪超边的Item
			if (clipOutItem) 
			{
				UIEventListener.Get(obj).onDrag = OnDragScrollView;
			}
				
		}
		obj.transform.parent = viewGrid.gameObject.transform;
		obj.transform.position = Vector3.zero;
		obj.transform.localScale = new Vector3(1,1,1);
		
		//scrollView拖拽物处理
		UIDragScrollView dragScroll = obj.GetComponent<UIDragScrollView>();
		if (dragScroll != null)
		{
			dragScroll.scrollView = this.scrollView;
		}
		else
		{
			dragScroll =obj.AddComponent<UIDragScrollView>();
			dragScroll.scrollView = this.scrollView;
		}
		
		viewItems.Add(item);
	}
	
	/// <summary>
	///  复用ViewItem处理
	/// </summary>
	public void AddOver()
	{
		if (viewGrid != null)
		{
			viewGrid.Reposition();
		}
		OnDragScrollView(null,Vector2.zero);
	}
	
	
	/// <summary>
	/// 刷新卡牌是否需要复用
	/// </summary>
	public void OnDragScrollView(GameObject obj, Vector2 step)
	{
		if (scrollView == null || viewGrid == null || !clipOutItem) return;
		
		UIPanel panel = scrollView.gameObject.GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 finalClipRegion = panel.finalClipRegion;
		
		// Horizontal visible range in grid-local units, as (right edge, left edge): with clip x=0,
		// width 400 and the grid at x=-100, this gives (300, -100). The next line does the same
		// vertically, as (top, bottom).
		Vector2 clipScope = new Vector2(finalClipRegion.x + finalClipRegion.z * 0.5f -viewGrid.transform.localPosition.x ,finalClipRegion.x + finalClipRegion.z * 0.5f - finalClipRegion.z - viewGrid.transform.localPosition.x);
		
		Vector2 clipScope2 = new Vector2(finalClipRegion.y + finalClipRegion.w * 0.5f - viewGrid.transform.localPosition.y ,finalClipRegion.y + finalClipRegion.w * 0.5f  - finalClipRegion.w - viewGrid.transform.localPosition.y );
		
		foreach (ListViewItem item in viewItems)
		{
			item.FlushEnableCard(clipScope,clipScope2);
		}
	}
	
	public void ResetScrollView()
	{
		if (scrollView != null)
		{
			Vector3 newOff = new Vector3(scrollView.panel.clipOffset.x, scrollView.panel.clipOffset.y, 0);
			scrollView.MoveRelative(newOff);	
		}

	}
	
	public void FlushListView(ListViewItem[] items)
	{
		// Replaces the whole list: old clones are destroyed before the new items are cloned in
		// array order.
		ClearViewItems();
		foreach (ListViewItem view in items)
		{
			AddItem(view);
		}
		AddOver();
	}
	
	public void AddOnceItem(ListViewItem item)
	{
		AddItem(item);
		AddOver();
	}
}
