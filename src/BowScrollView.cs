// A scroll view that lays its items on a bow around anchorItem.
using System.Collections.Generic;
using UnityEngine;

public class BowScrollView : MonoBehaviour
{
    public BowScrollViewItem firstItem;
    public GameObject anchorItem;
    public int itemCount = 5;
    public int rotateSpeed = 1;
    public float scaleMin = 0.5f;
    public float scaleMax = 1f;
    public float radius = 800f;
    public float perAngle = 15f;
    public bool isMoveFuncEnable = false;

    const int STRETCH_FRAMES = 10;

    /// <summary>
    /// One entry per slot. Slot 0 is firstItem and the rest are its clones, in the order that
    /// Layout assigns data indices.
    /// </summary>
    List<BowScrollViewItem> lstItems = new List<BowScrollViewItem>();
    /// <summary>
    /// Holds the data index last pushed into each slot. It starts at int.MinValue, so the first
    /// Layout always reloads every slot.
    /// </summary>
    List<int> slotIndex = new List<int>();
    Vector3 anchorPos;
    bool isInited;
    /// <summary>
    /// The data index at the centre of the bow, kept as a fraction so a drag can sit between two
    /// items.
    /// </summary>
    float scrollPos;
    /// <summary>
    /// The highest data index known to be valid. It starts at int.MaxValue and drops the first time
    /// an item refuses a positive index.
    /// </summary>
    int maxIndex = int.MaxValue;
    float stretchStep;
    int stretchFrames;
    float stretchTarget;

    public bool scrollAble
    {
        get { return isScrollOut; }
    }

    public bool isScrollOut
    {
        get { return scrollPos < 0f || scrollPos > maxIndex; }
    }

    public int firstDataIndex
    {
        get { return lstItems.Count != 0 ? lstItems[0].dataIndex : 0; }
    }

    public BowScrollViewItem[] GetLstItems()
    {
        return lstItems.ToArray();
    }

    /// <summary>
    /// Creates the items lazily, on the first call that needs them. It clones firstItem until there
    /// are itemCount items, and always keeps at least one.
    /// </summary>
    void InitItems()
    {
        if (isInited)
        {
            return;
        }
        isInited = true;
        anchorPos = anchorItem != null ? anchorItem.transform.localPosition : Vector3.zero;
        lstItems.Add(firstItem);
        for (int i = 1; i < Mathf.Max(1, itemCount); i++)
        {
            GameObject go = (GameObject)Instantiate(firstItem.gameObject);
            go.transform.AttachTo(transform);
            go.name = i.ToString();
            lstItems.Add(go.GetComponent<BowScrollViewItem>());
        }
        foreach (BowScrollViewItem item in lstItems)
        {
            item.LoadSubItems();
            slotIndex.Add(int.MinValue);
        }
    }

    public void RefreshData(int dIndexFrom = 0)
    {
        InitItems();
        scrollPos = dIndexFrom;
        // Resets maxIndex so the end of the data is found again, because the data behind the items
        // may have changed.
        maxIndex = int.MaxValue;
        stretchFrames = 0;
        Layout(true);
    }

    public void StretchToTarget(BowScrollViewItem item)
    {
        StartStretch(item.dataIndex);
    }

    /// <summary>
    /// Snaps to the nearest whole index, clamped to the range 0 to maxIndex. The call is ignored
    /// while a snap is already running.
    /// </summary>
    public void Stretch()
    {
        if (stretchFrames > 0)
        {
            return;
        }
        InitItems();
        StartStretch(Mathf.Clamp(Mathf.RoundToInt(scrollPos), 0, maxIndex));
    }

    void StartStretch(float target)
    {
        stretchTarget = target;
        // Moves the same distance on each frame. For example, going from 2.4 to 2 gives a step of
        // 0.04 over 10 frames, and a zero distance starts no snap.
        stretchStep = Mathf.Abs(target - scrollPos) / STRETCH_FRAMES;
        stretchFrames = stretchStep > 0f ? STRETCH_FRAMES : 0;
    }

    void Update()
    {
        if (stretchFrames > 0)
        {
            stretchFrames--;
            // The last frame sets scrollPos exactly to the target, so rounding in the steps cannot
            // leave it short.
            scrollPos = stretchFrames > 0 ? scrollPos + Mathf.Clamp(stretchTarget - scrollPos, -stretchStep, stretchStep) : stretchTarget;
            Layout(false);
        }
    }

    public void ScrollItem(Vector3 wsOffset, bool enableDrag = true, bool resetFlag = true)
    {
        if (!enabled)
        {
            return;
        }
        InitItems();
        float dx = transform.InverseTransformVector(wsOffset).x;
        if (dx == 0f)
        {
            return;
        }
        if (resetFlag)
        {
            // A drag stops any running snap unless resetFlag is false.
            stretchFrames = 0;
        }
        // Converts the local x offset into data indices, using the arc length of one item and a
        // negative sign. With radius 800 and perAngle 15 the arc is about 209.4, so a drag of dx
        // 100 with rotateSpeed 1 moves scrollPos by about -0.48.
        float delta = -dx * rotateSpeed / (radius * perAngle * Mathf.Deg2Rad);
        if (enableDrag && ((scrollPos < 0f && delta < 0f) || (scrollPos > maxIndex && delta > 0f)))
        {
            // Past either end, further drag outward counts half, which gives a rubber-band feel
            // until Stretch brings it back.
            delta *= 0.5f;
        }
        scrollPos += delta;
        Layout(false);
    }

    public bool IsCenterItem(BowScrollViewItem item)
    {
        return item != null && item.isDataValid && item.dataIndex == Mathf.RoundToInt(scrollPos);
    }

    // Slot j shows the data baseIndex + j, so the centre slot holds the data nearest scrollPos.
    void Layout(bool reload)
    {
        // For example, with scrollPos 3.4 and 5 items, baseIndex is 3 - 2 = 1, so the slots show
        // indices 1 to 5 and the centre slot shows 3.
        int baseIndex = Mathf.RoundToInt(scrollPos) - lstItems.Count / 2;
        for (int j = 0; j < lstItems.Count; j++)
        {
            BowScrollViewItem item = lstItems[j];
            int dIndex = baseIndex + j;
            if (reload || slotIndex[j] != dIndex)
            {
                slotIndex[j] = dIndex;
                bool valid = item.UpdateUserData(dIndex);
                // Index 0 is excluded, so an empty list still leaves maxIndex at or above 0 and
                // the clamp in Stretch stays valid.
                if (!valid && dIndex > 0 && dIndex <= maxIndex)
                {
                    maxIndex = dIndex - 1;
                }
                item.gameObject.SetActive(valid);
                item.UpdateShowIndex(j + 1);
            }
            MoveFunc(item, (dIndex - scrollPos) * perAngle);
        }
        CalcItemDepth();
    }

    void MoveFunc(BowScrollViewItem item, float angle)
    {
        if (!isMoveFuncEnable)
        {
            return;
        }
        float rad = angle * Mathf.Deg2Rad;
        // Places the item on a circle whose centre lies radius below anchorPos, so angle 0 sits
        // exactly on the anchor.
        item.transform.localPosition = anchorPos + new Vector3(radius * Mathf.Sin(rad), radius * (Mathf.Cos(rad) - 1f), 0f);
        item.transform.localEulerAngles = new Vector3(0f, 0f, -angle);
        float halfSpan = Mathf.Max(1, lstItems.Count / 2) * perAngle;
        // Scale falls linearly from scaleMax at the centre to scaleMin at halfSpan. With 5 items
        // and perAngle 15, halfSpan is 30, so an angle of 15 gives 0.75 with the default scales.
        float sc = Mathf.Max(scaleMin, scaleMax - Mathf.Abs(angle) / halfSpan * (scaleMax - scaleMin));
        item.transform.localScale = new Vector3(sc, sc, 1f);
    }

    // The nearer the centre, the higher the depth.
    void CalcItemDepth()
    {
        List<BowScrollViewItem> items = lstItems.FindAll(i => i.isDataValid);
        // Sorts the farthest items first, so the index i, and with it the added depth, grows
        // toward the centre.
        items.Sort((a, b) => Mathf.Abs(b.dataIndex - scrollPos).CompareTo(Mathf.Abs(a.dataIndex - scrollPos)));
        for (int i = 0; i < items.Count; i++)
        {
            items[i].AddDepthEx(i * 100);
        }
    }
}
