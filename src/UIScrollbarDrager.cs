/*
 * Turns drags over this object into changes of a vertical scrollbar's value. Each touch is
 * projected onto the object's plane, and the vertical movement in local units is scaled by the bar
 * size and the collider height.
 */
using UnityEngine;


public class UIScrollbarDrager : MonoBehaviour
{
    public UIScrollBar scrollbar;
    
    private float width;
    private float height;
    private Vector2 lastScreenPos = Vector2.zero;
    private Vector3 lastLocalPos = Vector3.zero;

    void Awake()
    {
        UIEventTrigger uiEventTrigger = gameObject.GetComponent<UIEventTrigger>();
        if (uiEventTrigger == null)
        {
            uiEventTrigger = gameObject.AddComponent<UIEventTrigger>();
        }

        uiEventTrigger.onDragOver.Add(new EventDelegate(this, "OnDrag"));
        uiEventTrigger.onPress.Add(new EventDelegate(delegate() {
            lastScreenPos = UICamera.lastTouchPosition;
        }));
        uiEventTrigger.onPress.Add(new EventDelegate(delegate() {
            lastScreenPos = Vector2.zero;
        }));
    }

    /// <summary>
    /// A zero collider width or height disables the component, so OnDrag never divides by zero.
    /// </summary>
    void Start()
    {
        BoxCollider bc = gameObject.GetComponent<BoxCollider>();
        width = bc.size.x;
        height = bc.size.y;
        if (height == 0 || width == 0)
        {
            this.enabled = false;
        }
    }

    void OnDrag()
    {
        // A zero position means no baseline yet: the first drag event only records one.
        if (lastScreenPos == Vector2.zero)
        {
            lastScreenPos = UICamera.lastTouchPosition;
            lastLocalPos = ScreenToLocal(lastScreenPos);
            return;
        }

        lastScreenPos = UICamera.lastTouchPosition;
        Vector3 localPos = ScreenToLocal(lastScreenPos);
        Vector3 delta = localPos - lastLocalPos;
        lastLocalPos = localPos;

        if (scrollbar.fillDirection == UIProgressBar.FillDirection.TopToBottom)
        {
            if (delta.y < 0)
            {
                // Example: barSize 0.2, height 400, delta.y -100 gives 0.1 * 100 / 400 = 0.025
                // added. Downward drags raise the value for TopToBottom and lower it for
                // BottomToTop; other fill directions are ignored.
                scrollbar.value += scrollbar.barSize / 2 * Mathf.Abs(delta.y) / height;
            }
            else if (delta.y > 0)
            {
                scrollbar.value -= scrollbar.barSize / 2 * Mathf.Abs(delta.y) / height;
            }
        }
        else if (scrollbar.fillDirection == UIProgressBar.FillDirection.BottomToTop)
        {
            if (delta.y < 0)
            {
                scrollbar.value -= scrollbar.barSize / 2 * Mathf.Abs(delta.y) / height;
            }
            else if (delta.y > 0)
            {
                scrollbar.value += scrollbar.barSize / 2 * Mathf.Abs(delta.y) / height;
            }
        }
    }

    protected Vector3 ScreenToLocal(Vector2 screenPos)
    {
        Transform t = base.transform;

        // The plane passes through this object and faces along its back axis. A ray that misses it
        // returns Vector3.zero.
        Plane plane = new Plane(t.rotation * Vector3.back, t.position);
        float dist;
        Ray ray = UICamera.currentCamera.ScreenPointToRay(screenPos);
        return (!plane.Raycast(ray, out dist)) ?
            Vector3.zero : t.InverseTransformPoint(ray.GetPoint(dist));
    }
}
