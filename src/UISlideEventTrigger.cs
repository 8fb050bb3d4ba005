/*
 * Detects one straight swipe on tiggerObj and sends OnSildeLeft, OnSildeRight, OnSildeUp or
 * OnSildeDown to the notify component's GameObject. Awake attaches a UIEventTrigger. On press it
 * stores the mouse position, and on release it sorts the movement into one of the four directions.
 * Both tiggerObj and notify must be set by then, or nothing is attached.
 */
using UnityEngine;




public class UISlideEventTrigger : MonoBehaviour {

    /// <summary>
    /// 本身
    /// </summary>
    public GameObject tiggerObj;			

    /// <summary>
    /// 回调
    /// </summary>
    public MonoBehaviour notify;              

    private Vector3 pressedPos = Vector3.zero;


    void Awake()
    {
        if (tiggerObj != null && notify != null)
        {
            UIEventTrigger uiEventTrigger = tiggerObj.gameObject.AddComponent<UIEventTrigger>();
            uiEventTrigger.onPress.Add(new EventDelegate(delegate() {
                OnSlidePress();
            }));
            uiEventTrigger.onRelease.Add(new EventDelegate(delegate() {
                OnSlideRelease();
            }));
        }
    }

    private void OnSlidePress()
    {
        pressedPos = Input.mousePosition;
    }

    private void OnSlideRelease()
    {
        // Zero means no recorded press; it is cleared after every release.
        if (pressedPos != Vector3.zero)
        {
            Vector3 xDir;
            Vector3 yDir;           
            Vector3 curDir;
            float xDot;	
            float yDot;

            xDir = new Vector3((Input.mousePosition.x > pressedPos.x) ? 1.0f : -1.0f, 0, 0); 
            yDir = new Vector3(0, (Input.mousePosition.y > pressedPos.y) ? 1.0f : -1.0f, 0);          
            curDir = (Input.mousePosition - pressedPos).normalized;

            xDot = Mathf.Abs(Vector3.Dot(xDir, curDir));
            yDot = Mathf.Abs(Vector3.Dot(yDir, curDir));

            // A direction within about 45 degrees of an axis gives an absolute cosine above 0.7.
            // Horizontal is checked first, so near-diagonal swipes count as left or right.
            if (xDot > 0.7)
            {
                if (Input.mousePosition.x > pressedPos.x)
                {
                    // DontRequireReceiver lets the message go unhandled without an error.
                    notify.gameObject.SendMessage("OnSildeRight", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    notify.gameObject.SendMessage("OnSildeLeft", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (yDot > 0.7)
            {
                if (Input.mousePosition.y > pressedPos.y)
                {
                    notify.gameObject.SendMessage("OnSildeUp", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    notify.gameObject.SendMessage("OnSildeDown", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        pressedPos = Vector3.zero;
    }

}
