/*
 * Carries rage points to a unit. The point first flies out to a random spot above where it
 * spawned, then eases in to the target's bind point. On arrival it adds ragePoint to the unit's
 * rage and plays an effect there. It destroys itself early if the target is gone.
 */
using System;
using UnityEngine;

public class FlyingRagePoint : MonoBehaviour
{
    private const float midTimePerc = 0.4f;

    private Func<GameUnit> targetRefGetter;

    [HideInInspector]
    public string targetBp;

    [HideInInspector]
    public float flyTime;

    [HideInInspector]
    public int ragePoint;

    private Vector3 startPos;

    private Vector3 midPos;

    private float elapsed;

    private Transform cachedBp;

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
        // Picks a random point on the upper half of a sphere of radius 2 to 3.3; a pitch of 0 to
        // 90 degrees keeps y non-negative. For example, pitch 30 degrees and distance 2 give y = 1
        // and a horizontal reach of about 1.73.
        float yaw = UnityEngine.Random.Range(0f, (float)Math.PI * 2f);
        float pitch = UnityEngine.Random.Range(0f, (float)Math.PI / 2f);
        float distance = UnityEngine.Random.Range(2f, 3.3f);
        float y = distance * Mathf.Sin(pitch);
        float x = distance * Mathf.Cos(pitch) * Mathf.Cos(yaw);
        float z = distance * Mathf.Cos(pitch) * Mathf.Sin(yaw);
        Vector3 offset = new Vector3(x, y, z);
        midPos = startPos + offset;
        cachedBp = (target != null) ? target.transform.FindRecursively(targetBp) : null;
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
        // 0.6 is 1 - midTimePerc, so the second leg fills the rest of flyTime.
        float t2 = (elapsed - flyTime * midTimePerc) / (flyTime * 0.6f);
        Vector3 endPos;
        if (null != cachedBp)
        {
            endPos = cachedBp.position;
        }
        else
        {
            endPos = gameUnit.transform.position;
        }
        base.transform.position = Vector3.Lerp(midPos, endPos, 1f - Mathf.Cos(t2 * (float)Math.PI / 2f));
        if (t2 > 1f)
        {
            target.ragePoint += ragePoint;
            // Destroy takes effect at the end of the frame, so the effect call below still runs.
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
            target.specialEffectTarget.CreateEffect(21701102, targetBp, null);
        }
    }
}
