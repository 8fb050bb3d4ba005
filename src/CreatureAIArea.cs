/*
 * A 6.5-radius trigger sphere that keeps a creature's AI switched off until a Warrior enters it,
 * then turns the AI on and disables this component.
 */
using UnityEngine;

public class CreatureAIArea : Doodad
{
    public NormalCreatureAI objTarget;

    SphereCollider mCollider;

    public override void Awake()
    {
        if (mCollider == null)
        {
            mCollider = gameObject.AddComponent<SphereCollider>();
        }
        // Set as a trigger so entering units are reported without being blocked.
        mCollider.isTrigger = true;
        mCollider.radius = 6.5f;

        // 设置子物体layer为12
        this.gameObject.SetLayerRecursively(12);
    }

    public virtual void Start()
    {
        if (objTarget != null)
            objTarget.enabled = false;
    }

    public override void OnEnter(GameObject other)
    {
        Warrior targeter = other.GetComponent<Warrior>();

        if (targeter == null)
            return;

		if (objTarget != null)
		{
			objTarget.enabled = true;
		}
        this.enabled = false;
    }
}
