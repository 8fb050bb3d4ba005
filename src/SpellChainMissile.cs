/*
 * Moves a missile at a fixed speed straight at the current target each frame. A hit is registered
 * once the missile is within 0.25 units, which calls the callback. The missile then chains to the
 * nearest enemy not yet hit, close to the unit just hit. StartLink supplies the settings and sets
 * started, Update moves the missile, and ChainToNext picks each next target using the list of
 * units already hit. The object destroys itself when the hops run out, the source or target is
 * gone, or no next target exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellChainMissile : MonoBehaviour
{
    private List<GameUnit> chainsUnits = new List<GameUnit>();
    private GameUnit curTarget;
    private int leftChianTimes;
    private Vector3 lastPos;
    private System.Func<GameUnit, bool> onTriggered;
    private GameUnit sourceUnit;
    private NormalSpellBase sourceSpell;
    private bool started;
    private string targetBp = "eff_hurt";
    private float speed;
    private float radius = 5f;

    private void Awake()
    {
        base.gameObject.layer = LayerMask.NameToLayer("Missile");
    }

    /// <summary>
    /// With maxTimes 2, the second hit brings the count to 0 and removes the missile. Later
    /// searches are centred on the last hit position and skip dead units, buildings and units
    /// already hit.
    /// </summary>
    private void ChainToNext()
    {
        this.leftChianTimes--;
        if (this.leftChianTimes <= 0)
        {
            Object.Destroy(base.gameObject);
        }
        else
        {
            this.chainsUnits.Add(this.curTarget);
            this.curTarget = this.sourceUnit.FindNearestEnemyWithFilter(this.lastPos, this.radius, u => (!u.isDead && (!this.chainsUnits.Contains(u) && !u.IsBuilding)));
            if (this.curTarget == null)
            {
                Object.Destroy(base.gameObject);
            }
        }
    }

    /// <summary>
    /// lastPos is not set here. The first flight starts from the object's own position, and lastPos
    /// only serves as the search centre after each hit.
    /// </summary>
    public void StartLink(GameUnit source, GameUnit target, NormalSpellBase spell, string targetBp, float speed, float radius, int maxTimes, System.Func<GameUnit, bool> onTriggered)
    {
        this.sourceUnit = source;
        this.curTarget = target;
        this.sourceSpell = spell;
        this.targetBp = targetBp;
        this.speed = speed;
        this.radius = radius;
        this.leftChianTimes = maxTimes;
        this.onTriggered = onTriggered;
        this.started = true;
    }

    private void Update()
    {
        if (this.started)
        {
            if (this.leftChianTimes <= 0)
            {
                Object.Destroy(base.gameObject);
            }
            else
            {
                if (this.sourceUnit == null)
                {
                    Object.Destroy(base.gameObject);
                }
                else
                {
                    if ((this.curTarget == null) || this.curTarget.isDead)
                    {
                        Object.Destroy(base.gameObject);
                    }
                    else
                    {
                        Transform transform = this.curTarget.transform.FindRecursively(this.targetBp);
                        if (transform == null)
                        {
                            transform = this.curTarget.transform;
                        }
                        Vector3 forward = transform.position - base.transform.position;
                        Quaternion quaternion = Quaternion.LookRotation(forward);
                        base.transform.rotation = quaternion;
                        // The step is capped at the remaining distance, so the missile cannot
                        // overshoot. For example, speed 20 with dt 0.05 allows a step of 1, but
                        // with 0.6 left it lands exactly on the target.
                        base.transform.position = base.transform.position + (base.transform.forward * Mathf.Min(this.speed * Time.deltaTime, (transform.position - base.transform.position).magnitude));
                        // A hit counts once the missile is within 0.25 units of the aimed point,
                        // which the capped step above reaches exactly.
                        if ((base.transform.position - transform.position).magnitude < 0.25f)
                        {
                            if (this.onTriggered != null)
                            {
                                this.onTriggered(this.curTarget);
                            }
                            this.lastPos = this.curTarget.transform.position;
                            this.ChainToNext();
                        }
                    }
                }
            }
        }
    }
}
