/*
 * Keeps the camera aimed at the boss while it trails the hero on the side away from the boss, and
 * swings it around the boss when the hero comes close. Start launches a poll for the boss, and
 * until one is found Update defers to the base camera. Update, LookDelay and Rotate all write the
 * camera and share lastTargetPosition as the eased anchor point. isRotate makes Update stand aside
 * while Rotate runs, and isLookDelay lets Update end LookDelay. Three timers gate this: time
 * pauses the close-range check after a swing, timeDelay bounds LookDelay, and timeStartDelay holds
 * the camera once it has settled.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LookHeroAndBossCamera : LookTargetCamera
{
    public Transform bossTarget = null;

    private bool isRotate = false;
    private bool isLookCheck = false;
    private bool isLookDelay = false;

    public float ignoremin = 3f;
    public float maxDis = 25f;
    public float angleSpeed = 10f;
    public float startDelayTime = 0.5f;
    private Vector3 rotatePosition = Vector3.zero;
    private bool isUp = true;

    private CTimer time = new CTimer();
    private CTimer timeDelay = new CTimer();
    private CTimer timeStartDelay = new CTimer();

    public override void Start()
    {
        base.Start();
        StartCoroutine(StartCheckCreature());
    }

    /// <summary>
    /// Scans all Creature objects once per frame and takes the first one with IsBoss; break leaves
    /// only the foreach, and the loop ends once bossTarget is set.
    /// </summary>
    IEnumerator StartCheckCreature()
    {
        do{
            Creature[] cs = FindObjectsOfType<Creature>();
            foreach (Creature c in cs)
            {
                if (c.IsBoss)
                {
                    bossTarget = c.transform;
                    break;
                }
            }
            yield return null;
        }while(bossTarget == null);
    }

    public override void Update()
    {
        // Rotate owns the camera while it runs.
        if (isRotate)
        {
            return;
        }
        if (bossTarget == null)
        {
            base.Update();
            return;
        }
        targetCamera.transform.rotation = Quaternion.Euler(viewAngle, yAngle, 0);
        targetCamera.transform.LookAt(bossTarget);
        KofJoystickEvent.Instance.yAngle = targetCamera.transform.eulerAngles.y;

        Vector3 dampedTargetPosition = targetPosition;

        Vector3 vDir = targetPosition - bossTarget.position;
        // The goal anchor lies beyond the hero on the side away from the boss: with the boss at
        // the origin, the hero at (5,0,0) and distance 20 it is (25,0,0). If hero and boss
        // coincide, the normalized zero vector makes the goal the hero itself.
        Vector3 targetPos = targetPosition + vDir.normalized * distance;

        if (lastTargetPosition == null)
        {
            lastTargetPosition = targetPos;
        }

        // The close-range check runs only when time was never started or has timed out; Rotate
        // starts it for 1 second when it finishes, so a swing is not retriggered at once.
        if (!time.IsActive() || time.IsTimeOut())
        {
            if (vDir == Vector3.zero || vDir.magnitude < ignoremin)
            {
                if (!isLookDelay)
                {
                    timeDelay.StartUp(0.5f);
                    isLookDelay = true;
                    StartCoroutine(LookDelay());
                }

                Vector3 a = targetCamera.transform.position - targetPosition;
                // A camera farther than maxDis or nearer than distance from the hero starts a
                // swing around the boss.
                if (a.magnitude > maxDis || a.magnitude < distance)
                {
                    rotatePosition = targetPosition;
                    StartCoroutine(Rotate());
                }
                // The quotient is the cosine between the boss-to-old-anchor and boss-to-new-goal
                // directions, and ≤ 0 means they are 90° or more apart. In that case, or when the
                // camera is beyond distance, the frame ends here and isLookCheck asks a later
                // frame to start a swing.
                if (a.magnitude > distance || Vector3.Dot(lastTargetPosition.Value - bossTarget.position, targetPos - bossTarget.position) / (lastTargetPosition.Value - bossTarget.position).magnitude / (targetPos - bossTarget.position).magnitude <= 0)
                {
                    isLookCheck = true;
                    return;
                }
            }
        }
        
        // Reaching here ends any running LookDelay, which checks isLookDelay every frame.
        isLookDelay = false;

        if (isLookCheck)
        {
            isLookCheck = false;
            rotatePosition = targetPosition;
            StartCoroutine(Rotate());
            return;
        }
        
        // t grows with the gap, so far goals are caught faster: a 10-unit gap gives 0.016 × 5 × 10
        // = 0.8. Lerp clamps t to 1.
        dampedTargetPosition = Vector3.Lerp(lastTargetPosition.Value, targetPos, Time.smoothDeltaTime * dampSpeed * (targetPos - lastTargetPosition.Value).magnitude);

        vDir = dampedTargetPosition - bossTarget.position;
        // Keeps the anchor at least distance from the boss by pushing it out along the
        // boss-to-anchor ray.
        if (vDir.magnitude < distance)
        {
            dampedTargetPosition = bossTarget.position + vDir.normalized * distance;
        }

        Vector3 vPos = new Vector3(dampedTargetPosition.x - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Sin(yAngle * Mathf.Deg2Rad),
            dampedTargetPosition.y + Mathf.Sin(viewAngle * Mathf.Deg2Rad) + heightOffset,
            dampedTargetPosition.z - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Cos(yAngle * Mathf.Deg2Rad));

        // When the camera is already within 0.01 of its new spot the hold timer restarts. While it
        // runs, the camera position, lastTargetPosition and fov stay unchanged.
        if ((targetCamera.transform.position - vPos).magnitude < 0.01f)
        {
            timeStartDelay.StartUp(startDelayTime);
        }

        if (timeStartDelay.IsActive() && !timeStartDelay.IsTimeOut())
        {
            return;
        }
        
        targetCamera.transform.position = vPos;
        
        lastTargetPosition = dampedTargetPosition;
        targetCamera.fieldOfView = fov;
    }

    /// <summary>
    /// Eases the camera toward the goal anchor while timeDelay runs and isLookDelay stays set; the
    /// easing rate is scaled by timeDelay.GetLeftSecond(), so it changes as the timer runs down.
    /// </summary>
    IEnumerator LookDelay()
    {
        while (timeDelay.IsActive() && !timeDelay.IsTimeOut() && isLookDelay)
        {
            if (bossTarget == null)
            {
                base.Update();
                yield break;
            }
            targetCamera.transform.rotation = Quaternion.Euler(viewAngle, yAngle, 0);
            targetCamera.transform.LookAt(bossTarget);
            KofJoystickEvent.Instance.yAngle = targetCamera.transform.eulerAngles.y;
            Vector3 dampedTargetPosition = targetPosition;

            Vector3 vDir = targetPosition - bossTarget.position;
            Vector3 targetPos = targetPosition + vDir.normalized * distance;
            if (lastTargetPosition == null)
            {
                lastTargetPosition = targetPos;
            }
            dampedTargetPosition = Vector3.Lerp(lastTargetPosition.Value, targetPos, Time.smoothDeltaTime * dampSpeed * 2f * timeDelay.GetLeftSecond());

            vDir = dampedTargetPosition - bossTarget.position;
            if (vDir.magnitude < distance)
            {
                dampedTargetPosition = bossTarget.position + vDir.normalized * distance;
            }

            Vector3 vPos = new Vector3(dampedTargetPosition.x - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Sin(yAngle * Mathf.Deg2Rad),
                dampedTargetPosition.y + Mathf.Sin(viewAngle * Mathf.Deg2Rad) + heightOffset,
                dampedTargetPosition.z - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Cos(yAngle * Mathf.Deg2Rad));


            targetCamera.transform.position = vPos;

            lastTargetPosition = dampedTargetPosition;
            targetCamera.fieldOfView = fov;

            yield return null;
        }
    }

    /// <summary>
    /// Swings the anchor around the boss on the horizontal plane until it lies within 90° of the
    /// hero's direction from the boss.
    /// </summary>
    IEnumerator Rotate()
    {
        isRotate = true;
        isLookDelay = false;
        Vector3 pos = bossTarget.position;
        Vector3 temp = lastTargetPosition.Value - pos;
        // Polar angle of the anchor around the boss in the xz-plane: Acos gives 0..π, and the z <
        // 0 mirror extends this to 0..2π.
        float lastAngle = Mathf.Acos(temp.x / Mathf.Sqrt(temp.x * temp.x + temp.z * temp.z));
        if (temp.z < 0)
        {
            lastAngle = Mathf.PI * 2 - lastAngle;
        }
        // Anchors in the first or third quadrant turn with decreasing angle, all others with
        // increasing angle.
        if (lastAngle < Mathf.PI / 2 || lastAngle > Mathf.PI && lastAngle < Mathf.PI * 3f / 2)
        {
            isUp = false;
        }
        else
        {
            isUp = true;
        }
        while (bossTarget == null || Vector3.Dot(lastTargetPosition.Value - bossTarget.position, targetPosition - bossTarget.position) / (lastTargetPosition.Value - bossTarget.position).magnitude / (targetPosition - bossTarget.position).magnitude <= 0)
        {
            if (bossTarget == null)
            {
                base.Update();
                isRotate = false;
                yield break;
            }
            targetCamera.transform.rotation = Quaternion.Euler(viewAngle, yAngle, 0);
            targetCamera.transform.LookAt(bossTarget);
            KofJoystickEvent.Instance.yAngle = targetCamera.transform.eulerAngles.y;
            // The step is capped at 0.5 radians per frame, which bounds the jump on long frames.
            float delta = Time.smoothDeltaTime * angleSpeed;
            if (delta > 0.5f)
                delta = 0.5f;
            if (isUp)
            {
                lastAngle += delta;
            }
            else
            {
                lastAngle -= delta;
            }
            temp = lastTargetPosition.Value - pos;
            Vector3 a = new Vector3(Mathf.Cos(lastAngle), 0, Mathf.Sin(lastAngle));
            // The radius moves toward distance by the fraction delta: radius 10, distance 20 and
            // delta 0.1 give 11. The anchor's height relative to the boss is kept.
            Vector3 temp2 = a.normalized * (temp.magnitude + (distance - temp.magnitude) * delta);
            temp2.y = temp.y;
            Vector3 dampedTargetPosition = pos + temp2;

            Vector3 vPos = new Vector3(dampedTargetPosition.x - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Sin(yAngle * Mathf.Deg2Rad),
                dampedTargetPosition.y + Mathf.Sin(viewAngle * Mathf.Deg2Rad) + heightOffset,
                dampedTargetPosition.z - Mathf.Cos(viewAngle * Mathf.Deg2Rad) * Mathf.Cos(yAngle * Mathf.Deg2Rad));

            targetCamera.transform.position = vPos;

            lastTargetPosition = dampedTargetPosition;
            targetCamera.fieldOfView = fov;            
            yield return null;
        }
        // Starts the cooldown that Update checks before its next close-range check, then hands the
        // camera back to Update.
        time.StartUp(1);
        isRotate = false;
    }
}
