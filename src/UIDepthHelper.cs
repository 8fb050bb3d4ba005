/*
 * Manages NGUI widget depths for a subtree by shifting every UIWidget under it by the same amount,
 * measured against the highest widget depth found there. Awake records that highest depth as
 * original, so SetDepth, Reset and offset all work relative to it. DepthByPosition sorts a set of
 * transforms by world position on up to three ranked axes. It then stacks their helpers above
 * their original depths in that order.
 */
using System.Collections.Generic;

using UnityEngine;

// 使用层级枚举计算界面二维层级
public class UIDepthHelper : MonoBehaviour
{
    // 初始的层级
    public int original { get; private set; }
    // 当前实时的层级
    public int depth
    {
        // Computed on every read, so it follows any change made to the child widgets.
        get { return ComputeMaxDepthWithoutPanel(this.transform); }
    }

    public void Reset()
    {
        SetDepth(original);
    }

    // 设置层级:(通常作为点击排序使用) 重新计算所有UIWidget的层级
    public void SetDepth(int _depth)
    {
        int _original = depth;

        // 不改变层级,直接返回
        if (_depth == _original)
            return;

        // Example: with a highest depth of 5 and a target of 12, every widget shifts by 7, so
        // their order inside the subtree is kept.
        AddDepth(_depth - _original);
    }

    // 设置层级偏移(通常作为位置排序使用) 递归子UIWidget使其层级偏移
    public void AddDepth(int _offset)
    {
        // Includes inactive widgets, so they carry the same shift when they are shown later.
        List<UIWidget> widgets = new List<UIWidget>(this.transform.GetComponentsInChildren<UIWidget>(true));
        widgets.ForEach(w => w.depth += _offset);
    }

    // 相对初始层级的偏移
    public int offset
    {
        get { return depth - original; }
    }

    // 递归计算当前transfrom下所有的UIWidget的最大层级
    public static int ComputeMaxDepthWithoutPanel(Transform trans)
    {
        var widgets = new List<UIWidget>(trans.GetComponentsInChildren<UIWidget>(true));

        // Returned unchanged when the subtree has no widgets.
        int max = -9999999;

        widgets.ForEach(w =>
        {
            if (w.depth > max)
                max = w.depth;
        });

        return max;
    }

    void Awake()
    {
        original = depth;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 获取面板层级
    public static int GetPanelDepth(Transform trans)
    {
        var panel = NGUITools.FindInParents<UIPanel>(trans);

        return panel != null ? panel.depth : 0;
    }

    // XYZ分别代表位置坐标轴 -1 0 1 2 代表没有,强制设为0, 按位置排序
    public static void DepthByPosition(Transform[] trans, int orderX, int orderY, int orderZ, int depthBase = 1)
    {
        // Each order value must lie between -1 and 2, at least one axis must be 0, not all may be
        // -1, and no two axes may share a rank other than -1; otherwise nothing changes. 0 marks
        // the primary sort axis, 1 the second and 2 the third.
        if (orderX > 2 || orderX < -1 || orderY > 2 || orderY < -1 || orderZ > 2 || orderZ < -1 || (orderX == -1 && orderY == -1 && orderZ == -1) || (orderX != 0 && orderY != 0 && orderZ != 0) || (orderX == orderY && orderX != -1) || (orderX == orderZ && orderZ != -1) || (orderZ == orderY && orderZ != -1)) return;

        var lst = new List<Transform>(trans);

        // The comparison puts x and y in descending order and z in ascending order; each later key
        // is used only on a tie in the earlier one.
        lst.Sort((r, l) =>
        {
            int v = 0;

            // 坐标排序
            if (orderX == 0)
            {
                if ((v = l.position.x.CompareTo(r.position.x)) != 0)
                    return v;

                if (orderY == 1)
                {
                    if ((v = l.position.y.CompareTo(r.position.y)) != 0)
                        return v;

                    if (orderZ == 2)
                    {
                        if ((v = r.position.z.CompareTo(l.position.z)) != 0)
                            return v;
                    }
                }
                else if (orderZ == 1)
                {
                    if ((v = r.position.z.CompareTo(l.position.z)) != 0)
                        return v;

                    if (orderY == 2)
                    {
                        if ((v = l.position.y.CompareTo(r.position.y)) != 0)
                            return v;
                    }
                }
            }
            else if (orderY == 0)
            {
                if ((v = l.position.y.CompareTo(r.position.y)) != 0)
                    return v;

                if (orderX == 1)
                {
                    if ((v = l.position.x.CompareTo(r.position.x)) != 0)
                        return v;

                    if (orderZ == 2)
                    {
                        if ((v = r.position.z.CompareTo(l.position.z)) != 0)
                            return v;
                    }
                }
                else if (orderZ == 1)
                {
                    if ((v = r.position.z.CompareTo(l.position.z)) != 0)
                        return v;

                    if (orderX == 2)
                    {
                        if ((v = l.position.x.CompareTo(r.position.x)) != 0)
                            return v;
                    }
                }
            }
            else
            {
                if ((v = r.position.z.CompareTo(l.position.z)) != 0)
                    return v;

                if (orderX == 1)
                {
                    if ((v = l.position.x.CompareTo(r.position.x)) != 0)
                        return v;

                    if (orderY == 2)
                    {
                        if ((v = l.position.y.CompareTo(r.position.y)) != 0)
                            return v;
                    }
                }
                else if (orderY == 1)
                {
                    if ((v = l.position.y.CompareTo(r.position.y)) != 0)
                        return v;

                    if (orderX == 2)
                    {
                        if ((v = l.position.x.CompareTo(r.position.x)) != 0)
                            return v;
                    }
                }
            }

            return v;
        });

        // 一一赋初始化原始层级...
        for (int i = 0; i < lst.Count; ++i)
        {
            // Uses the first UIDepthHelper found on the transform or below it; a transform without
            // one is skipped but still counts for the order.
            var depthHelper = lst[i].GetComponentInChildren<UIDepthHelper>();

            if (depthHelper == null)
                continue;

            // 从上到下,从左到右的排序
            int order = lst.Count - i;

            depthHelper.SetDepth(depthHelper.original + order * depthBase);
        }
    }
}
