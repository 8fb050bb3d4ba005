/*
 * Snaps a scroll view to whole grid cells. When a drag ends, or when the previous or next item is
 * requested, a target clip offset is computed from the current offset and the cell width. Update
 * then moves the view toward it by at most autoSpeed units per frame. On arrival,
 * OnAutoDragFinished receives the index of the cell the view rests on; only x is snapped, and y
 * keeps its current value.
 */
using UnityEngine;

public class UIScrollViewAutoDrag : MonoBehaviour
{

    public delegate void OnAutoFinish(int berthItemIndex);
    public UIScrollView autoScrollView;
    public UIGrid autoGrid;
    public float autoSpeed = 3.0f;
    public OnAutoFinish OnAutoDragFinished;
    /// <summary>
    /// Width of one grid cell, read once in Start; targets are multiples of it.
    /// </summary>
    private float cellSpace;

    private Vector3 autoTargetPoint;
    private bool hasDrag;
    /// <summary>
    /// Added to every target: the panel's clip softness on the scrolling axis. direction stays
    /// Horizontal, so only the x softness is used.
    /// </summary>
    private Vector3 correction;
    private AutoDirection direction = AutoDirection.Horizontal;
	// Use this for initialization
	void Start () {
        hasDrag = false;
        autoScrollView.onDragFinished = OnScrollView;

        if (autoGrid != null)
        {
            this.cellSpace = autoGrid.cellWidth;
        }
        this.autoTargetPoint = Vector3.zero;
        if (null != autoScrollView.panel) 
        {
            this.correction = new Vector3( direction == AutoDirection.Horizontal ? autoScrollView.panel.clipSoftness.x	: 0 	,  direction == AutoDirection.Vertical ? autoScrollView.panel.clipSoftness.y : 0  , 0 );
        }
	}



    /// <summary>
    /// Clears the target and moves the view back to offset zero in one step, stopping any
    /// auto-scroll in progress.
    /// </summary>
    public void ResetDrag()
    {
        hasDrag = false;
        this.autoTargetPoint = Vector3.zero;
		Vector3 current = new Vector3( autoScrollView.panel.clipOffset.x , autoScrollView.panel.clipOffset.y , 0 );
		Vector3 cur2Target = this.autoTargetPoint - current;
		this.autoScrollView.MoveRelative( -cur2Target );
    }

    /// <summary>
    /// Targets the cell before the one the offset truncates to, clamped to the first and last
    /// cells. With a 200-unit cell and offset 450, the index is 2 and the target is 200.
    /// </summary>
    public void ToPrevItem()
    {
        if (autoScrollView == null || autoScrollView.panel == null || autoGrid == null)
        {
            return;
        }
        int childCount = autoGrid.transform.childCount;
        Vector2 clipOffset = autoScrollView.panel.clipOffset;
        float suggestIndex = (int)clipOffset.x / (int)cellSpace;
        this.autoTargetPoint = new Vector3((suggestIndex - 1f) * cellSpace, clipOffset.y, 0f);
        if (this.autoTargetPoint.x > (childCount - 1) * cellSpace)
        {
            this.autoTargetPoint.x = (childCount - 1) * cellSpace;
        }
        if (this.autoTargetPoint.x < 0f)
        {
            this.autoTargetPoint.x = 0f;
        }
        this.autoTargetPoint += correction;
        hasDrag = true;
    }

    /// <summary>
    /// Same as ToPrevItem but one cell forward: offset 450 with a 200-unit cell targets 600, or the
    /// last cell if 600 is past it.
    /// </summary>
    public void ToNextItem()
    {
        if (autoScrollView == null || autoScrollView.panel == null || autoGrid == null)
        {
            return;
        }

        int childCount = autoGrid.transform.childCount;
        Vector2 clipOffset = autoScrollView.panel.clipOffset;
        float suggestIndex = (int)clipOffset.x / (int)cellSpace;
        this.autoTargetPoint = new Vector3((suggestIndex + 1f) * cellSpace, clipOffset.y, 0f);
        if (this.autoTargetPoint.x > (childCount - 1) * cellSpace)
        {
            this.autoTargetPoint.x = (childCount - 1) * cellSpace;
        }
        if (this.autoTargetPoint.x < 0f)
        {
            this.autoTargetPoint.x = 0f;
        }
        this.autoTargetPoint += correction;
        hasDrag = true;
    }

    /// <summary>
    /// Picks the nearer cell after a drag. With a 200-unit cell, offset 450 gives index 2 and
    /// remainder 50, under half a cell, so the target is 400; offset 530 leaves 130 and targets
    /// 600.
    /// </summary>
    void OnScrollView()
    {
        if (autoScrollView == null || autoScrollView.panel == null || autoGrid == null)
        {
            return;
        }
        int childCount = autoGrid.transform.childCount;
        Vector2 clipOffset = autoScrollView.panel.clipOffset;
        float suggestIndex = (int)clipOffset.x / (int)cellSpace;
        float delta = (int)clipOffset.x % (int)cellSpace;
        if (delta < cellSpace / 2.0f )
        {
            this.autoTargetPoint = new Vector3(suggestIndex*cellSpace , clipOffset.y, 0f);
        }
        else
        {
            this.autoTargetPoint = new Vector3((suggestIndex+1f) * cellSpace, clipOffset.y, 0f);
        }
        
        if (this.autoTargetPoint.x > (childCount - 1) * cellSpace )
        {
            this.autoTargetPoint.x = (childCount - 1) * cellSpace;
        }
		if (this.autoTargetPoint.x < 0f )
		{
			this.autoTargetPoint.x = 0f ;		
		}
        this.autoTargetPoint += correction;
        hasDrag = true;
    }

    void Update()
    {

        if (false == hasDrag)
        {
            return;
        }

        if (autoScrollView == null || autoScrollView.panel == null || autoGrid == null)
        {
            return;
        }        

        Vector3 current = new Vector3(autoScrollView.panel.clipOffset.x, autoScrollView.panel.clipOffset.y, 0);
        Vector3 cur2Target = this.autoTargetPoint - current;
        // Exactly zero is reached because the final step moves by the remaining vector instead of
        // a full step.
        float mag = cur2Target.magnitude;
        if (mag == 0f)
        {
            hasDrag = false;
            if (OnAutoDragFinished != null)
            {
                int childCount = autoGrid.transform.childCount;
                // The index is the truncated offset divided by the cell width, clamped to a valid
                // child index.
                int berthItemIndex = (int)autoScrollView.panel.clipOffset.x / (int)cellSpace;
                if (berthItemIndex < 0)
                {
                    berthItemIndex = 0;
                }
                if (berthItemIndex >= childCount)
                {
                    berthItemIndex = childCount - 1;
                }
                OnAutoDragFinished(berthItemIndex);
            }
            return;
        }

        // MoveRelative shifts the clip offset opposite to the given vector, so the vector is
        // negated to move the offset toward the target.
        Vector3 moveVector = cur2Target.normalized * autoSpeed;
        if (mag < moveVector.magnitude)
        {
            this.autoScrollView.MoveRelative(-cur2Target);
        }
        else
        {
            this.autoScrollView.MoveRelative(-moveVector);
        }

    }

}
