/*
 * Holds one row or column of a LitUIScrollView: LoadSubItems clones itemPrefab subItemCount times,
 * and UpdateUserData binds the clones to data index dIndex, giving sub item i the flat index
 * dIndex * subItemCount + i. Data comes from a C# delegate or from a SendMessage to notifyObject
 * whose receiver calls FillUserItems back, and also from a named Lua function and a cached Lua
 * call. The item counts as valid when any sub item fill returns true. isDataValid accepts writes
 * only while UpdateUserData runs, and FillUserItems reads __tempUserDIndex, which holds dIndex
 * only during those callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;

// 此脚本只能挂在LitUIScrollView组件的下一级物体上
// 消息通知接收者上必须挂一个带有OnUpdateScrollData方法的脚本

/// <summary>
/// LitUIScrollView的单列Item, 负责提供及更新下面subItemCount个Item数据
/// </summary>
public class LitUIScrollViewItem : MonoBehaviour
{
    //TAG 动态内容修改方式
    //[type="string"]{notifyMessage="OnUpdateScrollData"}
    //[type="GameObject"]{notifyObject}
    //[type="Vector3"]{startPosition=Vector3.zero}
    //[type="Vector3"]{subItemSize=Vector3.zero}
    //[type="int"]{subItemCount=1}
    //[type="bool"]{enableTouch=true}
    //[type="float"]{fInterval=0.1}


    /// <summary>
    /// 消息通知接收者
    /// </summary>
    public GameObject notifyObject;
    /// <summary>
    /// 子项数据动态加载的lua方法名，当@notifyObject为空时设置该值才有效，格式 "table.function"
    /// </summary>
    public string luaFunction;
    /// <summary>
    /// 直接调用缓存的lua方法名
    /// </summary>
    public string luaCall;
    /// <summary>
    /// 消息通知接收方法名，当@notifyObject不为空时设置该值才有效
    /// </summary>
    public string notifyMessage = "OnUpdateScrollData";
    // 动态C#方式
    public System.Func<int, GameObject, bool> updateMethod;
    /// <summary>
    /// 子项内容相对本身transform的偏移位置
    /// </summary>
    public Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// 每个子项的位置偏移量
    /// </summary>
    public Vector3 subItemSize = Vector3.zero;
    // [type="Vector3"]{subItemSize=Vector3.zero}
    /// <summary>
    /// 每个Item对应的子项数【不能小于1】
    /// </summary>
    public int subItemCount = 1;
    // [type="int"]{subItemCount=1}
    /// <summary>
    /// 数据索引
    /// </summary>
    public int dataIndex { get; private set; }
    // 可视索引
    public int showIndex { get; private set;}
    /// <summary>
    /// Looks up the parent's LitUIScrollView on every access; it is null when the parent has none.
    /// </summary>
    public LitUIScrollView uiScrollView { get { return transform.parent.GetComponent<LitUIScrollView>(); } }
    /// <summary>
    /// 是否启用在子项上添加LitUITouchEvent，主要用于拖拽滑动LitUIScrollView
    /// </summary>
    public bool enableTouch = true;
    // [type="bool"]{enableTouch=true}
    /// <summary>
    /// 子项物体
    /// </summary>
    public GameObject itemPrefab;
    // 用于在动态加载过程中缓存子项
    private List<GameObject> subItems = new List<GameObject>();
    /// <summary>
    /// 子项动画加载间隔
    /// </summary>
    public float fInterval = 0.1f;
    /// <summary>
    /// 是否加载动画
    /// </summary>
    public bool playTween = true;

    /// <summary>
    /// True only inside UpdateUserData; while it is false, writes to isDataValid are ignored.
    /// </summary>
    bool _isUpdatingBlock = false;
    bool _isDataValid = false;
    /// <summary>
    /// Data index exposed to FillUserItems during a SendMessage or Lua callback, and reset to 0
    /// afterwards.
    /// </summary>
    int __tempUserDIndex = 0;

    /// <summary>
    /// 数据是否有效
    /// </summary>
    public bool isDataValid { 
        get
        {
            return _isDataValid;
        }
        set
        {
            // Outside an update the setter does nothing, so the |= in FillUserItems counts only
            // when called from within UpdateUserData.
            if (_isUpdatingBlock)
                _isDataValid = value;
        }
    }

    /// <summary>
    /// 调用此方法填充当前数据
    /// </summary>
    /// <param name="func">填充方法</param>
    public void FillUserItems(System.Func<int, GameObject, bool> func)
    {
        for (int i = 0; i < subItemCount; i++)
            isDataValid |= func(__tempUserDIndex * subItemCount + i, subItems[i]);
    }

    public void FillUserItems(LuaFunction func)
    {
        try
        {
            for (int i = 0; i < subItemCount; i++)
                isDataValid |= (bool)func.Call(new object[] { __tempUserDIndex * subItemCount + i, subItems[i] })[0];
        }
        finally
        {
            // The passed Lua function is disposed after use even if a call throws, so the caller
            // hands over ownership.
            func.Dispose();
        }
    }

    /// <summary>
    /// 获取动态加载出的子项物体
    /// </summary>
    /// <returns></returns>
    public IEnumerable<GameObject> GetSubItem()
    {
        for (int i = 0; i < subItems.Count; ++i )
            yield return subItems[i];
    }

    /// <summary>
    /// 获取动态加载出的子项物体T组件
    /// </summary>
    /// <returns></returns>
    public IEnumerable<T> GetSubItemComponent<T>() where T:Component
    {
        for (int i = 0; i < subItems.Count; ++i)
        {
            yield return subItems[i].GetComponent<T>();
        }
    }

    void Awake()
    {
        // Until the first UpdateUserData the item counts as valid, with both indices at -1.
        _isDataValid = true;
        showIndex = -1;
        dataIndex = -1;
    }

    /// <summary>
    /// 动态加载子项
    /// </summary>
    public void LoadSubItems(int index)
    {
        for (int i = 0; i < subItemCount; ++i)
        {
            GameObject g = Instantiate(itemPrefab) as GameObject;
            g.name = i.ToString();
            TransformEx.AttachTo(g.transform, transform, true);
            // Each clone is placed at startPosition + subItemSize * i in this item's space and
            // keeps the prefab's scale.
            g.transform.localPosition = startPosition + subItemSize * i;
            g.transform.localScale = itemPrefab.transform.localScale;
            subItems.Add(g);
            if (enableTouch && g.GetComponent<LitUITouchEvent>() == null)
                g.AddComponent<LitUITouchEvent>();
            // A clone without a LitUIDragScrollView gets a new one; otherwise the prefab's
            // component is given the clone's component through OnClone.
            if (g.GetComponent<LitUIDragScrollView>() == null)
                g.AddComponent<LitUIDragScrollView>();
            else {
                itemPrefab.GetComponent<LitUIDragScrollView>().OnClone(g.GetComponent<LitUIDragScrollView>());
            }
            g.SetActive(true);
            if (playTween)
            {
                var tweens = g.GetComponentsInChildren<UITweener>(true);
                if (tweens != null)
                {
                    // The tween delay grows with the sub item's overall position, so sub items
                    // appear in sequence. Example: index 2, subItemCount 3, i 1 and fInterval 0.1
                    // give 0.7 s.
                    int showIndex = index * subItemCount + i;
                    for (int j = 0; j < tweens.Length; j++)
                        tweens[j].delay = showIndex * fInterval;
                }
            }
        }
    }

    /// <summary>
    /// 清除子项
    /// </summary>
    public void CleanSubItems()
    {
        // Destroys the clones immediately and empties the list, so LoadSubItems can build them
        // again.
        for (int x = 0; x < subItems.Count; x++)
            DestroyImmediate(subItems[x]);
        subItems.Clear();
    }

    void Start()
    {
        // Switches the first touch handler among this item's children to Parallel2Card drag mode.
        var touch = GetComponentInChildren<LitUITouchEvent>();
        if (touch != null)
            touch._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;
    }

    /// <summary>
    /// 预留接口, 更新显示的Index
    /// </summary>
    /// <param name="sIndex"></param>
    public virtual void UpdateShowIndex(int sIndex)
    {
        showIndex = sIndex;
    }

    /// <summary>
    /// 预留接口, 更新数据主体
    /// </summary>
    /// <param name="dIndex"></param>
    /// <returns></returns>
    public virtual bool _UpdateUserData(int dIndex)
    {
        // Accepts only indices 0 to 19 and records dataIndex on success.
        if (dIndex < 0 || dIndex >= 20)
            _isDataValid = false;
        else
        {
            dataIndex = dIndex;
            _isDataValid = true;
        }
        return _isDataValid;
    }

    
    /// <summary>
    /// 调用此方法更新当前数据
    /// </summary>
    /// <param name="dIndex">数据索引</param>
    /// <returns>数据是否有效</returns>
    public virtual bool UpdateUserData(int dIndex)
    {
        // Starts invalid; a negative index returns false at once and leaves dataIndex unchanged.
        _isDataValid = false;
        if (dIndex < 0)
            return isDataValid;
        _isUpdatingBlock = true;

        // The delegate takes precedence over SendMessage. The Lua function and the Lua call run
        // after either one, and all results are ORed together.
        if (updateMethod != null)
        {
            for (int i = 0; i < subItemCount; i++)
                isDataValid |= updateMethod(dIndex * subItemCount + i, subItems[i]);
        }
        else if (notifyObject != null && !string.IsNullOrEmpty(notifyMessage))
        {
            __tempUserDIndex = dIndex;
            notifyObject.SendMessage(notifyMessage, this, SendMessageOptions.DontRequireReceiver);
            __tempUserDIndex = 0;
        }

        if (!string.IsNullOrEmpty(luaFunction))
        {
            __tempUserDIndex = dIndex;
            LuaSystem.Instance().RunUIScript(luaFunction, this);
            __tempUserDIndex = 0;
        }

        if (!string.IsNullOrEmpty(luaCall))
        {
            __tempUserDIndex = dIndex;
            for (int i = 0; i < subItemCount; i++)
                isDataValid |= (bool)LuaSystem.Instance().CacheCall(luaCall, new object[] { __tempUserDIndex * subItemCount + i, subItems[i] })[0];
            __tempUserDIndex = 0;
        }
        _isUpdatingBlock = false;

        // dataIndex changes only on success, so after a failed call it still names the last bound
        // index, which LitUIScrollView uses to restore the item.
        if(isDataValid)
        {
            dataIndex = dIndex;
        }

        return isDataValid;
    }

    /// <summary>
    /// 预留接口, 滚动调整
    /// </summary>
    /// <param name="offset"></param>
    public virtual void ScrollValue(Vector3 offset)
    {
        // Forwards to the parent's ScrollItem, which does the clamping, damping and recycling.
        uiScrollView.ScrollItem(offset);
    }
}
