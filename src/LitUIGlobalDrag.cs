/*
 * Moves its GameObject with the pointer until mouse button 0 is released. Each frame the pointer
 * ray is cut with a camera-facing plane through the object's starting position. The change in hit
 * point moves the object, and then every UI2D-layer collider under the ray is reported through
 * onCheckHover. On release, onWillFinish runs and only this component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LitUIGlobalDrag : MonoBehaviour
{
    public Camera lookingCamera;        // 当前依照的摄像机

    public System.Action onWillFinish;  // 什么时候结束飞行
    public System.Action<List<GameObject>> onCheckHover;        // 检测目标

    public LayerMask layerMask = (LayerMask)0;

	private Vector3 lastHitPointOnPlane = Vector3.zero;	// 拖拽开始点为原点
	private Plane plane4RayTest;	// 世界坐标点系统
	private Ray currentRay;			// 每次从摄像机射来的射线

    void Awake()
    {
        // Replaces any serialized mask with just the UI2D layer.
        layerMask = (LayerMask)(1 << LayerMask.NameToLayer("UI2D"));
    }

    // Use this for initialization
    void Start ()
    {
        if (lookingCamera == null)
        {
            lookingCamera = NGUITools.GetRoot(gameObject).GetComponent<UIUtility>().cameraInstance;
        }

        // The plane normal is the camera's back direction, so the plane stays parallel to the
        // camera's view plane.
        plane4RayTest = new Plane(lookingCamera.transform.rotation * Vector3.back, transform.position);
		ComputeHitPointOnPlane( out lastHitPointOnPlane );
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0))	// 停止
		{
		    if (onWillFinish != null) onWillFinish();
		    GameObject.Destroy(this);
		}
		else	// 坐标偏移
		{
			Vector3 offset = ComputeOffset();
			if ( offset.sqrMagnitude != 0 )
            {
                transform.position += offset;
                ComputeAllHoverIn();
            }
		}
	}

	private void ComputeAllHoverIn()
	{
        if (onCheckHover == null) return;

		// Reuses the currentRay that ComputeOffset set in the same Update, so this must run after
		// it.
		RaycastHit[] hitInfos = Physics.RaycastAll(currentRay, Mathf.Infinity, layerMask);
		
        // 根据距离远近排序
        List<RaycastHit> hitInfoList = new List<RaycastHit>(hitInfos);
        // Sorted farthest first.
        hitInfoList.Sort((l, r) => { return r.distance.CompareTo(l.distance); });
        
		List<GameObject> hovers = new List<GameObject>();

        foreach( RaycastHit info in hitInfoList )
        {   
			// 排除自己
			if( info.collider.gameObject.GetInstanceID() != gameObject.GetInstanceID() )
			{
				hovers.Add(info.collider.gameObject); 
			}
        }
        
        onCheckHover( hovers );                 // 更新位置
	}
	
	// 得到偏移量 
	public Vector3 ComputeOffset()
	{
		Vector3 offset = Vector3.zero;
		Vector3 currentHit;
		if (!ComputeHitPointOnPlane(out currentHit))
		{
			return offset;
		}

		offset = currentHit - lastHitPointOnPlane;
		lastHitPointOnPlane = currentHit;

        // Rescales the world offset by the object's local scale: with no rotation and localScale
        // (2,2,1), (1,0,0) becomes (2,0,0). The z component stays in the result.
        if (offset.x != 0 || offset.y != 0)     // 只要水平面的偏移，不要前后
        {
            offset = transform.InverseTransformDirection(offset);
            offset.Scale(transform.localScale);
            offset = transform.TransformDirection(offset);
        }

		return offset;
	}
	
	private bool ComputeHitPointOnPlane(out Vector3 hitPointOnPlane)
	{
        hitPointOnPlane = Vector3.zero;
        currentRay = lookingCamera.ScreenPointToRay(Input.mousePosition);
		float enter = 0;

		if (plane4RayTest.Raycast(currentRay, out enter))
		{
			hitPointOnPlane = currentRay.GetPoint(enter);
			return true;
		}

		return false;
	}
}
