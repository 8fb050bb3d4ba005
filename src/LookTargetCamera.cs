// The battle camera.
using UnityEngine;

public class LookTargetCamera : MonoBehaviour
{
    public Camera targetCamera;
    public Vector3 targetPosition;
    /// <summary>
    /// Null until the first placement; after that it holds the anchor last used, which Update eases
    /// away from.
    /// </summary>
    public Vector3? lastTargetPosition;
    public float viewAngle = 45f;
    public float lastviewAngle = 45f;
    public float yAngle;
    public float distance = 10f;
    public float heightOffset;
    public float fov = 40f;
    public float dampSpeed = 5f;
    public BoxCollider boxbound;
    /// <summary>
    /// When true, or when no boxbound is set, the anchor is not clamped.
    /// </summary>
    public bool IsBreakLimit;

    public virtual void Start()
    {
        if (targetCamera == null)
        {
            targetCamera = GetComponent<Camera>();
            if (targetCamera == null)
            {
                targetCamera = Camera.main;
            }
        }
        lastviewAngle = viewAngle;
    }

    public virtual void Update()
    {
        if (targetCamera == null)
        {
            return;
        }
        Vector3 goal = LimitInBound(targetPosition);
        if (lastTargetPosition == null)
        {
            // On the first frame the camera starts at the goal, so it doesn't ease in from the
            // origin.
            lastTargetPosition = goal;
        }
        // At 60 fps with dampSpeed 5 this is about 0.083, so each frame covers about 8% of the
        // gap; Lerp clamps t above 1, which snaps at once.
        float t = Time.smoothDeltaTime * dampSpeed;
        Vector3 anchor = Vector3.Lerp(lastTargetPosition.Value, goal, t);
        lastviewAngle = Mathf.Lerp(lastviewAngle, viewAngle, t);
        Place(anchor, lastviewAngle);
    }

    public void UpdateTargetPosImmediate(Vector3 pos)
    {
        targetPosition = pos;
        // Position and angle both snap here, so the next Update has no gap to ease.
        lastviewAngle = viewAngle;
        if (targetCamera == null)
        {
            targetCamera = GetComponent<Camera>();
            if (targetCamera == null)
            {
                targetCamera = Camera.main;
            }
        }
        if (targetCamera != null)
        {
            Place(LimitInBound(pos), viewAngle);
        }
    }

    Vector3 LimitInBound(Vector3 pos)
    {
        if (boxbound == null || IsBreakLimit)
        {
            return pos;
        }
        Bounds b = boxbound.bounds;
        // Only x and z are clamped; height stays free.
        pos.x = Mathf.Clamp(pos.x, b.min.x, b.max.x);
        pos.z = Mathf.Clamp(pos.z, b.min.z, b.max.z);
        return pos;
    }

    void Place(Vector3 anchor, float angle)
    {
        float v = angle * Mathf.Deg2Rad;
        float y = yAngle * Mathf.Deg2Rad;
        // With angle 45, yAngle 0 and distance 10 the camera sits about 7.07 back on z and 7.07
        // up, plus heightOffset.
        targetCamera.transform.position = new Vector3(anchor.x - Mathf.Cos(v) * Mathf.Sin(y) * distance,
            anchor.y + Mathf.Sin(v) * distance + heightOffset,
            anchor.z - Mathf.Cos(v) * Mathf.Cos(y) * distance);
        targetCamera.transform.rotation = Quaternion.Euler(angle, yAngle, 0f);
        targetCamera.fieldOfView = fov;
        // Stored so the next Update eases from where the camera really is.
        lastTargetPosition = anchor;
    }
}
