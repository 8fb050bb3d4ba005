/*
 * Flies a missile along a parametric curve in the plane of its starting forward and up axes, then
 * steers it with growing acceleration toward a unit or a point ahead. Launch stores the flight
 * settings and one of two callbacks, then starts the missleFly coroutine. Which callback was set
 * decides both the homing phase and what OnTriggerEnter reacts to. The destroyed flag is shared by
 * the coroutine and the trigger handler, so a missile that is already being removed does not fire
 * its callback again.
 */
using System.Collections;
using UnityEngine;

public class HeartMissile : MonoBehaviour
{
    private float acceleration;
    private Vector3 casterForward;
    private GameUnit caster;
    private bool destroyed;
    private HeartParams heartParams;
    private float initSpeed = 1f;
    private float length;
    private System.Action<Vector3> onTriggerGround;
    private System.Func<GameUnit, bool> onTriggered;
    private System.Func<GameUnit> targetRefGetter;
    private string targetBp = "eff_hurt";
    private float width;

    /// <summary>
    /// Stores a getter made by MakeSafeRef rather than the unit itself. Reading the property calls
    /// that getter, and it returns null when nothing was assigned.
    /// </summary>
    public GameUnit target
    {
        get
        {
            return ((this.targetRefGetter == null) ? null : this.targetRefGetter());
        }
        set
        {
            this.targetRefGetter = (value == null) ? null : value.MakeSafeRef();
        }
    }

    /// <summary>
    /// Forces a trigger collider and a kinematic rigidbody without gravity, so trigger events still
    /// fire while the motion is driven only through the transform. A BoxCollider is added, with a
    /// warning, when none exists.
    /// </summary>
    private void Awake()
    {
        Collider component = base.GetComponent<Collider>();
        if (component == null)
        {
            Debug.LogWarning("Missile do not attached a collider!");
            component = base.gameObject.AddComponent<BoxCollider>();
        }
        component.isTrigger = true;
        Rigidbody rigidbody = base.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            rigidbody = base.gameObject.AddComponent<Rigidbody>();
        }
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        base.gameObject.layer = LayerMask.NameToLayer("Missile");
    }

    /// <summary>
    /// Unit-hitting variant: only onTriggered is set, so the coroutine homes on a unit and
    /// OnTriggerEnter hands every unit it touches to the callback. Each call starts another
    /// coroutine.
    /// </summary>
    public void Launch(GameUnit caster, float width, float length, float initSpeed, float acceleration, Vector3 casterForward, HeartParams heartParams, System.Func<GameUnit, bool> onTriggered)
    {
        this.caster = caster;
        this.width = width;
        this.length = length;
        this.initSpeed = initSpeed;
        this.onTriggered = onTriggered;
        this.acceleration = acceleration;
        this.casterForward = casterForward;
        this.heartParams = heartParams;
        base.StartCoroutine(this.missleFly());
    }

    /// <summary>
    /// Ground variant: only onTriggerGround is set. The missile keeps steering until it touches a
    /// collider on the Floor layer.
    /// </summary>
    public void Launch(GameUnit caster, float width, float length, float initSpeed, float acceleration, Vector3 casterForward, HeartParams heartParams, System.Action<Vector3> onTriggerGround)
    {
        this.caster = caster;
        this.width = width;
        this.length = length;
        this.initSpeed = initSpeed;
        this.onTriggerGround = onTriggerGround;
        this.acceleration = acceleration;
        this.casterForward = casterForward;
        this.heartParams = heartParams;
        base.StartCoroutine(this.missleFly());
    }

    private IEnumerator missleFly()
    {
        float stage1Timer = 0f;
        Vector3 startPos = base.transform.position;
        Vector3 startForward = base.transform.forward;
        Vector3 startUp = base.transform.up;
        Vector3 lastPos = startPos;
        Debug.LogWarning(startPos.x + " , " + startPos.y + " , " + startPos.z);
        while (true)
        {
            yield return null;
            // Curve time advances at initSpeed times real time, so the same curve is traced faster
            // at a higher initSpeed.
            stage1Timer += Time.deltaTime * this.initSpeed;
            // At t = 0 the forward offset is a1*(1-b1) and the up offset is 0. The stage ends on
            // the first frame the forward offset turns negative, which means the curve has swung
            // behind the start point. For example, with b1 = 0, d1 = 1 and initSpeed 1, that
            // happens once t passes about 1.57 seconds.
            float forwardOffset = (this.heartParams.a1 * (1f - (this.heartParams.b1 * Mathf.Cos(this.heartParams.c1 * stage1Timer)))) * Mathf.Cos(this.heartParams.d1 * stage1Timer);
            float upOffset = this.heartParams.a2 * Mathf.Sin(this.heartParams.c2 * stage1Timer) * (1f - (this.heartParams.b2 * Mathf.Cos(this.heartParams.d2 * stage1Timer)));
            base.transform.position = (startPos + (startForward * forwardOffset)) + (startUp * upOffset);
            // Faces the direction moved since the last frame, so the model follows the tangent of
            // the curve.
            base.transform.rotation = Quaternion.LookRotation(base.transform.position - lastPos);
            lastPos = base.transform.position;
            Debug.LogWarning(lastPos.x + " , " + lastPos.y + " , " + lastPos.z);
            if (forwardOffset < 0f)
            {
                break;
            }
        }
        // Checked only once, after the curve ends: a dead or missing caster removes the missile
        // before it looks for targets.
        if ((this.caster == null) || this.caster.isDead)
        {
            this.destroyed = true;
            Object.Destroy(base.gameObject);
            yield break;
        }
        // Searches a width-by-length rectangle in front of the missile's end-of-curve facing for
        // enemies of the caster's team. The fallback destination is a point length ahead, at the
        // caster's height. The starting velocity is the current facing times initSpeed, flattened
        // to horizontal.
        GameUnit[] frontTargets = FightMgr.Instance.FindEnemiesInFrontRect(base.transform.position, base.transform.forward, base.transform.rotation, this.caster.team, this.width, this.length, null);
        Vector3 destPos = base.transform.position + (base.transform.forward.normalized * this.length);
        destPos.y = this.caster.transform.position.y;
        Vector3 lastSpeed = base.transform.forward * this.initSpeed;
        lastSpeed.y = 0f;
        // Starts at 1 and grows by elapsed seconds, so the steering force is acceleration * (1 +
        // seconds in stage two). For example, acceleration 10 gives a force of 30 after 2 seconds.
        float stage2Timer = 1f;
        if (this.onTriggered != null)
        {
            if ((frontTargets != null) && (frontTargets.Length > 0))
            {
                // An explicitly assigned target wins; otherwise a random unit from the rectangle
                // is chosen. The transform is captured once and followed from then on.
                Transform desTransform = (this.target != null ? this.target : frontTargets[Random.Range(0, frontTargets.Length)]).transform;
                while (true)
                {
                    yield return null;
                    base.transform.position += lastSpeed * Time.deltaTime;
                    base.transform.forward = lastSpeed.normalized;
                    if (desTransform != null)
                    {
                        destPos = desTransform.position;
                    }
                    // A negative dot product between the remaining offset and the velocity means
                    // the missile has already passed the destination along its heading. That case
                    // ends the flight, as does a missing or dead target.
                    if ((desTransform == null) || desTransform.GetComponent<GameUnit>().isDead || (Vector3.Dot(destPos - base.transform.position, lastSpeed) < 0f))
                    {
                        this.destroyed = true;
                        Object.Destroy(base.gameObject);
                        yield break;
                    }
                    Vector3 accele = (destPos - base.transform.position).normalized * this.acceleration * stage2Timer;
                    stage2Timer += Time.deltaTime;
                    lastSpeed += accele * Time.deltaTime;
                }
            }
            else
            {
                // With no units found, the missile homes on the fixed point ahead and uses the
                // same pass-by test to end.
                while (true)
                {
                    yield return null;
                    Vector3 accele = ((destPos - base.transform.position).normalized * this.acceleration) * stage2Timer;
                    stage2Timer += Time.deltaTime;
                    base.transform.position += lastSpeed * Time.deltaTime;
                    base.transform.forward = lastSpeed.normalized;
                    if (Vector3.Dot(destPos - base.transform.position, lastSpeed) < 0f)
                    {
                        this.destroyed = true;
                        Object.Destroy(base.gameObject);
                        yield break;
                    }
                    lastSpeed += accele * Time.deltaTime;
                }
            }
        }
        // Reached only when onTriggered is null, because every path in the branch above ends with
        // yield break. This loop has no exit of its own; the flight ends when OnTriggerEnter meets
        // the Floor layer and destroys the object.
        if (this.onTriggerGround != null)
        {
            if ((frontTargets != null) && (frontTargets.Length > 0))
            {
                destPos = frontTargets[Random.Range(0, frontTargets.Length)].transform.position;
            }
            while (true)
            {
                yield return null;
                Vector3 accele = ((destPos - base.transform.position).normalized * this.acceleration) * stage2Timer;
                stage2Timer += Time.deltaTime;
                base.transform.position += lastSpeed * Time.deltaTime;
                base.transform.forward = lastSpeed.normalized;
                lastSpeed += accele * Time.deltaTime;
            }
        }
        yield return null;
    }

    /// <summary>
    /// onTriggered takes precedence over onTriggerGround. The callback's return value decides
    /// whether the missile is removed. Deactivating the object before the deferred Destroy stops
    /// further trigger calls in the same frame.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!this.destroyed)
        {
            if (this.onTriggered != null)
            {
                GameUnit component = other.GetComponent<GameUnit>();
                if (component != null)
                {
                    if (this.onTriggered != null)
                    {
                        bool shouldDestroy = this.onTriggered(component);
                        if (shouldDestroy)
                        {
                            this.destroyed = true;
                            base.gameObject.SetActive(false);
                            Object.Destroy(base.gameObject);
                        }
                    }
                }
            }
            else if (this.onTriggerGround != null)
            {
                if (other.gameObject.layer == LayerMask.NameToLayer("Floor"))
                {
                    this.onTriggerGround(base.transform.position);
                    this.destroyed = true;
                    base.gameObject.SetActive(false);
                    Object.Destroy(base.gameObject);
                }
            }
        }
    }
}
