/*
 * Lays out clones of one item along a horizontal arc around an anchor and recycles them while
 * dragging, so a few objects can show a longer data list. Within ±centerlen of the anchor
 * positions are linear; beyond it each centerlen of scroll distance is shown as perlen, and tilt
 * and shrinking grow with distance. ScrollItem expands each stored position, adds the drag, wraps
 * items past half the ring to the other end with a new data index, recompresses, then re-sorts by
 * x and restacks depths. Stretch snaps the nearest item to the anchor by calling ScrollItem from
 * Update over 10 frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MiddleScrollView : MonoBehaviour {

    #region inspector property
    /// <summary>
    /// Template item; it becomes lstItems[0] and is cloned for the rest.
    /// </summary>
    public MiddleScrollViewItem firstItem;
    public GameObject anchorItem;
    public int itemCount = 1;
    #endregion

    #region private property
    /// <summary>
    /// Re-sorted by local x after any wrap, so index 0 is the leftmost item and its dataIndex is
    /// the base for indices given to wrapped items.
    /// </summary>
    List<MiddleScrollViewItem> lstItems = new List<MiddleScrollViewItem>();
    Vector3 normalCornerCenter = Vector3.zero;
    public float perAngle = 60f;
    public float centerlen = 500f;
    public float perlen = 200f;
    float totalAngle = 60f;
    /// <summary>
    /// size is the scroll-space length of the ring, (itemCount + 1) * centerlen; with 5 and 500
    /// that is 3000, so items wrap beyond ±1500.
    /// </summary>
    float size, clipSize, normalSize;
    Vector3 stretchDirection = Vector3.zero;
    /// <summary>
    /// Frames left in a snap animation; Update consumes one per frame.
    /// </summary>
    int _flagStretch = 0;
    public int rotateSpeed = 1;
    public float scaleMin = 0.5f;
    public float scaleMax = 1f;

    bool _isInited = false;
    /// <summary>
    /// Local position of anchorItem captured at init; every item offset is measured from it.
    /// </summary>
    Vector3 anchorPos;

    #endregion

    /// <summary>
    /// True while the last scroll hit either end of the data.
    /// </summary>
    public bool scrollAble {
        get {
            return isOutOfBR || isOutOfTL;
        }
    }

    public MiddleScrollViewItem[] GetLstItems() {
        return this.lstItems.ToArray();
    }

    #region start 
    /// <summary>
    /// Runs once; later calls return at once. Overrides itemCount with 5, so six items exist
    /// (firstItem plus five clones), and fixes size from that count before any item is built.
    /// </summary>
    private void InitItems(bool refresh) {
        if(_isInited) {
            return;
        }
        _isInited = true;
        anchorPos = anchorItem.transform.localPosition;
        this.itemCount = 5;
        this.size = (this.itemCount + 1) * this.centerlen;

        if(this.lstItems.Count == 0) {
            this.LoadItems(refresh);
        }
    }

    /// <summary>
    /// Advances a pending snap; enableDrag false skips the edge damping and resetFlag false keeps
    /// ScrollItem from cancelling the remaining frames.
    /// </summary>
    void Update() {
        if(this._flagStretch > 0) {
            this._flagStretch--;
            this.ScrollItem(new Vector3(this.stretchDirection.x, 0, 0), false, false);
        }
    }

    /// <summary>
    /// Clones are named by their index and parented here, which each item's uiScrollView lookup
    /// relies on; sub-items are built for every item, firstItem included, before any data is
    /// filled.
    /// </summary>
    void LoadItems(bool refresh) {
        this.lstItems.Add(this.firstItem);
        for(int i = 1; i < this.itemCount + 1; i++) {
            GameObject go = UnityEngine.Object.Instantiate(this.firstItem.gameObject) as GameObject;
            this.lstItems.Add(go.GetComponent<MiddleScrollViewItem>());
            go.transform.AttachTo(this.transform);
            go.name = i.ToString();
        }
        for(int i = 0; i < this.lstItems.Count; i++) {
            this.lstItems[i].LoadSubItems();
        }
        this.normalCornerCenter = Vector3.zero;
        if(refresh) {
            this.RefreshDataInternal();
        }
    }

    /// <summary>
    /// Places items by list index with index 2 on the anchor: with defaults, indices 0 and 1 sit at
    /// -700 and -500 tilted by -perAngle, indices 3, 4 and 5 at 500, 700 and 900 tilted by
    /// +perAngle.
    /// </summary>
    void __RepositionItems() {
        for(int i = 0; i < lstItems.Count; i++) {
            Vector3 tempPos = Vector3.zero;
            Vector3 tempRot = Vector3.zero;
            if(i < 2) {
                tempPos.x = (i - 1) * this.perlen - this.centerlen;
                tempRot = new Vector3(0, -this.perAngle, 0);
            }
            else if(i > 2) {
                tempPos.x = (i - 3) * this.perlen + this.centerlen;
                tempRot = new Vector3(0, this.perAngle, 0);
            }

            this.MoveFunc(this.lstItems[i], tempPos, tempRot);
        }
    }
    /// <summary>
    /// Restores left-to-right order after wraps so lstItems[0] is again the leftmost item.
    /// </summary>
    void __ResortWithPosition(){
        this.lstItems.Sort((l,r) => { var d = l.transform.localPosition;  return d.x.CompareTo(r.transform.localPosition.x); });
    }
    #endregion

    #region position computing
    UIPanel _mPanel;
    UIPanel mPanel {
        get {
            if(this._mPanel == null) {
                this._mPanel = NGUITools.FindInParents<UIPanel>(this.gameObject);
            }
            return this._mPanel;
        }
    }

    /// <summary>
    /// Finds the active item whose x is closest to the anchor and returns the world offset that
    /// would bring it there; returns zero when no item is active, which Stretch treats as nothing
    /// to do.
    /// </summary>
    Vector3 __ComputeStretch() {
        float mDif = float.MaxValue;
        int idx = -1;
        for(int i= 0; i < this.lstItems.Count; i++) {
            var r = this.lstItems[i];
            if(!r.gameObject.activeInHierarchy) {
                continue;
            }
            var sl = (r.transform.localPosition - this.anchorPos).x;
            if(Mathf.Abs(sl) < mDif) {
                idx = i;
                mDif = Mathf.Abs(sl);
            }
        }
        if(idx < 0) {
            return Vector3.zero;
        }
        return this.__ComputeStretchTo(this.lstItems[idx]);
    }
    /// <summary>
    /// Undoes the edge compression: an item at x 600 with defaults is 100 past centerlen, which is
    /// 100/200*500 = 250 in scroll space, so 750. The offset is turned into world space because
    /// ScrollItem expects one, and negated so scrolling by it moves the item onto the anchor.
    /// </summary>
    Vector3 __ComputeStretchTo(MiddleScrollViewItem item) {
        var sl = item.transform.localPosition - this.anchorPos;
        if(sl.x < -this.centerlen) {
            sl.x = -this.centerlen + (sl.x + this.centerlen) / this.perlen * this.centerlen; ;
        } else if(sl.x > this.centerlen) {
            sl.x = this.centerlen + (sl.x - this.centerlen) / this.perlen * this.centerlen;
        }
        float x = (base.transform.TransformVector(sl).x);

        return new Vector3(-x, 0);
    }
    #endregion 

    #region public function
    public bool isScrollOut {
        get {
            return isOutOfBR || isOutOfTL;
        }
    }
    /// <summary>
    /// Data index of the leftmost item, or 0 when no items exist.
    /// </summary>
    public int firstDataIndex {
        get {
            return this.lstItems.Count != 0 ? this.lstItems[0].dataIndex: 0;
        }
    }

    /// <summary>
    /// Initializes without its own refresh so the data is filled once, from dIndexFrom.
    /// </summary>
    public void RefreshData(int dIndexFrom = 0) {
        if(!this._isInited) {
            this.InitItems(false);
        }
        this.RefreshDataInternal(dIndexFrom);
    }
    /// <summary>
    /// Splits the needed offset over 10 frames; unlike Stretch it does not wait for a running snap
    /// but replaces it.
    /// </summary>
    public void StretchToTarget(MiddleScrollViewItem item) {
        this._flagStretch = 10;
        this.stretchDirection = this.__ComputeStretchTo(item) / this._flagStretch;
    }
    /// <summary>
    /// Ignored while a snap is running. A zero offset means the nearest item is already centered or
    /// none is active, so the countdown is cleared.
    /// </summary>
    public void Stretch() {
        if(_flagStretch > 0) {
            return;
        }
        if(!this._isInited) {
            this.InitItems(true);
        }
        _flagStretch = 10;
        this.stretchDirection = this.__ComputeStretch() / _flagStretch;
        if(this.stretchDirection == Vector3.zero) {
            this._flagStretch = 0;
        }
    }
    public bool isMoveFuncEnable = false;
    bool isOutOfTL = false;
    bool isOutOfBR = false;

    /// <summary>
    /// wsOffset is a world-space drag; it is turned into local space and only x is kept. Nothing
    /// happens with no items, a disabled component or a zero horizontal offset.
    /// </summary>
    public void ScrollItem(Vector3 wsOffset, bool enableDrag = true, bool resetFlag = true) {
        if(this.lstItems.Count == 0 || !this.enabled) {
            return;
        }
        if(!this._isInited) {
            this.InitItems(true);
        }
        wsOffset = this.transform.InverseTransformVector(wsOffset);
        if(wsOffset.x == 0) {
            return;
        }
        wsOffset.y = 0;
        wsOffset.z = 0;
        if(enableDrag) {
            // Dragging further past an end is damped: q maps the nearest item's distance from the
            // anchor to a resistance up to halfSize. With size 3000 and centerlen 500, halfSize is
            // 1000; q(0) is 0 so the drag passes fully, q(333) is 750 so a quarter passes, and
            // from 1000 on q is 1000 and the drag stops.
            if((this.isOutOfTL && wsOffset.x < 0) || (this.isOutOfBR && wsOffset.x > 0)) {//out of border
                float halfSize = (size - 2 * this.centerlen) / 2.0f;
                Func<double, double> q = x => {
                    if((x) <= halfSize / 3.0) {
                        return -27.0 / (4 * halfSize) * (x - halfSize / 3.0) * (x - halfSize / 3.0) + 0.75 * halfSize;
                    } else if((x) <= halfSize) {
                        return (halfSize / 4.0 * (x - halfSize / 3.0) / (2.0 / 3.0 * halfSize)) + 0.75 * halfSize;
                    } else {
                        return halfSize;
                    }
                };
                double offset = q(Mathf.Abs(this.transform.InverseTransformVector(this.__ComputeStretch()).x));
                wsOffset -= wsOffset * (float)(offset / halfSize);
            }
        }
        // A step larger than centerlen is cut to 90% of it, e.g. 600 becomes 450 and -700 becomes
        // -450.
        if(wsOffset.x > this.centerlen) {
            wsOffset.x = this.centerlen * 0.9f;
        } 
        if(wsOffset.x < -this.centerlen) {
            wsOffset.x = -this.centerlen * 0.9f;
        }
        if(resetFlag) {
            _flagStretch = 0;
        }
        // Edge flags are recomputed by this pass; inside the loop a flag set by an earlier item
        // switches later items to plain movement without wrapping.
        this.isOutOfBR = this.isOutOfTL = false;
        bool resorted = false;
        for(var i = 0; i < this.lstItems.Count; i++) {
            Vector3 directOffset = new Vector3(wsOffset.x, 0, 0);
            MiddleScrollViewItem targetItem = this.lstItems[i];
            Vector3 velPos = targetItem.transform.localPosition - anchorPos;
            // Expands the stored position back into scroll space, the inverse of the compression
            // applied when moving, before adding the offset.
            if(velPos.x < -this.centerlen) {
                velPos.x = -this.centerlen + (velPos.x + this.centerlen) / this.perlen * this.centerlen; ;
            } else if(velPos.x > this.centerlen) {
                velPos.x = this.centerlen + (velPos.x - this.centerlen) / this.perlen * this.centerlen;
            }
            velPos += directOffset;
            Vector3 tempRot = Vector3.zero;
            // Inside the center band the tilt grows with the square root of distance: with
            // perAngle 60 and centerlen 500, x 125 gives 60*0.5 = 30 degrees; left of the anchor
            // the sign flips.
            if(velPos.x >= -this.centerlen && velPos.x <= this.centerlen) {
                if(velPos.x != 0) {
                    tempRot = new Vector3(0, this.perAngle * Mathf.Sqrt(Mathf.Abs(velPos.x) / this.centerlen), 0);
                    if(velPos.x < 0)
                        tempRot = -tempRot;
                } else {
                    tempRot = Vector3.zero;
                }

            } else if(velPos.x < -this.centerlen) {
                tempRot = new Vector3(0, -this.perAngle, 0);
            } else if(velPos.x > this.centerlen) {
                tempRot = new Vector3(0, this.perAngle, 0);
            }

            //出界处理
            if((this.isOutOfTL && wsOffset.x < 0) || (this.isOutOfBR && wsOffset.x > 0)) {
                // Once an end has been hit and the drag still points outward, items only move and
                // recompress; no data changes.
                if(velPos.x < -this.centerlen) {
                    velPos.x = -this.centerlen + (velPos.x + this.centerlen) / this.centerlen * this.perlen;
                } else if(velPos.x > this.centerlen) {
                    velPos.x = this.centerlen + (velPos.x - this.centerlen) / this.centerlen * this.perlen;
                }
                MoveFunc(targetItem, velPos, tempRot);
            } else {
                int oldDataIndex = targetItem.dataIndex;
                float posx = velPos.x;
                float halfSize = this.size / 2.0f;
                // An item pushed past the right half of the ring wraps to the left end with the
                // index before the leftmost item's; at data index 0 that is -1, which
                // UpdateUserData rejects, so the item keeps its old data and isOutOfBR is set.
                if(directOffset.x > 0 && posx > halfSize) {
                    if(targetItem.UpdateUserData(this.lstItems[0].dataIndex - 1)) {
                        targetItem.gameObject.SetActive(true);
                        velPos.x = velPos.x - halfSize * 2;
                        resorted = true;
                    } else {
                        this.isOutOfBR = true;
                        targetItem.gameObject.SetActive(targetItem.UpdateUserData(oldDataIndex));
                    }
                } else if(directOffset.x < 0 && posx < -halfSize) {
                    if(targetItem.UpdateUserData(this.lstItems[0].dataIndex + this.lstItems.Count)) {
                        targetItem.gameObject.SetActive(true);
                        velPos.x = velPos.x + halfSize * 2;
                        resorted = true;
                    } else {
                        this.isOutOfTL = true;
                        targetItem.gameObject.SetActive(targetItem.UpdateUserData(oldDataIndex));
                    }
                }
                // Tilt is recomputed because a wrap may have moved the item, and positions outside
                // the band are compressed back: scroll x 750 becomes 500 + 250/500*200 = 600.
                if(velPos.x >= -this.centerlen && velPos.x <= this.centerlen) {
                    if(velPos.x != 0) {
                        tempRot = new Vector3(0, this.perAngle * Mathf.Sqrt(Mathf.Abs(velPos.x) / this.centerlen), 0);
                        if(velPos.x < 0)
                            tempRot = -tempRot;
                    } else {
                        tempRot = Vector3.zero;
                    }
                } else if(velPos.x < -this.centerlen) {
                    tempRot = new Vector3(0, -this.perAngle, 0);
                    velPos.x = -this.centerlen + (velPos.x + this.centerlen) / this.centerlen * this.perlen;
                } else if(velPos.x > this.centerlen) {
                    tempRot = new Vector3(0, this.perAngle, 0);
                    velPos.x = this.centerlen + (velPos.x - this.centerlen) / this.centerlen * this.perlen;
                }
                this.MoveFunc(targetItem, velPos, tempRot);
            }
        }
        // Re-sorting once after the loop restores left-to-right order for the next pass.
        if(resorted) {
            this.__ResortWithPosition();
        }
        this.CalcItemDepth();
    }

    /// <summary>
    /// Sorts items with valid data by distance from the anchor, farthest first, so the farthest
    /// gets depth offset 0 and the nearest the largest, e.g. 500 with six valid items, drawing it
    /// on top.
    /// </summary>
    void CalcItemDepth() {
        //depth计算
        List<MiddleScrollViewItem> items = new List<MiddleScrollViewItem>();
        for(int i = 0; i < this.lstItems.Count; i++) {
            if(this.lstItems[i].isDataValid)
                items.Add(this.lstItems[i]);
        }
        items.Sort((a, b) => {
            var item = b.transform.localPosition;
            float one = Mathf.Abs(item.x - anchorPos.x);
            return one.CompareTo(Mathf.Abs(a.transform.localPosition.x - anchorPos.x));
        });
        for(int i = 0; i < items.Count; i++) {
            items[i].AddDepthEx(i * 100);
        }
    }

    /// <summary>
    /// Does nothing unless isMoveFuncEnable is set. Scale falls with the square root of distance
    /// over (itemCount - 1) * perlen + centerlen: with defaults that is 1300, so x 325 gives 1 -
    /// 0.5*0.5 = 0.75, floored at scaleMin.
    /// </summary>
    private void MoveFunc(MiddleScrollViewItem item, Vector3 tempPos, Vector3 tempRot) {
        if(!this.isMoveFuncEnable) {
            return;
        }
        Vector3 tempScale = new Vector3(1, 1, 1);
        item.transform.localEulerAngles = tempRot;
        item.transform.localPosition = anchorPos + tempPos;
        item.transform.localScale = tempScale;
        float sc = scaleMax - Mathf.Sqrt(Mathf.Abs(tempPos.x) / ((this.itemCount - 1) * this.perlen + this.centerlen)) * (scaleMax - scaleMin);
        sc = Mathf.Max(scaleMin, sc);
        item.transform.localScale = new Vector3(sc, sc, 1);

        // The center callback fires only when an item enters or leaves the center zone, not on
        // every move.
        if(item.isCenter != IsCenterItem(item)) {
            item.isCenter = IsCenterItem(item);
            item.UpdateOnCenterMove(item.dataIndex);
        }
    }

    /// <summary>
    /// Lays items out from scratch, then probes dIndexFrom + 1 on the first item. If that fails the
    /// list is near its end: from 0 items take 0 to 5, from 8 with itemCount 5 they take 3 to 8,
    /// and isOutOfTL is set. Otherwise item i takes dIndexFrom + i. Items without data are hidden;
    /// show indices start at 1.
    /// </summary>
    void RefreshDataInternal(int dIndexFrom = 0, bool stretchIfLast = false) {
        if(this.lstItems.Count == 0 || !this.enabled) {
            return;
        }
        __RepositionItems();
        if(!lstItems[0].UpdateUserData(dIndexFrom + 1)) {
            for(var i = 0; i < this.lstItems.Count; i++) {
                this.lstItems[i].gameObject.SetActive(this.lstItems[i].UpdateUserData(dIndexFrom < this.itemCount ? i : (dIndexFrom - this.itemCount + i)));
                this.lstItems[i].UpdateShowIndex(i + 1);
                this.lstItems[i].isCenter = IsCenterItem(this.lstItems[i]);
            }
            this.isOutOfTL = true;
            if(stretchIfLast)
                Stretch();
        } else {
            for(var i = 0; i < this.lstItems.Count; i++) {
                this.lstItems[i].gameObject.SetActive(this.lstItems[i].UpdateUserData(dIndexFrom + i));
                this.lstItems[i].UpdateShowIndex(i + 1);
                this.lstItems[i].isCenter = IsCenterItem(this.lstItems[i]);
            }
        }
        this.CalcItemDepth();
    }

    /// <summary>
    /// Calls visitor for each sub-item of every item that carries a T component, skipping those
    /// without one.
    /// </summary>
    public void VisitItems<T>(Action<T> visitor) where T: MonoBehaviour {
        foreach (var item in this.lstItems) {
            foreach(var go in item.GetSubItem()) {
                var comp = go.GetComponent<T>();
                if(comp != null) {
                    visitor(comp);
                }
            }
        }
    }

    /// <summary>
    /// The center zone is half of centerlen either side of the anchor, 250 with defaults.
    /// </summary>
    public bool IsCenterItem(MiddleScrollViewItem item) {
        return Mathf.Abs(item.transform.localPosition.x - anchorPos.x) < this.centerlen / 2;
    }
    /// <summary>
    /// Before init this does a full first refresh; afterwards it re-fills each item with its
    /// current data index without moving, hiding or re-sorting anything.
    /// </summary>
    public void Refresh() {
        if(!this._isInited) {
            this.RefreshData(0);
            return;
        }

        for(var i = 0; i < this.lstItems.Count; i++) {
            this.lstItems[i].UpdateUserData(this.lstItems[i].dataIndex);
        }
    }
    #endregion
}
