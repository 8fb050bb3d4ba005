/*
 * Turns left-button or touch input into picks on GameUnit and Doodad colliders and into horizontal
 * camera dragging. Update calls CheckPick every frame. A press raycasts and sends "OnPress"; a
 * release raycasts again, and SetSelect sends "OnSelect" and, for a short quick tap on the same
 * object, "OnClick". Drag movement accumulates in moveX, which FixedUpdate applies to moveCamera
 * within xLeftBorder..xRightBorder and then clears. The static bWait cancels picking while set.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelScriptBase : MonoBehaviour
{
    public GameObject moveCamera;
    [HideInInspector]
    public GameObject focusedObject;
    protected GameObject selectedObject;
    GameObject pressedObject;
    Vector3 pressedPos = Vector3.zero;

    private bool bMouseDown = false;
    int clickMask;

    float pressedtime = 0;


    // 设置为true，要求所有逻辑进程暂停，弹框显示		
    public static bool bWait = false;

    // 摄像机移动相关
    float moveX;
    public float xRightBorder = 100;
    public float xLeftBorder = -100;

    protected virtual void Awake()
    {
        InitClickMask();
    }

    public void InitClickMask()
    {
        clickMask = (1 << LayerMask.NameToLayer("GameUnit")) | (1 << LayerMask.NameToLayer("Doodad"));
    }

    protected virtual void Update()
    {
        CheckPick();
    }

    /// <summary>
    /// The camera moves against the pointer. Example: camera x 95 and moveX -8 gives 103, which is
    /// clamped to the right border of 100.
    /// </summary>
    void FixedUpdate()
    {
        // 先判断是否需要处理摄像机
        if (moveX == 0)
        {
            return;
        }

        // 先判断场景中是否有摄像机
        if (moveCamera == null)
        {
            moveX = 0;
            return;
        }

        Vector3 pos = moveCamera.transform.position;
        pos.x = pos.x - (moveX);
        if (pos.x > xRightBorder)
        {
            pos.x = xRightBorder;
        }
        if (pos.x < xLeftBorder)
        {
            pos.x = xLeftBorder;
        }
        moveCamera.transform.position = pos;

        moveX = 0;
    }

    void CheckJoyStick()
    {
        KofJoystickEvent.SetVisible(KofJoystickEvent.IsCanShow());
    }

    /// <summary>
    /// Returns early unless a press starts this frame or one is already in progress. A new press
    /// over UI is ignored, and bWait cancels a press in progress without sending "UnOnPress".
    /// </summary>
    void CheckPick()
    {
        if (!bMouseDown && !Input.GetMouseButtonDown(0))
        {
            return;
        }

        if (bWait || (!bMouseDown && UIUtility.IsOverUI(Input.mousePosition)))
        {
            bMouseDown = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            OnPress();
            bMouseDown = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (bMouseDown)
            {
                OnClick();
                bMouseDown = false;
                // "UnOnPress" goes to the object hit at press time, even if the release lands
                // elsewhere.
                if (pressedObject != null)
                {
                    pressedObject.SendMessage("UnOnPress", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else if (bMouseDown && moveCamera != null)
        {
            // 新手引导的时候，屏蔽场景移动
            if (UIUtility.IsPanelShowing((int)UI_SCREEN.GUIDE, "GuideArrowPanel"))
            {
                return;
            }
            // Accumulates across frames until the next FixedUpdate consumes it.
            moveX += Input.GetAxis("Mouse X");
        }
    }

    void OnPress()
    {
        if (Camera.main == null)
            return;
        
        pressedPos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(pressedPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200, clickMask))
        {
            GameObject obj = hit.transform.gameObject;
            pressedObject = obj;
            pressedObject.SendMessage("OnPress", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            pressedObject = null;
        }
        pressedtime = Time.time;
    }

    void OnClick()
    {
        if (Camera.main == null)
            return;
        
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200, clickMask))
        {
            GameObject obj = hit.transform.gameObject;

            SetSelect(obj);
        }
        else
        {
            SetSelect(null);
        }
    }

    /// <summary>
    /// Picking focusedObject is ignored entirely. Otherwise the previous selection gets
    /// OnSelect(false) and the new one OnSelect(true), even when they are the same object. OnClick
    /// is also sent only if the object was the pressed one, within 0.5 seconds, with the pointer
    /// moved under 15 pixels: 10 pixels in 0.3 seconds counts, 20 pixels does not.
    /// </summary>
    protected virtual void SetSelect(GameObject go)
    {
        if (focusedObject != null && go == focusedObject)
        {
            return;
        }
        if (selectedObject != null)
        {
            selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
        }
        selectedObject = go;
        if (selectedObject != null)
        {
            selectedObject.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            if (selectedObject == pressedObject && Time.time - pressedtime < 0.5f)
            {
                if ((Input.mousePosition - pressedPos).magnitude < 15)
                    selectedObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
