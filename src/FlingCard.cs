/*
 * Drags a floating copy of a card. BeginFly clones the card above the original's panel and places
 * it over the original, and Start attaches LitUIGlobalDrag to move it with the pointer. Each hover
 * report is diffed against the previous one to fire HoverIn and HoverOut on FlingCardTrigger
 * slots. On release, every hovered slot is asked to take the card, and then the copy is destroyed.
 * The static currentFlingObj keeps a single copy in play.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlingCard : MonoBehaviour
{
    public System.Action onBeginFly;             
    public System.Action onFinishFly;            
    public bool autoHideOrignalObj;

    public static GameObject currentFlingObj;   // 当前是否有正在拖动的卡牌
    public static FlingCard BeginFly( GameObject orignal, GameObject card, Transform attachTo )
    {
        // A drag already in progress wins: the existing copy is returned and no new one is made.
        if (currentFlingObj != null)
        {
            return currentFlingObj.GetComponent<FlingCard>();
        }

        GameObject go = GameObject.Instantiate(card) as GameObject;
        go.name = "FlingCard";
        
        // 浮卡不能点击
        LitUITouchEvent uiEvent;
        if ((uiEvent = go.GetComponent<LitUITouchEvent>()) != null)
        {
            uiEvent.enabled = false;
        }

        var uiPanel = go.AddComponent<UIPanel>();
        uiPanel.depth = UIDepthHelper.GetPanelDepth(orignal.transform) + 10000;      // 把panel的depth搞大，防止拖拽重叠

        // Start reads orignalGameObject, so a copy has to be created through BeginFly for that
        // value to be set.
        FlingCard flingCard = go.AddComponent<FlingCard>();
        
        TransformEx.AttachTo(go.transform, attachTo, true);  
        go.transform.localPosition = attachTo.InverseTransformPoint(orignal.transform.position);     // 转换坐标系
        flingCard.orignalGameObject = orignal;

        return flingCard;
    }

    public GameObject orignalGameObject { get; private set; }

    private List<FlingCardTrigger> currHoverInTriiger = new List<FlingCardTrigger>();
    // 是否已经Hover在一些目标上了，但还没抬手
    public bool hasPlaceTarget
    {
        get { return currHoverInTriiger.Count != 0; }
    }
    // 成功拖拽到一些目标，等待响应
    public bool isPlaceSuccess { get; private set; }
    private void Awake()
    {
        // Destroying any previous copy keeps at most one in play.
        if (currentFlingObj != null)
        {
            GameObject.Destroy(currentFlingObj);
        }
        currentFlingObj = gameObject;
    }
    
    void Start ()
    {
        LitUIGlobalDrag dragEvent = GetComponent<LitUIGlobalDrag>();
        if( dragEvent == null ) 
            dragEvent = gameObject.AddComponent<LitUIGlobalDrag>();

        dragEvent.onCheckHover = OnCheckHover;
        dragEvent.onWillFinish = OnWillFlyFinish;

        // 这里先根据是否存在LitUITouchLuaEvent组件找摄像机，找不到再去摄像机组件
        LitUITouchLuaEvent touchLua = orignalGameObject.GetComponent<LitUITouchLuaEvent>();
        if (touchLua != null)
        {
            dragEvent.lookingCamera = touchLua.lookingCamera;
        }
        else
        {
            // The original must carry either LitUITouchLuaEvent or LitUITouchEvent to supply the
            // camera.
            dragEvent.lookingCamera = orignalGameObject.GetComponent<LitUITouchEvent>().lookingCamera;
        }

        // 数据设置
        if( autoHideOrignalObj ) orignalGameObject.SetActive(false);

        if (onBeginFly != null) onBeginFly();
    }

    void OnDestroy()
    {
        currentFlingObj = null;
    }

    private void OnCheckHover(List<GameObject> hovers)
    {
        if (enabled == false) return;

        List<FlingCardTrigger> hoverInTrrigers = new List<FlingCardTrigger>();
        // Diff example: last report {A, B}, now {B, C}, so C gets HoverIn, A gets HoverOut and B
        // gets nothing.
        hovers.ForEach(
            ( hover ) =>
            {
                var trigger = hover.GetComponent<FlingCardTrigger>();
                if( trigger != null )               // 有FlingCardTrigger组件的，认为是一个占位槽
                {
                    hoverInTrrigers.Add(trigger); 
                    if ( currHoverInTriiger.Contains(trigger) == false )
                    {
                        trigger.HoverIn();
                    }
                }
            }
        );

        currHoverInTriiger.ForEach(
			( trigger ) =>
            {
                if( hoverInTrrigers.Contains(trigger) == false )    // 不再HoverIn中的规则，直接退出
                {
                    trigger.HoverOut();
                }
            }
        );

        currHoverInTriiger = hoverInTrrigers;
    }
    
    private void OnWillFlyFinish()
    {
        isPlaceSuccess = false;
        currHoverInTriiger.ForEach(
            (trigger) =>
            {
                // Because |= evaluates its right side, TryPlaceTo is still called on every hovered
                // slot after one succeeds.
                isPlaceSuccess |= trigger.TryPlaceTo(this);     // 是否成功
            }
        );

        FinishFly();    

        // This runs after FinishFly, so onFinishFly sees the original still hidden.
        if( autoHideOrignalObj ) orignalGameObject.SetActive(true);
    }

    private void FinishFly()
    {   
        if (onFinishFly != null) onFinishFly();
        GameObject.Destroy(gameObject);
    }

}
