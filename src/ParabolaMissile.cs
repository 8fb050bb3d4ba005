/*
 * Flies a projectile under constant gravity from its launch point and reports the units it touches
 * through a callback. It also spawns effects when it hits the sea floor or when the callback
 * reports a kill. Launch sets the velocity, gravity, range, effect ids and callback, and nothing
 * moves before it. A hit sets destroyed along with a delay, after which Update deactivates and
 * destroys the object. Travelling farther than maxDist from the start removes the object at once.
 * A CTimer started on contact lets OnTriggerStay re-run the callback for units the missile stays
 * inside.
 */
using UnityEngine;

public class ParabolaMissile : MonoBehaviour
{
    private GameUnit caster;
    private float destroyDelay;
    private int exploreSeaEffectId;
    public float gravity = 9.8f;
    private int explosionShipEffectId;
    private bool launched;
    private float maxDist = 20f;
    /// <summary>
    /// Starts at 0 and only ever counts down here, so the destroy delay copied from it is zero or
    /// negative. The object is therefore removed on the first Update after a hit.
    /// </summary>
    private float minLifetime;
    private System.Func<GameUnit, bool> onTriggered;
    private System.Func<GameUnit> targetRefGetter;
    private string targetBp = "eff_hurt";
    private bool destroyed;
    private CTimer tCheckStayInterval = new CTimer();
    private Vector3 curSpeed;
    private Vector3 startPosition;
    private float speed;

    private GameUnit target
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

    public void SetMaxDist(float fMaxDist)
    {
        this.maxDist = fMaxDist;
    }

    /// <summary>
    /// The start point for the range check is the current position, so the object must be placed
    /// before this call. fMaxDist replaces any value set through SetMaxDist.
    /// </summary>
    public void Launch(Vector3 curSpeed, float gravity, float fMaxDist, int exploreSeaEffectId = 0, int explosionShipEffectId = 0, GameUnit caster = null, System.Func<GameUnit, bool> onTriggered = null)
    {
        this.curSpeed = curSpeed;
        this.onTriggered = onTriggered;
        this.startPosition = base.transform.position;
        this.gravity = gravity;
        this.maxDist = fMaxDist;
        this.exploreSeaEffectId = exploreSeaEffectId;
        this.explosionShipEffectId = explosionShipEffectId;
        this.caster = caster;
        this.launched = true;
    }

    /// <summary>
    /// The missile keeps moving even after destroyed is set, until the delay runs out.
    /// </summary>
    private void Update()
    {
        if (this.launched)
        {
            if (this.destroyed)
            {
                this.destroyDelay -= Time.deltaTime;
                if (this.destroyDelay < 0f)
                {
                    base.gameObject.SetActive(false);
                    Object.Destroy(base.gameObject);
                }
            }
            this.minLifetime -= Time.deltaTime;
            // Explicit Euler step: the missile moves by the current velocity, then loses
            // gravity*dt of vertical speed. For example, a velocity of (0,10,0) with gravity 9.8
            // and dt 0.1 moves up 1 unit and leaves a vertical speed of 9.02.
            base.transform.position += this.curSpeed * Time.deltaTime;
            this.curSpeed.y -= this.gravity * Time.deltaTime;
            // Measures straight-line distance from the launch point, including the vertical
            // component.
            if ((base.transform.position - this.startPosition).magnitude > this.maxDist)
            {
                base.gameObject.SetActive(false);
                Object.Destroy(base.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!this.destroyed)
        {
            GameUnit unit = other.transform.GetComponent<GameUnit>();
            // A non-unit collider named SeaFloor plays the sea effect and ends the missile only
            // when an effect id and a caster effect target exist. Otherwise the missile passes on.
            // The callback is never called for the floor.
            if ((unit == null) && (other.gameObject.name == "SeaFloor"))
            {
                if ((this.exploreSeaEffectId != 0) && (this.caster != null) && (this.caster.specialEffectTarget != null))
                {
                    this.caster.specialEffectTarget.CreateEffect(this.exploreSeaEffectId, base.transform.position, base.transform.eulerAngles, null);
                    this.tCheckStayInterval.StartUp(1f);
                    this.destroyDelay = this.minLifetime;
                    this.destroyed = true;
                }
                return;
            }
            // unit is null here when the collider has no GameUnit and is not named SeaFloor. The
            // callback receives that null as is.
            if (this.onTriggered != null)
            {
                bool shouldDestroy = this.onTriggered(unit);
                // The repeat timer starts at 1 second after any callback contact, whatever the
                // callback returned.
                this.tCheckStayInterval.StartUp(1f);
                if (shouldDestroy)
                {
                    this.destroyDelay = this.minLifetime;
                    this.destroyed = true;
                    if (this.explosionShipEffectId != 0)
                    {
                        if ((this.caster != null) && (this.caster.specialEffectTarget != null))
                        {
                            this.caster.specialEffectTarget.CreateEffect(this.explosionShipEffectId, base.transform.position, base.transform.eulerAngles, null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// While the missile overlaps a unit, the callback runs again each time the started timer
    /// reports its next tick. Unlike a first contact, this path spawns no explosion effect.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (!this.destroyed)
        {
            if (this.tCheckStayInterval.IsActive() && this.tCheckStayInterval.ToNextTime())
            {
                GameUnit component = other.transform.GetComponent<GameUnit>();
                if (component != null)
                {
                    if (this.onTriggered != null)
                    {
                        bool shouldDestroy = this.onTriggered(component);
                        if (shouldDestroy)
                        {
                            this.destroyDelay = this.minLifetime;
                            this.destroyed = true;
                        }
                    }
                }
            }
        }
    }
}
