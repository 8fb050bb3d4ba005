/*
 * A Doodad that, when a Warrior enters its trigger, notifies the linked unit and then disables its
 * own collider. CreatTrigger, also on the context menu, waits one frame, moves this object's
 * hierarchy to the Doodad layer and adds a trigger sphere of radius range to the unit's avatar
 * node.
 */
using UnityEngine;
using System.Collections;

public class UnitTrigger : Doodad
{
	public GameUnit unit;
	public float range = 3f;
	
    IEnumerator CreatTriggerCoroute()
	{
        yield return null;

		TypeExtention.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Doodad"), false);		
		if(unit != null)
		{
			SphereCollider CmpSphereCollider = NGUITools.AddMissingComponent<SphereCollider>(unit.avatarNode.gameObject);
			CmpSphereCollider.radius = range;
			CmpSphereCollider.isTrigger = true;
		}
	}
	
	public override void OnEnter(GameObject other)
	{
		Warrior warrior = other.gameObject.GetComponent<Warrior>();
		if(warrior == null)
		{
			return;
		}
		
		if(unit != null)
		{
			unit.OnEnterTrigger(warrior);
		}
		collider.enabled = false;
	}
	
	[ContextMenu("CreatTrigger")]
	public void CreatTrigger()
	{
		StartCoroutine(CreatTriggerCoroute());
	}
}
