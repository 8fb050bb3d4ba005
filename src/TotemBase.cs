/*
 * A timed area object. On Start it becomes a kinematic trigger sphere of the given radius. Update
 * counts elapsed time until lifetime runs out or markAsExpired ends it. Trigger events filter
 * units by target type before the enter and exit hooks run. Units inside are kept as getter
 * delegates in unitsInRadius, which subclasses read for periodic effects and cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TotemBase : MonoBehaviour 
{
	public float lifetime = 10;
	public float radius = 3;
	public TotemTargetType totemTarget;
	

	/// <summary>
	/// Holds a getter from MakeSafeRef instead of the unit itself; source calls it on every read
	/// and returns null when unset.
	/// </summary>
	System.Func<GameUnit> sourceRefGetter;  //安全弱引用
	public GameUnit source
	{
		get
		{
			if (sourceRefGetter == null)
				return null;
			return sourceRefGetter();
		}
		set
		{
			if (value == null)
				sourceRefGetter = null;
			else 
				sourceRefGetter = value.MakeSafeRef();
		}
	}
	
	/// <summary>
	/// Each entry is called to get its unit; entries that yield null are pruned by the exit handler
	/// and by periodic sweeps.
	/// </summary>
	protected List<System.Func<GameUnit>> unitsInRadius = new List<System.Func<GameUnit>>();

	protected bool _expired;
	[HideInInspector]
	public bool markAsExpired;
	protected float elapsed;//定时器 lifetime
	protected SoundSource soundSource;  
	public bool expired
	{
		get
		{
			// Either flag counts: Update sets _expired on timeout, and markAsExpired can be set
			// from outside to end the totem early.
			return _expired || markAsExpired;
		}
	}
	
	
	protected virtual void Start () 
	{
		// A non-sphere collider is removed at once so that the sphere set up below is the trigger
		// volume.
		if (!(collider is SphereCollider))
		{
			Object.DestroyImmediate(collider);
		}
		
		SphereCollider soul = gameObject.GetComponent<SphereCollider>();
		if (soul == null)
		{
			soul = gameObject.AddComponent<SphereCollider>();
		}
		
		soul.radius = radius;
		soul.isTrigger = true;
		
		// Unity sends trigger messages only when one of the colliders has a Rigidbody; making it
		// kinematic and gravity-free keeps the totem in place.
		if (rigidbody == null)
		{
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}
		
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Doodad"), false);
		soundSource = NGUITools.AddMissingComponent<SoundSource>(gameObject);
	}

	
	protected virtual void OnDestroy ()
	{
	}
	//totem的更新实际上就是lifetime的计时。
    protected void Update()
    {
        
        elapsed += Time.deltaTime;
        
        // A lifetime of -1 disables the timeout; with lifetime 10, the totem ends on the first
        // frame that elapsed passes 10. Destroy is deferred, so disabling stops further updates
        // until then.
        if ((lifetime != -1 && elapsed > lifetime) || markAsExpired)
        {
            enabled = false;
            _expired = true;
            Object.Destroy(gameObject);
        }
        else
        {
            TotemUpdate();
        }
    }
	
	protected virtual void TotemUpdate(){}
	
	protected virtual void OnGameUnitEnter(GameUnit unit) {}
	
	protected virtual void OnGameUnitExit(GameUnit unit) {}
	
	#region Collider
	
	protected void OnTriggerEnter(Collider other)
	{
		
		GameUnit unit = other.GetComponent<GameUnit>();
		if (unit == null) return;

		if (IsValidTarget(unit))
		{
			OnGameUnitEnter(unit);
			//记录单位，销毁时前置工作
			unitsInRadius.Add(unit.MakeSafeRef());
		}
	}
	
	protected void OnTriggerExit(Collider other)
    {
		GameUnit unit = other.GetComponent<GameUnit>();
		if (unit == null) return;

		if (IsValidTarget(unit))
		{
			OnGameUnitExit(unit);
			// Removes every entry for this unit, plus any that now yield null; i advances only
			// when nothing was removed.
			for (int i = 0; i < unitsInRadius.Count; )
			{
				GameUnit u  = unitsInRadius[i]();
				if (u == null)
				{
					unitsInRadius.RemoveAt(i);
				}
				else if (u == unit)
				{
					unitsInRadius.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}            
		}
    }
    #endregion

    //判断图腾的目标是否有效，例如爆炸伤害，或者幽灵杀戮的减速，是针对敌人的。光环效果是针对友军的
    protected virtual bool IsValidTarget(GameUnit unit)
    {
        switch (totemTarget)
        {
            case TotemTargetType.Enemy:
                return GameUnit.IsEnemy(source, unit);

            case TotemTargetType.Friend:
                return GameUnit.IsFriend(source, unit);
        }

        // Target types other than Enemy and Friend match nothing.
        return false;
    }
	
	protected virtual void DoEffect(GameUnit unit, bool apply) { }
}
