/*
 * Flies an effect towards a target and then destroys it. Awake picks the target, either the active
 * warrior or the first object tagged findTag, and sets up one of two motions. The first is a
 * circular orbit, where Update rotates an offset about the axis direct around a centre between the
 * effect and the target. The second is an iTween path through vecPath that ends where the target
 * stood at Awake. Update destroys the object once flyTime, plus delayTime on a path, has passed,
 * and iTween's completion does the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingEffect : MonoBehaviour
{
    public enum TargetUnitType
    {
        NPC,
        ACTIVEWARRIOR
    }

    public GameObject target;

    public bool isUseCircle = true;

    public float radius = 3.4f;

    public float flyTime = 3.4f;

    public float flySpeed = 80f;

    public string findTag = "npc";

    public FlyingEffect.TargetUnitType targetType;

    public float delayTime;

    public Vector3[] vecPath;

    public iTween.EaseType easeType;

    private Vector3 record = default(Vector3);

    private Vector3 fly = default(Vector3);

    private Vector3[] vecPathReal;

    private float timeRecord;

    public bool isUsePath;

    public Vector3 direct = new Vector3(0f, 1f, 1f);

    private void Awake()
    {
        if (!this.target)
        {
            if (this.targetType == FlyingEffect.TargetUnitType.ACTIVEWARRIOR)
            {
                this.target = FightMgr.Instance.activeWarrior.gameObject;
            }
            else
            {
                this.target = GameObject.FindGameObjectWithTag(this.findTag);
            }
        }
        if (this.isUseCircle)
        {
            if (this.target == null)
            {
                this.OnEffectFlyEnd();
                return;
            }
            // The centre record sits halfway between effect and target in x and fly.z behind the
            // effect in z, so record + fly equals the start position. For example, effect x 4,
            // target x 0 and radius 3.4 give fly.x 2, record.x 2 and fly.z = sqrt(11.56 - 4) ≈
            // 2.75.
            this.record = base.transform.position;
            this.record.x = base.transform.position.x - (base.transform.position.x - this.target.transform.position.x) / 2f;
            this.fly.x = (base.transform.position.x - this.target.transform.position.x) / 2f;
            this.fly.y = 0f;
            // If the half-gap were wider than radius, the square root below would get a negative
            // argument, so radius grows to 1.5 times the half-gap.
            if (this.radius < Mathf.Abs(this.fly.x))
            {
                this.radius = 1.5f * Mathf.Abs(this.fly.x);
            }
            this.fly.z = Mathf.Sqrt(Mathf.Pow(this.radius, 2f) - Mathf.Pow(this.fly.x, 2f));
            this.record.z = base.transform.position.z - this.fly.z;
        }
        if (this.isUsePath)
        {
            // With no waypoints or no target, the effect is destroyed at once.
            if (this.vecPath.Length < 1 || this.target == null)
            {
                this.OnEffectFlyEnd();
                return;
            }
            List<Vector3> list = new List<Vector3>(this.vecPath);
            list.Add(this.target.transform.position);
            this.vecPathReal = list.ToArray();
            this.MoveTo();
        }
        this.timeRecord = 0f;
    }

    private void Update()
    {
        this.timeRecord += Time.deltaTime;
        if (this.timeRecord > this.flyTime + (this.isUsePath ? this.delayTime : 0f))
        {
            if (base.gameObject)
            {
                GameObject.Destroy(base.gameObject);
            }
        }
        else if (this.isUseCircle)
        {
            // Turns the offset by flySpeed degrees per second about direct; at 80 it sweeps about
            // 272 degrees over the default 3.4 seconds.
            this.fly = this.Rotate2(this.fly, this.direct.normalized, Time.deltaTime * this.flySpeed);
            base.transform.position = this.record + this.fly;
        }
    }

    private void OnEffectFlyEnd()
    {
        base.enabled = false;
        GameObject.Destroy(base.gameObject);
    }

    private void MoveTo()
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("path", this.vecPathReal);
        hashtable.Add("easeType", this.easeType);
        hashtable.Add("time", this.flyTime);
        hashtable.Add("movetopath", true);
        hashtable.Add("delay", this.delayTime);
        // iTween calls OnEffectFlyEnd by name on this object when the path finishes, so renaming
        // that method stops the destroy; movetopath first moves the object to the start of the
        // path.
        hashtable.Add("oncomplete", "OnEffectFlyEnd");
        iTween.MoveTo(base.gameObject, hashtable);
    }

    /// <summary>
    /// Rotates old about the axis point by angle degrees using the axis-angle rotation matrix;
    /// point must be a unit vector, which Update ensures by passing direct.normalized.
    /// </summary>
    public Vector3 Rotate2(Vector3 old, Vector3 point, float angle)
    {
        angle *= Mathf.Deg2Rad;
        return new Vector3
        {
            x = (point.x * point.x * (1f - Mathf.Cos(angle)) + Mathf.Cos(angle)) * old.x + (point.x * point.y * (1f - Mathf.Cos(angle)) - point.z * Mathf.Sin(angle)) * old.y + (point.x * point.z * (1f - Mathf.Cos(angle)) + point.y * Mathf.Sin(angle)) * old.z,
            y = (point.y * point.x * (1f - Mathf.Cos(angle)) + point.z * Mathf.Sin(angle)) * old.x + (point.y * point.y * (1f - Mathf.Cos(angle)) + Mathf.Cos(angle)) * old.y + (point.y * point.z * (1f - Mathf.Cos(angle)) - point.x * Mathf.Sin(angle)) * old.z,
            z = (point.z * point.x * (1f - Mathf.Cos(angle)) - point.y * Mathf.Sin(angle)) * old.x + (point.y * point.z * (1f - Mathf.Cos(angle)) + point.x * Mathf.Sin(angle)) * old.y + (point.z * point.z * (1f - Mathf.Cos(angle)) + Mathf.Cos(angle)) * old.z
        };
    }
}
