/*
 * Moves a pickup from where it spawns to a unit in two eased legs. For the first midTimePerc of
 * flyTime it eases out up to a raised midpoint, then eases in to the target's bind point, tracked
 * every frame, or to the unit's root if targetBp is not found. On arrival it can show "+amount"
 * over the unit's HUD and then destroys itself; it also destroys itself once the target is gone.
 */
using System;
using UnityEngine;

public class FlyingGold : MonoBehaviour
{
    private Func<GameUnit> targetRefGetter;

    [HideInInspector]
    public string targetBp;

    [HideInInspector]
    public float flyTime;

    [HideInInspector]
    public int amount;

    private Vector3 startPos;

    private Vector3 midPos;

    private float elapsed;

    private float midTimePerc = 0.4f;

    private Transform cachedBp;

    [HideInInspector]
    public bool isShowGold = true;

    public bool isGold = true;

    /// <summary>
    /// Stored as the getter returned by MakeSafeRef and read through it every time; the getter is
    /// null when the target was never set.
    /// </summary>
    public GameUnit target
    {
        get
        {
            return (targetRefGetter != null) ? targetRefGetter() : null;
        }
        set
        {
            targetRefGetter = ((value != null) ? value.MakeSafeRef() : null);
        }
    }

    private void Start()
    {
        startPos = base.transform.position;
        if (null == target)
        {
            return;
        }
        Vector3 direction = target.transform.position - startPos;
        float distance = Vector3.Distance(startPos, target.transform.position);
        Vector3 midPoint = startPos + direction.normalized * distance / 2f;
        if (isGold)
        {
            // Gold arcs higher the farther it travels: at distance 6 the midpoint is 4 above the
            // halfway point. Other pickups rise a fixed 3.5 and spend 55% of flyTime climbing.
            midPoint.y = midPoint.y + 1f + distance / 2f;
        }
        else
        {
            midPoint.y += 3.5f;
            midTimePerc = 0.55f;
        }
        midPos = midPoint;
        cachedBp = target.transform.FindRecursively(targetBp);
    }

    private void Update()
    {
        GameUnit gameUnit = target;
        if (gameUnit == null)
        {
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < flyTime * midTimePerc)
        {
            float t = elapsed / (flyTime * midTimePerc);
            base.transform.position = Vector3.Lerp(startPos, midPos, Mathf.Sin(t * (float)Math.PI / 2f));
            return;
        }
        float t2 = (elapsed - flyTime * midTimePerc) / (flyTime * (1f - midTimePerc));
        Vector3 endPos;
        if (null != cachedBp)
        {
            endPos = cachedBp.position;
        }
        else
        {
            endPos = gameUnit.transform.position;
        }
        // 1 - cos gives an ease-in; once t2 passes 1, Lerp clamps, so the object sits on endPos
        // when it is destroyed.
        base.transform.position = Vector3.Lerp(midPos, endPos, 1f - Mathf.Cos(t2 * (float)Math.PI / 2f));
        if (t2 > 1f)
        {
            if (target.hudTarget != null && isShowGold)
            {
                target.hudTarget.hudPanel.AddFloatingText("+" + amount, (int)GameUnitFloatingTextStyles.Gold);
            }
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
