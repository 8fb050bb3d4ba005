/*
 * Runs a recycling scroll list: the template firstItem plus normalItemCount clones sit one size
 * apart along one axis, and each is bound to a data index through
 * LitUIScrollViewItem.UpdateUserData. RefreshData and ScrollToEnd put the items back in their
 * slots with consecutive indices. ScrollItem shifts all items by a clamped offset and moves any
 * item leaving the band around normalCornerCenter to the opposite end, with the next or previous
 * index. When that index has no data, isOutOfTL or isOutOfBR is set, further pull is damped, and
 * Stretch eases the items back over ten Update frames. Setup runs lazily in InitItems, and
 * CleanItems undoes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 一个父Transform下所有子节点必须等距，按中心轴排列
public class LitUIScrollView : MonoBehaviour
{
    //TAG 动态内容修改方式
    //[type="int"]{normalItemCount}
    //[type="GameObject"]{firstItem}
    //[type="bool"]{isHorizontal}
    //[type="float"]{size}
    //[type="float"]{clipSize}
    //[type="bool"]{enableDrag}

    public int normalItemCount = 1;

    /// <summary>
    /// Template item and also slot 0: it stays in lstItems, is cloned for the other slots, and
    /// CleanItems keeps it, destroying only its sub items.
    /// </summary>
    public LitUIScrollViewItem firstItem;
    /// <summary>
    /// Pose of firstItem, captured the first time items are loaded and kept across CleanItems; it
    /// is the position of slot 0 whenever items are laid out or stretched back.
    /// </summary>
    private LitTransformInfo firstTransInfo;

    // LitUIScrollView下所有LitUIScrollViewItem组成的列表
    private List<LitUIScrollViewItem> lstItems = new List<LitUIScrollViewItem>();

    /// <summary>
    /// Returns a copy of the list; after scrolling, its order follows position, not data index.
    /// </summary>
    public LitUIScrollViewItem[] GetLstItems()
    {
        return lstItems.ToArray();
    }

    /// <summary>
    /// True while the last scroll or refresh reached the start or end of the data; this is the same
    /// value as isScrollOut.
    /// </summary>
    public bool scrollAble
    {
        get
        {
            return isOutOfBR || isOutOfTL;
        }
    }

    /// <summary>
    /// 滚动方向，true为水平，false为垂直
    /// </summary>
    public bool isHorizontal;
    //[type="bool"]{isHorizontal}

    /// <summary>
    /// item之间的间距
    /// </summary>
    public float size;
    // [type="float"]{size}
    /// <summary>
    /// 有效的需要裁切的尺寸
    /// </summary>
    public float clipSize;
    // [type="float"]{clipSize}
    private Vector3 normalCornerCenter;
    /// <summary>
    /// normalSize is the span of normalItemCount slots. Together with normalCornerCenter (the
    /// midpoint between one slot before slot 0 and slot normalItemCount), it defines the band in
    /// which items are kept. Example: size 100 and 4 slots give normalSize 400 and a center 150
    /// past slot 0.
    /// </summary>
    private float normalSize;

    /// <summary>
    /// Frames left in the Stretch animation; Update moves every item by stretchDirection while this
    /// is above zero, and ScrollItem sets it to zero, so a drag cancels the animation.
    /// </summary>
    int _flagStretch = 0;
    // 拉伸滚动列表方向
    private Vector3 stretchDirection = Vector3.zero;

    /// <summary>
    /// 是否可拖拽滚动
    /// </summary>
    public bool enableDrag = true;
    // [type="bool"]{enableDrag}

    bool _isInited = false; // 是否已经进行过初始化
    /// <summary>
    /// Set when an item needs an index after the last one with data, i.e. the content was dragged
    /// left or up past its end; RefreshDataInternal also sets it when the data runs out.
    /// </summary>
    bool isOutOfTL = false;    // 滚动已经超出了左方或上方
    /// <summary>
    /// Set when an item needs the index before the first item and none exists, i.e. the start of
    /// the data was dragged right or down.
    /// </summary>
    bool isOutOfBR = false;    // 滚动已经超出了右方或下方

    void Start()
    {
    }

    /// <summary>
    /// Runs once until CleanItems resets _isInited: it reads clipSize from the parent panel and
    /// builds items only if none exist, so items built by InitItemsByLua are reused. With refresh
    /// true, LoadItems fills them from index 0.
    /// </summary>
    void InitItems(bool refresh)
    {
        if (_isInited)
            return;

        _isInited = true;
        // 计算裁切后的Size
        clipSize = __ComputeClipSize();
        if (lstItems.Count == 0)
            LoadItems(refresh);
    }

    /// <summary>
    /// 清除列表项
    /// </summary>
    public void CleanItems()
    {
        // Clearing the flag makes the next RefreshData, ScrollToEnd or Stretch call InitItems
        // again, which rebuilds the clones.
        _isInited = false;
        if (firstItem)
        {
            firstItem.CleanSubItems();
            firstItem.gameObject.SetActive(true);
        }
        // firstItem is skipped because it is the template for the next load; every clone is
        // destroyed immediately.
        foreach (var item in lstItems)
            if (item != firstItem)
                DestroyImmediate(item.gameObject);
        lstItems.Clear();
    }

    /// <summary>
    /// 初始化子项
    /// </summary>
    public void InitItemsByLua()
    {
        // Builds the same items as LoadItems but neither sets _isInited nor computes clipSize;
        // both happen on the next InitItems, which then finds the list non-empty and keeps these
        // items.
        if (lstItems.Count > 0)
            return;
        
        lstItems.Add(firstItem);
        for (int i = 1; i < normalItemCount + 1; i++)
        {
            var go = Instantiate(firstItem.gameObject) as GameObject;
            lstItems.Add(go.GetComponent<LitUIScrollViewItem>());
            TransformEx.AttachTo(go.transform, transform, true);
            go.name = i.ToString();
        }
        if (firstTransInfo == null)
            firstTransInfo = new LitTransformInfo(firstItem.transform, -1);
        for (int i = 0; i < lstItems.Count; i++)
            lstItems[i].LoadSubItems(i);
        normalCornerCenter = Vector3.Lerp(
            firstTransInfo.position + (isHorizontal ? Vector3.left : Vector3.up) * size,
            firstTransInfo.position + (isHorizontal ? Vector3.right : Vector3.down) * normalItemCount * size,
            0.5f
           );
        normalSize = size * normalItemCount;
    }

    void LoadItems(bool refresh)
    {
        lstItems.Add(firstItem);
        // Creates normalItemCount clones, so the list holds normalItemCount + 1 items, one more
        // than normalSize spans; clones are named 1 to normalItemCount.
        for (int i = 1; i < normalItemCount + 1; i++)
        {
            var go = Instantiate(firstItem.gameObject) as GameObject;
            lstItems.Add(go.GetComponent<LitUIScrollViewItem>());
            TransformEx.AttachTo(go.transform, transform, true);
            go.name = i.ToString();
        }
        if (firstTransInfo == null)
            firstTransInfo = new LitTransformInfo(firstItem.transform, -1);
        // The slot index passed here sets the tween delays of that item's sub items.
        for (int i = 0; i < lstItems.Count; i++)
            lstItems[i].LoadSubItems(i);
        // RefreshDataInternal does not read normalCornerCenter, so it can run before the center is
        // computed below.
        if (refresh)
            RefreshData(0);
        // Equals slot 0 plus (normalItemCount - 1) / 2 slots along the axis, measured from the
        // captured first pose rather than from the items' current positions.
        normalCornerCenter = Vector3.Lerp(
            firstTransInfo.position + (isHorizontal ? Vector3.left : Vector3.up) * size,
            firstTransInfo.position + (isHorizontal ? Vector3.right : Vector3.down) * normalItemCount * size,
            0.5f
           );
        normalSize = size * normalItemCount;
    }

    void Update()
    {
        // Applies one tenth of the stretch offset per frame; when not cancelled, the total
        // movement equals __ComputeStretch at the moment Stretch was called.
        if (_flagStretch > 0)
        {
            foreach (var item in lstItems)
                item.transform.localPosition += stretchDirection;
            _flagStretch--;
        }
    }

    // 重新排布位置item
    void __RepositionItems()
    {
        // Slot i sits i * size right of (or below) the captured first pose and takes its rotation
        // and scale, which undoes any drift or stretch.
        Vector3 tp = firstTransInfo.position;
        Vector3 ts = firstTransInfo.scale;
        Quaternion tr = firstTransInfo.rotation;
        for (int i = 0; i < lstItems.Count; ++i)
        {
            lstItems[i].transform.localPosition = tp + (isHorizontal ? Vector3.right : Vector3.down) * size * i;
            lstItems[i].transform.localRotation = tr;
            lstItems[i].transform.localScale = ts;
        }
    }

    void __ResortWithPosition()
    {
        // Restores list order so that lstItems[0] is the leftmost item, or the topmost one when
        // vertical (compared by descending y); ScrollItem relies on this to pick the next and
        // previous data indices.
        if (isHorizontal)
            lstItems.Sort((l, r) =>
            {
                return l.transform.localPosition.x.CompareTo(r.transform.localPosition.x);
            });
        else
            lstItems.Sort((t, l) =>
            {
                return l.transform.localPosition.y.CompareTo(t.transform.localPosition.y);
            });
    }

    /// <summary>
    /// 计算裁切尺寸，基于NonDrawingPanel, 需要依赖外部表现保持绘制区域与父节点一致
    /// </summary>
    /// <returns></returns>
    float __ComputeClipSize()
    {
        // Uses the view size of the nearest parent UIPanel along the scroll axis; with no panel
        // the clip size is 0, so __ComputeStretch treats any non-empty content as overflowing.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            if (isHorizontal)
            {
                var panelSize = panel.GetViewSize();
                return panelSize.x;
            }
            else
                return panel.GetViewSize().y;
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// 计算装载的item的尺寸
    /// </summary>
    /// <returns></returns>
    float __ComputeVisualSize()
    {
        // Counts leading items with valid data, stopping at the first invalid one. Example: 5
        // items with the third invalid and size 100 give 200.
        float visualSize = 0f;
        for (int i = 0; i < lstItems.Count; i++)
        {
            if (!lstItems[i].isDataValid)
                break;
            visualSize += size;
        }
        return visualSize;
    }

    Vector3 __ComputeStretch()
    {
        Vector3 tempOffset = Vector3.zero;
        var visualSize = __ComputeVisualSize();
        // If the start was reached, or the content fits in the view, the result moves lstItems[0]
        // back to slot 0. If the end was reached, it aligns the content end (item 0 plus
        // visualSize along the axis) with slot 0 plus clipSize. Example, horizontal: slot 0 at x
        // 0, clipSize 300, visualSize 500 and item 0 at x -260 give a content end of 240 and an
        // offset of +60. Otherwise it is zero.
        if (isOutOfBR || visualSize <= clipSize)
        {
            tempOffset = firstTransInfo.position
                - lstItems[0].transform.localPosition;
        }
        else if (isOutOfTL)
        {
            tempOffset = (firstTransInfo.position
                + new Vector3(isHorizontal ? clipSize : 0, isHorizontal ? 0 : -clipSize, 0))
                - (lstItems[0].transform.localPosition
                + new Vector3(isHorizontal ? visualSize : 0, isHorizontal ? 0 : -visualSize, 0));
        }
        return tempOffset;
    }

    double __OddCurve(double x)
    {
        // Damping curve on the overshoot x, capped at max, which is half of (normalItemCount - 1)
        // slots. It is a parabola from 0 at x = 0 to 0.75 max at x = max / 3, then a line up to
        // max at x = max, then flat. Example: size 100 and 4 items give max 150, and x = 50
        // returns 112.5.
        float max = (normalItemCount - 1) * size / 2f;
        if (x <= max / 3)
        {
            return (-27f / (4 * max) * (x - max / 3) * (x - max / 3) + 0.75 * max);
        }
        else if (x <= max)
        {
            return (1 / 4f * max * (x - max / 3) / ((2f / 3f) * max) + (3f / 4f) * max);
        }
        else
            return max;
    }

    public bool isScrollOut
    {
        get
        {
            return isOutOfBR || isOutOfTL;
        }
    }

    // 更新数据的起始索引（用于其他功能代码从后往前滚动时，首部数据能固定正确显示）
    public int firstDataIndex
    {
        get
        {
            // Data index of the leading item in list order, or 0 when no items exist yet.
            if (lstItems.Count == 0)
                return 0;
            return lstItems[0].dataIndex;
        }
    }

    /// <summary>
    /// 当前首张可视牌对应的数据Index
    /// </summary>
    public int firstVisibleDataIndex
    {
        get
        {
            // Returns the first item in list order whose center lies within normalSize / 2 + size
            // / 2 of normalCornerCenter along the axis, the same band ScrollItem uses for
            // recycling; returns 0 if none does.
            foreach (var item in lstItems)
            {
                var curItemPos = item.transform.localPosition;
                var offset = curItemPos - normalCornerCenter;
                if (isHorizontal && Mathf.Abs(offset.x) < normalSize / 2 + size / 2)
                    return item.dataIndex;
                else if (!isHorizontal && Mathf.Abs(offset.y) < normalSize / 2 + size / 2)
                    return item.dataIndex;
            }
            return 0;
        }
    }

    /// <summary>
    /// 更新列表项数据（dIndexFrom为0时必须由左往右／由上到下遍历）
    /// </summary>
    public void ScrollToEnd(int lastDataIndex)
    {
        if (!_isInited)
        {
            InitItems(false);
        }
        // When no data follows lastDataIndex, the probe in RefreshDataInternal fails, the last
        // slots are filled up to lastDataIndex, and stretchIfLast starts Stretch to align the end
        // with the view.
        RefreshDataInternal(lastDataIndex, true);
    }

    /// <summary>
    /// 更新列表项数据（dIndexFrom为0时必须由左往右／由上到下遍历）
    /// </summary>
    /// <param name="dIndexFrom">起始数据索引</param>
    public void RefreshData(int dIndexFrom = 0)
    {
        if (!_isInited)
        {
            InitItems(false);
        }
        RefreshDataInternal(dIndexFrom);
    }

    public void Stretch()
    {
        if (!_isInited)
            InitItems(true);
        // Ten frames of animation; each Update moves every item by one tenth of the offset
        // computed now.
        _flagStretch = 10;
        stretchDirection = __ComputeStretch() / _flagStretch;
    }

    public void ScrollItem(Vector3 wsOffset)
    {
        if (lstItems.Count == 0)
            return;

        if (!enabled)
            return;

        if (!_isInited)
            InitItems(true);
        // 坐标转换到列表子项的本地坐标系，保证和列表子项移动方向一致，解决滚动方向和列表子项方向反向的问题
        wsOffset = lstItems[0].transform.InverseTransformVector(wsOffset);
        // 偏移量是最大只能拖动一个Item的size
        Vector3 wsOffsetTemp = transform.InverseTransformDirection(wsOffset);
        // Only the scroll axis is kept, limited to half a slot per call. A zero move on that axis
        // returns before the out flags are cleared.
        if (isHorizontal)
        {
            if (wsOffset.x == 0)
                return;
            wsOffset.y = 0;
            wsOffset.z = 0;
            if (wsOffset.x < -size * 0.5f)
                wsOffset.x = -size * 0.5f;
            if (wsOffset.x > size * 0.5f)
                wsOffset.x = size * 0.5f;
        }
        else
        {
            if (wsOffset.y == 0)
                return;
            wsOffset.x = 0;
            wsOffset.z = 0;
            if (wsOffset.y < -size * 0.5f)
                wsOffset.y = -size * 0.5f;
            if (wsOffset.y > size * 0.5f)
                wsOffset.y = size * 0.5f;
        }
        // When dragging further past an edge already reached, the move is scaled by 1 -
        // __OddCurve(overshoot) / max, where overshoot is the stretch distance back to the aligned
        // position. Example: max 150 and overshoot 50 keep a quarter of the move. At overshoot max
        // or more the move becomes zero, as it does when normalItemCount is 1 or less.
        if (isOutOfTL && (wsOffset.y > 0f || wsOffset.x < 0f)
            || isOutOfBR && (wsOffset.y < 0f || wsOffset.x > 0))
        {
            float max = (normalItemCount - 1) * size / 2f;
            if (max <= 0f)
                wsOffset = Vector3.zero;
            else if (isHorizontal)
            {
                var s = __OddCurve(Mathf.Abs(__ComputeStretch().x));
                wsOffset -= wsOffset * (float)(s / max);
            }
            else
            {
                var s = __OddCurve(Mathf.Abs(__ComputeStretch().y));
                wsOffset -= wsOffset * (float)(s / max);
            }
        }

        // A drag cancels any running Stretch.
        _flagStretch = 0;

        //得到列表子项是否已经滚动流出列表的状态
        isOutOfBR = false;
        // The flags are rebuilt during this pass; any item that fails to find data sets one again.
        isOutOfTL = false;

        #region 相对整体容器移动操作item位置
        bool backSorted = false;
        for (int i = 0; i < lstItems.Count; ++i)
        {
            var item = lstItems[i];
            item.transform.localPosition += wsOffset;

            // Once an earlier item in this pass has set a flag, later items moving the same way
            // are only shifted, not rebound.
            if (isOutOfTL && (wsOffset.y > 0f || wsOffset.x < 0f)
                || isOutOfBR && (wsOffset.y < 0f || wsOffset.x > 0))
                continue;
            
            // 保持数据显示
            int dIndex = item.dataIndex;

#region 判断并重新装载列表子项内容
            //判断z，y的上下和滚动方向，滚动列表子项
            var offset = item.transform.localPosition - normalCornerCenter;
            if (isHorizontal)
            {
                // An item past the band's right edge while moving right gets the index before
                // lstItems[0] and jumps left by normalSize + size, the span of all items, landing
                // one slot before the first item. Example: size 100 and 4 slots give a threshold
                // of 250 from the center and a jump of 500.
                if (wsOffsetTemp.x > 0 && offset.x > normalSize / 2 + size / 2)
                {
                    //scroll right, item moves to the left
                    if (item.UpdateUserData(lstItems[0].dataIndex - 1))
                    {
                        item.gameObject.SetActive(true);
                        item.transform.localPosition += Vector3.left * (normalSize + size);
                        backSorted = true;
                    }
                    else
                    {
                        // No data before the first item means the start was reached. The failed
                        // call leaves dataIndex unchanged, so the item keeps its position, its
                        // previous index is bound again, and it is shown only if that succeeds.
                        isOutOfBR = true;
                        // 恢复数据
                        item.gameObject.SetActive(item.UpdateUserData(dIndex));
                    }
                }
                else if (wsOffsetTemp.x < 0 && offset.x < -normalSize / 2 - size / 2)
                {
                    //scroll left, item moves to the right
                    if (item.UpdateUserData(lstItems[0].dataIndex + lstItems.Count))
                    {
                        item.gameObject.SetActive(true);
                        item.transform.localPosition += Vector3.right * (normalSize + size);
                        backSorted = true;
                    }
                    else
                    {
                        // Moving left with no data after the last item (first index + item count)
                        // means the end was reached.
                        isOutOfTL = true;
                        // 恢复数据
                        item.gameObject.SetActive(item.UpdateUserData(dIndex));
                    }
                }
            }
            else
            {
                // Vertical mirror: moving up, an item above the band takes the index after the
                // last item and jumps down; moving down, an item below the band takes the index
                // before the first item and jumps up.
                if (wsOffsetTemp.y > 0 && offset.y > normalSize / 2 + size / 2)
                {
                    //scroll up, item moves to the bottom
                    if (item.UpdateUserData(lstItems[0].dataIndex + lstItems.Count))
                    {
                        item.gameObject.SetActive(true);
                        item.transform.localPosition += Vector3.down * (normalSize + size);
                        backSorted = true;
                    }
                    else
                    {
                        isOutOfTL = true;
                        // 恢复数据
                        item.gameObject.SetActive(item.UpdateUserData(dIndex));
                    }
                }
                else if (wsOffsetTemp.y < 0 && offset.y < -normalSize / 2 - size / 2)
                {
                    //scroll down, item moves to the top
                    if (item.UpdateUserData(lstItems[0].dataIndex - 1))
                    {
                        item.gameObject.SetActive(true);
                        item.transform.localPosition += Vector3.up * (normalSize + size);
                        backSorted = true;
                    }
                    else
                    {
                        isOutOfBR = true;
                        // 恢复数据
                        item.gameObject.SetActive(item.UpdateUserData(dIndex));
                    }
                }
            }
#endregion

        }
        // Sorting after the whole pass keeps lstItems[0] as the first item by position for the
        // next call.
        if (backSorted)
            __ResortWithPosition();
        #endregion
    }

    void RefreshDataInternal(int dIndexFrom = 0, bool stretchIfLast=false)
    {
        if (lstItems.Count == 0)
            return;

        if (!enabled)
            return;

        isOutOfTL = false;
        isOutOfBR = false;

        // Every refresh first snaps items back to their slots, so a refresh also ends any
        // overshoot.
        __RepositionItems();

		// Probes one index past dIndexFrom using item 0; the loops below rebind item 0 anyway.
		bool needClean = !lstItems [0].UpdateUserData (dIndexFrom + 1); // 判断数据是否足量
        // 如果数据不够则隐藏先出来的
        if (needClean)
        {
            for (int i = 0; i < lstItems.Count; ++i)
            {
                // Not enough data: indices shift back so the last slots end at dIndexFrom where
                // possible. Example: 4 slots and dIndexFrom 10 bind the items to 6 through 10.
                // With dIndexFrom below normalItemCount they bind 0, 1 and so on, and trailing
                // items without data are hidden.
                lstItems[i].gameObject.SetActive(
                    lstItems[i].UpdateUserData(dIndexFrom < normalItemCount ? i : (dIndexFrom - normalItemCount + i))
                    );
                // Show indices are 1-based slot numbers, independent of the data index.
                lstItems[i].UpdateShowIndex(i + 1);
            }
            // Marks the end as reached, so __ComputeStretch aligns the content end with the view
            // when the content exceeds it.
            isOutOfTL = true;
            if(stretchIfLast)
            {
                Stretch();
            }
        }
        else
        {
            for (int i = 0; i < lstItems.Count; ++i)
            {
                // Enough data: slot i gets dIndexFrom + i, and any slot whose index has no data is
                // hidden.
                lstItems[i].gameObject.SetActive(lstItems[i].UpdateUserData(dIndexFrom + i));
                lstItems[i].UpdateShowIndex(i + 1);
            }
        }
        
    }

    [NoToLua]
    public void VisitItems<T>(Action<T> visitor) where T : MonoBehaviour
    {
        // Visits, in list order, every sub item of every item that has a component T.
        foreach (var item in lstItems)
        {
            foreach (var subItem in item.GetSubItem())
            {
                T ani = subItem.GetComponent<T>();
                if (ani != null)
                    visitor(ani);
            }
        }
    }

    public void Refresh()
    {
        // Before initialisation this does a full refresh from index 0. Afterwards it only refills
        // each item with its current index, without moving items or changing which ones are
        // active.
        if(!_isInited)
        {
            RefreshData();
            return;
        }
        for (int i = 0; i < lstItems.Count; ++i)
        {
            lstItems[i].UpdateUserData(lstItems[i].dataIndex);
        }
    }
}
