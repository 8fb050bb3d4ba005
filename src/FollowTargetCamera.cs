/*
 * Places a camera each frame on a sphere around a target point. The camera is pitched by viewAngle
 * and turned by yAngle, sits distance away along that view ray, is lifted by heightOffset, and may
 * be clamped into boxbound. Update eases both the pitch and the followed point toward their goals
 * with Lerp, and keeps the eased values in lastviewAngle and lastTargetPosition.
 * UpdateTargetPosImmediate does the same placement without easing, so a caller can snap the
 * camera. Both need Start to have filled targetCamera first.
 */
using UnityEngine;

public class FollowTargetCamera : MonoBehaviour
{
    public float distance = 20f;
    public float heightOffset = 2.5f;
    public float yAngle = 0f;
    public float fov = 20f;
    public float viewAngle = 15f;
    [HideInInspector]
    public float lastviewAngle = 15f;  
    public float fObstacleOffset = 5f;
    public float dampSpeed = 5f;
    public Camera targetCamera = null;
    public Vector3 targetPosition = Vector3.zero;
    [HideInInspector]
    public Vector3? lastTargetPosition;
    public BoxCollider boxbound;

    [HideInInspector]
    public bool IsBreakLimit = false;


    void Awake()
    {
        lastviewAngle = viewAngle;
    }

    public virtual void Start()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }
    }

    public void UpdateTargetPosImmediate(Vector3 vTargetPos) {
        targetPosition = vTargetPos;
        // Uses viewAngle directly and leaves lastviewAngle untouched, so a pitch ease already
        // under way in Update carries on from its old value.
        targetCamera.transform.rotation = Quaternion.Euler(viewAngle, yAngle, 0);
        Vector3 dampedTargetPosition = vTargetPos;
        if (KofJoystickEvent.Instance != null)
        {
            KofJoystickEvent.Instance.yAngle = yAngle;
        }
        if (lastTargetPosition == null)
        {
            lastTargetPosition = vTargetPos;
        }
        dampedTargetPosition = vTargetPos;
        // Example with distance 20, viewAngle 15, yAngle 0 and heightOffset 2.5: the x offset is
        // 0, y = sin15°·20 + 2.5 ≈ 7.68 and z = −cos15°·20 ≈ −19.32, so the camera sits behind the
        // target on −z and looks down at it.
        Vector3 vPos = new Vector3(dampedTargetPosition.x - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * distance * Mathf.Sin(yAngle * Mathf.Deg2Rad),
              dampedTargetPosition.y + Mathf.Sin(viewAngle * Mathf.Deg2Rad) * distance + heightOffset,
              dampedTargetPosition.z - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * distance * Mathf.Cos(yAngle * Mathf.Deg2Rad));

        // Each axis is clamped on its own to the collider's world bounds, so near a wall the
        // camera can slide off the exact view ray.
        if (boxbound != null && !IsBreakLimit)
        {
            if (vPos.x > boxbound.bounds.max.x)
            {
                vPos.x = boxbound.bounds.max.x;
            }
            if (vPos.x < boxbound.bounds.min.x)
            {
                vPos.x = boxbound.bounds.min.x;
            }
            if (vPos.y > boxbound.bounds.max.y)
            {
                vPos.y = boxbound.bounds.max.y;
            }
            if (vPos.y < boxbound.bounds.min.y)
            {
                vPos.y = boxbound.bounds.min.y;
            }
            if (vPos.z > boxbound.bounds.max.z)
            {
                vPos.z = boxbound.bounds.max.z;
            }
            if (vPos.z < boxbound.bounds.min.z)
            {
                vPos.z = boxbound.bounds.min.z;
            }
            targetCamera.transform.position = vPos;        
        }
        else
        {
            targetCamera.transform.position = vPos;
        }
        // Storing the snapped point makes the next Update ease from here instead of jumping back
        // to an older position.
        lastTargetPosition = dampedTargetPosition;
        targetCamera.fieldOfView = fov;
    }
    virtual public void Update()
    {
        // t = smoothDeltaTime × dampSpeed, e.g. 0.016 × 5 = 0.08, so each frame closes 8% of the
        // remaining pitch gap; Lerp clamps t to 1, so very long frames snap.
        float dampedAngel = Mathf.Lerp(lastviewAngle, viewAngle, Time.smoothDeltaTime * dampSpeed);  
        targetCamera.transform.rotation = Quaternion.Euler(dampedAngel, yAngle, 0);


        Vector3 dampedTargetPosition = targetPosition;
        if (KofJoystickEvent.Instance != null)
        {
            KofJoystickEvent.Instance.yAngle = yAngle;
        }
        if (lastTargetPosition == null)
        {
            lastTargetPosition = targetPosition;
        }
        // Same easing as the pitch: the followed point moves the fraction t of the way from the
        // last eased point to targetPosition.
        dampedTargetPosition = Vector3.Lerp(lastTargetPosition.Value, targetPosition, Time.smoothDeltaTime * dampSpeed);       
         


        Vector3 vPos = new Vector3(dampedTargetPosition.x - Mathf.Cos(dampedAngel * Mathf.Deg2Rad) * distance * Mathf.Sin(yAngle * Mathf.Deg2Rad),
             dampedTargetPosition.y + Mathf.Sin(dampedAngel * Mathf.Deg2Rad) * distance + heightOffset,
             dampedTargetPosition.z - Mathf.Cos(dampedAngel * Mathf.Deg2Rad) * distance * Mathf.Cos(yAngle * Mathf.Deg2Rad));

        if (boxbound != null && !IsBreakLimit)
        {
            if (vPos.x > boxbound.bounds.max.x)
            {
                vPos.x = boxbound.bounds.max.x;
            }
            if (vPos.x < boxbound.bounds.min.x)
            {
                vPos.x = boxbound.bounds.min.x;
            }
            if (vPos.y > boxbound.bounds.max.y)
            {
                vPos.y = boxbound.bounds.max.y;
            }
            if (vPos.y < boxbound.bounds.min.y)
            {
                vPos.y = boxbound.bounds.min.y;
            }
            if (vPos.z > boxbound.bounds.max.z)
            {
                vPos.z = boxbound.bounds.max.z;
            }
            if (vPos.z < boxbound.bounds.min.z)
            {
                vPos.z = boxbound.bounds.min.z;
            }
            targetCamera.transform.position = vPos;
        }
        else
        {
            targetCamera.transform.position = vPos;
        }
        // Both eased values are saved so the next frame continues from them.
        lastviewAngle = dampedAngel;

        lastTargetPosition = dampedTargetPosition;
        targetCamera.fieldOfView = fov;
    }

}
