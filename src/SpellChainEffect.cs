/*
 * Grows a beam object from a start point to the current target over effectTime, calls the callback
 * on arrival, then jumps to the nearest enemy not yet hit within radius of that target. StartLink
 * supplies all settings and sets started, Update drives the per-frame growth, and ChainToNext
 * picks the next target. chainsUnits records every unit hit so far, so no unit is chosen twice.
 * The object destroys itself when the hops run out, the source or target is gone, or no next
 * target is found.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellChainEffect : MonoBehaviour
{
    private List<GameUnit> chainsUnits = new List<GameUnit>();
    private GameUnit curTarget;
    private float curLinkTimer;
    private float effectLength;
    private float effectTime;
    private int leftChianTimes;
    private Vector3 lastPos;
    private System.Func<GameUnit, bool> onTriggered;
    private GameUnit sourceUnit;
    private bool started;
    private string targetBp = "eff_hurt";
    private float radius = 5f;

    private void Awake()
    {
        base.gameObject.layer = LayerMask.NameToLayer("Missile");
    }

    /// <summary>
    /// leftChianTimes counts hits: with maxTimes 3, the third hit brings it to 0 and the beam is
    /// removed. The search is centred on lastPos, the position of the unit just hit, and skips dead
    /// units, buildings and units already hit.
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

    public void StartLink(GameUnit source, GameUnit target, string targetBp, float effectTime, float radius, int maxTimes, float effectLength, System.Func<GameUnit, bool> onTriggered)
    {
        this.sourceUnit = source;
        this.curTarget = target;
        this.lastPos = this.sourceUnit.transform.position;
        this.targetBp = targetBp;
        this.effectTime = effectTime;
        this.radius = radius;
        this.leftChianTimes = maxTimes;
        this.effectLength = effectLength;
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
                        // Progress runs from 0 to 1 over effectTime seconds. For example,
                        // effectTime 0.5 with dt 0.1 adds 0.2 per frame, so the beam arrives in
                        // five frames.
                        this.curLinkTimer += Time.deltaTime / this.effectTime;
                        // Aims at the named child transform when one exists, otherwise at the
                        // unit's root.
                        Transform transform = this.curTarget.transform.FindRecursively(this.targetBp);
                        if (transform == null)
                        {
                            transform = this.curTarget.transform;
                        }
                        Vector3 position = transform.position - this.lastPos;
                        Quaternion quaternion = Quaternion.LookRotation(position);
                        base.transform.rotation = quaternion;
                        // The object sits halfway along the covered part of the segment, and its
                        // z-scale is that covered length divided by effectLength. For example, at
                        // a distance of 10 with effectLength 5 and progress 0.5, it sits 2.5 units
                        // out with a z-scale of 1.
                        base.transform.position = Vector3.Lerp(this.lastPos, transform.position, this.curLinkTimer / 2f);
                        base.transform.localScale = new Vector3(1f, 1f, (this.curLinkTimer * position.magnitude) / this.effectLength);
                        if (this.curLinkTimer >= 1f)
                        {
                            if (this.onTriggered != null)
                            {
                                this.onTriggered(this.curTarget);
                            }
                            // The next hop starts from the root position of the unit just hit, not
                            // from the aimed child transform.
                            this.lastPos = this.curTarget.transform.position;
                            this.curLinkTimer = 0f;
                            this.ChainToNext();
                        }
                    }
                }
            }
        }
    }
}
