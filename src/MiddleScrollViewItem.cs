/*
 * Holds one carousel slot with a row of sub-items cloned from itemPrefab and fills them for a data
 * index. UpdateUserData picks one filler, the updateMethod delegate or else a SendMessage to
 * notifyObject, then also runs a Lua UI script if set; message and Lua handlers read the index
 * through FillUserItems, which can only raise validity during that call. A slot is valid when any
 * sub-item reports data, and only then does dataIndex change. AddDepthEx shifts child widget
 * depths so the owning view can stack slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class MiddleScrollViewItem : MonoBehaviour {

    #region inspector property
    public GameObject notifyObject;
    public string notifyMessage = "OnUpdateScrollData";
    public string luaFunction;
    public string onCenterMessage;
    #endregion

    #region public property
    public Func<int, GameObject, bool> updateMethod;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 subItemSize = Vector3.zero;
    public int subItemCount = 1;
    public bool enableTouch = true;
    public GameObject itemPrefab;
    [HideInInspector]
    public int itemHeight;
    #endregion

    #region private property
    List<GameObject> subItems = new List<GameObject>();
    bool _isUpdatingBlock;
    bool _isDataValid;
    #endregion
    #region public property
    public int dataIndex {
        get;
        private set;
    }

    public int showIndex {
        get;
        private set;
    }

    /// <summary>
    /// Looked up on the direct parent each time, so the item must sit straight under its
    /// MiddleScrollView.
    /// </summary>
    public MiddleScrollView uiScrollView {
        get {
            return this.transform.parent.GetComponent<MiddleScrollView>();
        }
    }

    /// <summary>
    /// Writes are ignored outside UpdateUserData, so FillUserItems only affects validity while a
    /// fill is in progress.
    /// </summary>
    public bool isDataValid {
        get {
            return this._isDataValid;
        }
        set {
            if(this._isUpdatingBlock) {
                this._isDataValid = value;
            }
        }
    }

    public bool isCenter;
    #endregion

    /// <summary>
    /// Sub-item i gets data index __tempUserDIndex * subItemCount + i, e.g. slot 3 with 2 sub-items
    /// gives 6 and 7; validity is OR-ed, so one filled sub-item makes the slot valid.
    /// </summary>
    public void FillUserItems(Func<int, GameObject, bool> func) {
        for(var i = 0; i < this.subItemCount; i++) {
            this.isDataValid |=  func(this.__tempUserDIndex * this.subItemCount + i, this.subItems[i]);
        }
    }

    /// <summary>
    /// Takes the first return value of each Lua call as a bool and disposes the function even if a
    /// call throws.
    /// </summary>
    public void FillUserItems(LuaFunction func) {
        try {
            for(var i = 0; i < this.subItemCount; i++) {
                this.isDataValid |= (bool)func.Call(this.__tempUserDIndex * this.subItemCount + i, this.subItems[i])[0];
            }
        } finally {
            func.Dispose();
        }
    }

    public IEnumerable<GameObject> GetSubItem() {
        for(var i = 0; i < this.subItems.Count; i++) {
            yield return this.subItems[i];
        }
    }
    public IEnumerable<T> GetSubItemComponent<T>() where T: Component {
        for(var i = 0; i < this.subItems.Count; i++) {
            yield return this.subItems[i].GetComponent<T>();
        }
    }

    /// <summary>
    /// Starts valid with no data or show index (-1).
    /// </summary>
    void Awake() {
        this._isDataValid = true;
        this.showIndex = -1;
        this.dataIndex = -1;
    }

    #region start
    /// <summary>
    /// Needs a BoxCollider on itemPrefab for itemHeight. Clones are placed at startPosition plus
    /// subItemSize per step and always end up with a MiddleDragScrollView; if the clone already has
    /// one, the prefab's component receives it through OnClone.
    /// </summary>
    public void LoadSubItems() {
        this.itemHeight = (int)this.itemPrefab.GetComponent<BoxCollider>().size.y;
        for(var i = 0; i < this.subItemCount; i++) {
            var go = UnityEngine.Object.Instantiate(this.itemPrefab) as GameObject;
            go.name = i.ToString();
            go.transform.AttachTo(this.transform);
            go.transform.localPosition = this.startPosition + this.subItemSize * i;
            go.transform.localScale = this.itemPrefab.transform.localScale;
            this.subItems.Add(go);
            if(this.enableTouch && go.GetComponent<LitUITouchEvent>() == null) {
                go.AddComponent<LitUITouchEvent>();
            }
            if(go.GetComponent<MiddleDragScrollView>() == null) {
                go.AddComponent<MiddleDragScrollView>();
            } else {
                this.itemPrefab.GetComponent<MiddleDragScrollView>().OnClone(go.GetComponent<MiddleDragScrollView>());
            }
            go.SetActive(true);
        }
    }


    /// <summary>
    /// Only the first LitUITouchEvent found among the children is switched to Parallel2Card.
    /// </summary>
    void Start() {
        LitUITouchEvent ev = null;
        if((ev = this.GetComponentInChildren<LitUITouchEvent>()) != null) {
            ev._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;
        }
    }

    #endregion

    #region api
    public virtual void UpdateShowIndex(int sIndex) {
        this.showIndex = sIndex;
    }

    public virtual bool _UpdateUserData(int dIndex) {
        if(dIndex >= 0 && dIndex < 20) {
            this.dataIndex = dIndex;
            this._isDataValid = true;
        } else {
            this._isDataValid = false;
        }
        return this._isDataValid;
    }
    /// <summary>
    /// Validity is reset first; a negative index returns false without calling any filler, which is
    /// how a wrap before index 0 fails. __tempUserDIndex is set only around each synchronous call
    /// and reset to 0 afterwards.
    /// </summary>
    public virtual bool UpdateUserData(int dIndex) {
        this._isDataValid = false;
        if(dIndex < 0) {
            return isDataValid;
        }
        this._isUpdatingBlock = true;
        if(this.updateMethod != null) {
            for(var i = 0; i < this.subItemCount; i++) {
                this.isDataValid |= this.updateMethod(dIndex * this.subItemCount + i, this.subItems[i]);
            }
        } else if(this.notifyObject != null && !String.IsNullOrEmpty(this.notifyMessage)) {
            this.__tempUserDIndex = dIndex;
            this.notifyObject.SendMessage(notifyMessage, this, SendMessageOptions.DontRequireReceiver);
            this.__tempUserDIndex = 0;
        }
        if(!String.IsNullOrEmpty(this.luaFunction)) {
            this.__tempUserDIndex = dIndex;
            LuaSystem.Instance().RunUIScript(this.luaFunction, this);
            this.__tempUserDIndex = 0;
        }
        this._isUpdatingBlock = false; 
		// dataIndex changes only on success, so a failed fill keeps the previous index, which
		// callers use to restore the old data.
		if(this.isDataValid) {
			dataIndex = dIndex;
		}
        return this.isDataValid;
    }
    int __tempUserDIndex;
    /// <summary>
    /// Runs the onCenterMessage Lua script with this slot, exposing dIndex through __tempUserDIndex
    /// for that call.
    /// </summary>
    public void UpdateOnCenterMove(int dIndex) {
        if(!String.IsNullOrEmpty(this.onCenterMessage)) {
            this.__tempUserDIndex = dIndex;
            LuaSystem.Instance().RunUIScript(this.onCenterMessage, this);
            this.__tempUserDIndex = 0;
        }
    }

    public virtual void ScrollValue(Vector3 offset) {
        this.uiScrollView.ScrollItem(offset);
    }

    public bool IsCenterItem() {
        return uiScrollView.IsCenterItem(this);
    }
    private int offsetEx;
    /// <summary>
    /// Applies only the change from the last offset, e.g. moving from 100 to 300 adds 200 to every
    /// child widget, inactive ones included, so repeated calls do not stack.
    /// </summary>
    public void AddDepthEx(int _offset) {
        if(this.offsetEx == _offset) {
            return;
        }
        int delta = _offset - this.offsetEx;
        this.offsetEx = _offset;
        UIWidget[] widgets = this.transform.GetComponentsInChildren<UIWidget>(true);
        if(widgets != null)
            for(int i = 0; i < widgets.Length; i++) {
                widgets[i].depth += delta;
            }
    }
    #endregion

}
