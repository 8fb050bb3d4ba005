/*
 * Shows a window of recycled slide items, each bound to a data index, at the slot positions the
 * items' transforms held on load, and pages through the data one step at a time. Items move
 * between a linked list of shown items, kept in slot order, and a stack of hidden ones.
 * RepositionWithDataIndex fills the slots around the focus slot showingItemIndex. SlidePrev and
 * SlideNext shift items one slot with a 0.3 second tween and recycle the item that falls off an
 * end. Data comes from the items' handlers and is bounded by maxItemSize when that is positive,
 * and every change ends in RefreshController, which updates buttons, indicator and listeners from
 * the item in the focus slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LitUISlideView : MonoBehaviour {

	public LitUISlideViewItem[] slideItems ;

	public int showingItemIndex ;

	/// <summary>
	/// Upper bound on data indices when positive; zero or below leaves validity to each item's own
	/// handlers and keeps both buttons shown.
	/// </summary>
	public int maxItemSize = -1 ;

	public GameObject userPrefab ;

	public GameObject notifyObject ;
	public string notifyMethod = "OnSlideViewUpdate" ;
	public string notifyRefreshMethod = "OnSlideViewRefreshed";
	public string notifyRefreshMethofLua = string.Empty ;
	
	public GameObject prevBtnObject ;
	public GameObject nextBtnObject ;

	public LitSlideViewIndicator viewIndeicator ;

	public bool isRefreshOnStart = true;

	/// <summary>
	/// Slots are indexed 0 to transInfo.Length - 1, one per slide item, so with five items the last
	/// slot is 4.
	/// </summary>
	private int lastShowIndex { get { return transInfo.Length - 1; } }
	private int firstShowIndex { get { return 0; } } 
	private LitUISlideViewItem firstItem { get { return showingItems.First.Value; } }
	private LitUISlideViewItem lastItem { get { return showingItems.Last.Value; } }
	
	/// <summary>
	/// Slot layout captured once in Awake from each item's starting transform; placement and tweens
	/// target these entries.
	/// </summary>
	private LitTransformInfo[] transInfo ;
	
	private LinkedList<LitUISlideViewItem> showingItems = new LinkedList<LitUISlideViewItem>();
	private Stack<LitUISlideViewItem> hidenItems = new Stack<LitUISlideViewItem>();
	/// <summary>
	/// Count of running ShowItem tweens; slides are refused while it is above zero, and OnDisable
	/// resets it after stopping them.
	/// </summary>
	private int  motionFlag ;
	
	void Awake () {
		// An empty item list or a focus slot outside it disables the component, so Start,
		// SlidePrev and SlideNext do nothing.
		if (slideItems == null || slideItems.Length == 0 || showingItemIndex >= slideItems.Length || showingItemIndex < 0) {
			this.enabled = false ;
			return ;
		}

		// Every slot transform must be recorded before any item is moved by the loop below.
		transInfo = new LitTransformInfo[slideItems.Length] ;
		for (int i = 0; i < transInfo.Length; i++) {
			transInfo[i] = new LitTransformInfo(slideItems[i].transform, -1) ;
			slideItems[i].Init (userPrefab, notifyObject, notifyMethod) ;
		}

		// Pushing in reverse leaves slideItems[0] on top; the stack then holds as many items as
		// there are slots, so the fill loops in RepositionWithDataIndex can Peek without running
		// dry.
		for (int i = slideItems.Length - 1; i >= 0 ; --i) {
			LitUISlideViewItem item = slideItems[i] ;
			ShowItemImmediate(item, lastShowIndex) ;
			item.gameObject.SetActive(false) ;
			hidenItems.Push(item) ;
		}
	}

	void Start() {
		if (isRefreshOnStart) {
			RepositionWithDataIndex(0) ;
		}
	}

	/// <summary>
	/// Snaps each shown item onto its target slot, since a stopped tween would leave it midway and
	/// its motionFlag decrement would never run.
	/// </summary>
	void OnDisable () {
		StopAllCoroutines () ;
		foreach (LitUISlideViewItem item in showingItems) {
			transInfo[item.showIndex].ApplyTo (item.transform) ;
		}
		motionFlag = 0 ;
	}
	
	/// <summary>
	/// Hides every item, then refills the slots so that data index dIndex lands in the focus slot
	/// and its neighbours take consecutive indices; filling stops at the first index the data
	/// rejects, leaving later slots empty.
	/// </summary>
	public void RepositionWithDataIndex(int dIndex) {
		while (showingItems.Count > 0) {
			LitUISlideViewItem item = showingItems.Last.Value ;
			ShowItemImmediate(item, lastShowIndex) ;
			item.gameObject.SetActive(false) ;
			hidenItems.Push(item) ;
			showingItems.RemoveLast() ;
		}
		
		// With the focus at slot 2 and dIndex 0, filling starts at slot 2 with data 0 so no
		// negative index is requested; slots 0 and 1 stay empty.
		if (showingItemIndex >= dIndex) {
			for (int si = showingItemIndex - dIndex; si < transInfo.Length ; ++ si) {
					
				LitUISlideViewItem hideItem = hidenItems.Peek() ;
				bool added = TryAddShowItem(hideItem, dIndex - (showingItemIndex - si), si, true) ;
					
				if (!added) {
					break ;
				}
				hidenItems.Pop() ;
			}
		} else {
			// With the focus at slot 2 and dIndex 5, slot 0 gets data 3, slot 2 gets data 5 and so
			// on up to the last slot.
			for (int i = 0; i < transInfo.Length ; ++i) {
				LitUISlideViewItem hideItem = hidenItems.Peek() ;
				bool added = TryAddShowItem(hideItem, i + dIndex - showingItemIndex, i, true) ;
				
				if (!added) {
					break ;
				}
				hidenItems.Pop() ;
			}
		}
		
		RefreshController() ;
	}
	
	/// <summary>
	/// Moves the content one step toward lower data indices: shown items shift one slot up, and an
	/// item for the data index before the first shown one enters at the low end.
	/// </summary>
	public void SlidePrev () {
		if (motionFlag > 0 || !enabled) {
			return;
		}

		// Recycles the item in the last slot, then starts a tween moving each remaining item one
		// slot up; showIndex is bumped at once, before the tween runs. withoutFirst skips the item
		// just added at the front, which is already placed.
		System.Action<bool> foreach_ShowOperate = delegate(bool withoutFirst) {
			LitUISlideViewItem item = lastItem ;
			if (item.showIndex == lastShowIndex) {
				transInfo[firstShowIndex].ApplyTo (item.transform) ;
				item.gameObject.SetActive (false) ;
				hidenItems.Push (item) ;
				showingItems.RemoveLast () ;
			}

			for (var node = showingItems.Last; node != null; node = node.Previous) {
				if (withoutFirst && node == showingItems.First) {
					break ;
				}
				item = node.Value ;
				StartCoroutine(ShowItem(item, ++ item.showIndex)) ;
			}
		} ;

		// Items remain below the focus, so shifting keeps the focus filled; the new item takes the
		// slot the old first item left, which stays empty if data index first - 1 is rejected.
		if (firstItem.showIndex < showingItemIndex) {
			foreach_ShowOperate.Invoke(false) ;
			if (hidenItems.Count > 0) {
				LitUISlideViewItem hideItem = hidenItems.Peek() ;
				bool added = TryAddShowItem(hideItem, firstItem.dataIndex - 1, firstItem.showIndex - 1, false) ;
				if (added) {
					hidenItems.Pop() ;
				}
			}
		} else if (hidenItems.Count > 0) {
			LitUISlideViewItem hideItem = hidenItems.Peek();
			int showIndex = Mathf.Max(firstItem.showIndex - 1, firstShowIndex) ;
			bool added = TryAddShowItem(hideItem, firstItem.dataIndex - 1, showIndex, false);
			if (added) {
				hidenItems.Pop () ;
				
				foreach_ShowOperate.Invoke(true) ;
			}
		} else if (lastItem.showIndex == lastShowIndex) {
			LitUISlideViewItem lastItem = this.lastItem ;
			int dIndex = lastItem.dataIndex ;
			int showIndex = Mathf.Max(firstItem.showIndex - 1, firstShowIndex) ;
			int prevDataIndex = firstItem.dataIndex - 1 ;
			showingItems.RemoveLast () ;
			bool added = TryAddShowItem(lastItem, prevDataIndex, showIndex, false) ;
			
			if (added) {
				foreach_ShowOperate.Invoke(true) ;
			} else {
				showingItems.AddLast (lastItem) ;
				lastItem.showIndex = lastShowIndex ;
				lastItem.UpdateUserData(dIndex) ;
			}
		}
		
		RefreshController () ;
	}

	/// <summary>
	/// Mirror of SlidePrev toward higher data indices: items shift one slot down, the item in slot
	/// 0 is recycled, and new data enters after the last shown item.
	/// </summary>
	public void SlideNext () {
		if (motionFlag > 0 || !enabled) {
			return;
		}
		
		System.Action<bool> foreach_ShowOperate = delegate(bool withoutLast) {
			LitUISlideViewItem item = firstItem ;
			if (item.showIndex == 0) {
				transInfo[lastShowIndex].ApplyTo (item.transform) ;
				item.gameObject.SetActive (false) ;
				hidenItems.Push (item) ;
				showingItems.RemoveFirst () ;
			}
			
			for (var node = showingItems.First; node != null; node = node.Next) {
				if (withoutLast && node == showingItems.Last) {
					break ;
				}
				item = node.Value ;
				StartCoroutine(ShowItem(item, -- item.showIndex)) ;
			}
		} ;
		
		// Items remain above the focus; after the shift, lastItem.showIndex + 1 is the slot the
		// old last item left.
		if (lastItem.showIndex > showingItemIndex) {
			foreach_ShowOperate.Invoke(false) ;
			if (hidenItems.Count > 0) {
				LitUISlideViewItem hideItem = hidenItems.Peek() ;
				bool added = TryAddShowItem(hideItem, lastItem.dataIndex + 1, lastItem.showIndex + 1) ;
				if (added) {
					hidenItems.Pop() ;
				}
			}
		} else if (hidenItems.Count > 0) {
			LitUISlideViewItem hideItem = hidenItems.Peek();
			int showIndex = Mathf.Min(lastItem.showIndex + 1, lastShowIndex) ;
			bool added = TryAddShowItem(hideItem, lastItem.dataIndex + 1, showIndex);
			if (added) {
				hidenItems.Pop () ;

				foreach_ShowOperate.Invoke(true) ;
			}
		} else if (firstItem.showIndex == firstShowIndex) {
			LitUISlideViewItem firstItem = this.firstItem ;
			int dIndex = firstItem.dataIndex ;
			int showIndex = Mathf.Min(lastItem.showIndex + 1, lastShowIndex) ;
			int nextDataIndex = lastItem.dataIndex + 1 ;
			showingItems.RemoveFirst () ;
			bool added = TryAddShowItem(firstItem, nextDataIndex, showIndex) ;
			
			if (added) {
				foreach_ShowOperate.Invoke(true) ;
			} else {
				showingItems.AddFirst (firstItem) ;
				firstItem.showIndex = firstShowIndex ;
				firstItem.UpdateUserData(dIndex) ;
			}
		}

		RefreshController () ;
	}
	
	/// <summary>
	/// Tweens the item from its current transform to its slot over 0.3 seconds of frame time, then
	/// snaps exactly onto it; at 60 frames per second that is about 18 steps.
	/// </summary>
	private IEnumerator ShowItem (LitUISlideViewItem item, int showIndex) {
		++ motionFlag ;

		item.gameObject.SetActive(true) ;
		
		LitTransformInfo tranFrom = new LitTransformInfo(item.transform, -1) ;
		LitTransformInfo tranTo = transInfo[showIndex] ;
		
		for (float timer = 0.0f; timer < 0.3f; timer += Time.deltaTime) {
			tranTo.ApplyTo (item.transform, tranFrom, timer / 0.3f) ;
			yield return null;
		}
		tranTo.ApplyTo (item.transform) ;

		-- motionFlag ;
	}
	
	private void ShowItemImmediate(LitUISlideViewItem item, int showIndex) {
		LitTransformInfo tran = transInfo [showIndex];
		item.showIndex = showIndex ;
		tran.ApplyTo (item.transform) ;
	}
	
	/// <summary>
	/// Places the item and adds it to the front or back of the shown list only if its data index is
	/// accepted; on rejection its transform, slot and list membership are unchanged, though its
	/// content may already have been refilled.
	/// </summary>
	private bool TryAddShowItem (LitUISlideViewItem item, int dIndex, int sIndex, bool toLast = true) {
		bool willshow = TryUpdateUserData(item, dIndex) ;
		if (!willshow) {
			return false ;
		}
		
		ShowItemImmediate (item, sIndex) ;

		item.gameObject.SetActive (true) ;
		
		if (toLast) {
			showingItems.AddLast (item) ;
		} else {
			showingItems.AddFirst (item) ;
		}

		return true ;
	}

	/// <summary>
	/// Negative indices are always rejected. With maxItemSize 5, index 5 is filled but rejected
	/// while 4 is accepted; with no bound the item's handlers decide.
	/// </summary>
	private bool TryUpdateUserData(LitUISlideViewItem item, int dIndex) {
		if (dIndex < 0) {
			return false ;
		}
		if (maxItemSize <= 0) {
			return item.TryUpdateUserData(dIndex) ;
		}
		item.UpdateUserData(dIndex) ;
		return dIndex < maxItemSize ;
	}

	/// <summary>
	/// Returns early when the focus slot is empty, so buttons, indicator and notifications keep
	/// their previous state.
	/// </summary>
	private void RefreshController() {
		LitUISlideViewItem item = null ;
		foreach (LitUISlideViewItem itr in showingItems) {
			if (itr.showIndex == showingItemIndex) {
				item = itr ;
				break ;
			}
		}

		if (item == null) {
			return ;
		}
		
		if (nextBtnObject != null) {
			// With maxItemSize 5 the next button shows for data 0 to 3 and hides at 4.
			nextBtnObject.SetActive (item.dataIndex < maxItemSize - 1 || maxItemSize <= 0) ;
		}
		if (prevBtnObject != null) {
			prevBtnObject.SetActive (item.dataIndex > 0 || maxItemSize <= 0) ;
		}

		if (viewIndeicator != null && maxItemSize > 0) {
			viewIndeicator.Indicate(item.dataIndex, maxItemSize) ;
		}

		if (notifyObject != null && !string.IsNullOrEmpty(notifyRefreshMethod)) {
			notifyObject.SendMessage(notifyRefreshMethod, SendMessageOptions.DontRequireReceiver);
		}

		if (!string.IsNullOrEmpty(notifyRefreshMethofLua)) {
			LuaSystem.Instance().RunUIScript(notifyRefreshMethofLua, this) ;
		}
	}
	
	/// <summary>
	/// Shown items are searched first; hidden items keep the slot they were last placed at, so one
	/// can still match. -1 means no item has that slot.
	/// </summary>
	public int GetDataIndexWithShowIndex(int showIndex) {
		foreach (LitUISlideViewItem item in showingItems) {
			if (item.showIndex == showIndex) {
				return item.dataIndex ;
			}
		}

		foreach (LitUISlideViewItem item in hidenItems) {
			if (item.showIndex == showIndex) {
				return item.dataIndex ;
			}
		}

		return -1 ;
	}
	
	public bool IsMoving() { return motionFlag != 0 ; }
}
