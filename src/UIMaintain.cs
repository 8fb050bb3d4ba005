/*
 * Queues floating "+N" power-change labels and shows them one at a time. AddPowerChange clones the
 * template into a hidden node with its tweeners off. Every 0.4 s, Update activates the first node
 * that can be placed under commonBronTransform at the first non-null born position, and it removes
 * and destroys nodes that have been visible for at least one second. Reset empties the queue and
 * destroys the objects only when asked.
 */
using UnityEngine;
using System.Collections.Generic;

//资源道具的获得
class PropertyEffectNode
{
	private const float existTime = 1.0f;   //存在时间1秒。
	public GameObject propertyObject;
	private float lastCreateTime = 0;
	
	public PropertyEffectNode(GameObject newObject)
	{
		propertyObject = newObject;
		// Tweeners are switched off so that nothing animates while the node waits hidden in the
		// queue.
		UITweener[] utsObject = newObject.GetComponents<UITweener>();
		foreach( UITweener ut in utsObject)
		{
			ut.enabled = false;
		}
		propertyObject.SetActive(false);
		lastCreateTime = Time.time;
	}
	
	void ResetTimeout()
	{
		lastCreateTime = Time.time;
	}
	
	public bool IsActive()
	{
		return propertyObject.activeSelf;
	}
	
	public bool IsTimeout()
	{
		// Hidden nodes never time out, so a queued label waits as long as it takes for its turn.
		if(!propertyObject.activeSelf) return false;
		return Time.time - lastCreateTime >= existTime;
	}
	
	public bool ActiveNewProperty(Transform node, Transform parent)
	{
		if(propertyObject == null || node == null || parent == null) return false;
		// A node that is already visible or already parented is skipped, so each node is activated
		// at most once.
		if(propertyObject.activeSelf || propertyObject.transform.parent != null) return false;
		
		propertyObject.transform.parent = parent;
		propertyObject.transform.position = node.position;
		propertyObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		propertyObject.SetActive(true);
		// Tweeners are switched back on and rewound, so each label plays its animation from the
		// start when it spawns.
		UITweener[] utsObject = propertyObject.GetComponents<UITweener>();
		foreach( UITweener ut in utsObject)
		{
			ut.enabled = true;
			ut.ResetToBeginning();
		}
		ResetTimeout();
		return true;
	}
	
	public void Destory()
	{
		if(propertyObject == null) return;
		// Detaching first takes the object out of the hierarchy immediately, because Destroy only
		// takes effect at the end of the frame.
		propertyObject.transform.parent = null;
		Object.Destroy(propertyObject);
		propertyObject = null;
	}
}

public class PropertyEffectQueue : MonoBehaviour
{
	public Transform commonBronTransform;
	
	public GameObject powerObject;
	
	public Transform[] bornPositions;
	
	private	float activeLastTime = 0;
	
	private List<PropertyEffectNode> propertys = new List<PropertyEffectNode>();
	
	public void Reset(bool delItem)
	{
		if(delItem)
		{
			// With delItem false, the objects stay in the scene but are no longer tracked, so
			// Update never shows or destroys them.
			foreach(PropertyEffectNode node in propertys)
			{
				node.Destory();
			}
		}
		propertys.Clear();
	}
	
	//玩家战斗力改变。
	public void AddPowerChange(float value)
	{
		GameObject newObj = Instantiate(powerObject) as GameObject;
		newObj.SetActive(false);
		newObj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		UILabel label = newObj.GetComponent<UILabel>();
		if(label == null)
		{
			label = newObj.AddComponent<UILabel>();
		}
		// The value is truncated toward zero. For example, 12.9 is shown as "+12".
		label.text = "+" + ((int)value).ToString();
		propertys.Add(new PropertyEffectNode(newObj));
	}
	
	private float moveLastTime = 0;
	//轮询
	private void Update()
	{
		// The activation step and the cleanup step both sit inside this 0.4 s gate. As a result
		// the inner 0.05 s check is reached at most once per 0.4 s.
		if(Time.time - activeLastTime >= 0.4f)
		{
			activeLastTime = Time.time;
			foreach(PropertyEffectNode node in propertys)
			{
				// The loop stops after the first success, so labels appear one per tick, about 0.4
				// s apart.
				if(node.ActiveNewProperty(GetFreeBornPosition(), commonBronTransform)) break;
			}
			
			if(Time.time - moveLastTime >= 0.05f)
			{
				moveLastTime = Time.time;
				// Timed-out nodes are collected first and removed afterwards, because the list
				// cannot be changed while foreach is enumerating it.
				List<PropertyEffectNode> delPropertys = new List<PropertyEffectNode>();
				foreach(PropertyEffectNode node in propertys)
				{
					if(node.IsActive())
					{
						Debug.Log( "Object position1 is " + node.propertyObject.transform.position.ToString());
						Debug.Log( "Object position2 is " + node.propertyObject.transform.localPosition.ToString());
					}
					if(node.IsTimeout())
					{
						delPropertys.Add(node);
					}
				}
				
				foreach(PropertyEffectNode node in delPropertys)
				{
					if(propertys.Contains(node))
					{
						propertys.Remove(node);
						node.Destory();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first non-null entry, so every label spawns at that same position. It returns
	/// null when no entry is set, and then ActiveNewProperty refuses every node.
	/// </summary>
	private Transform GetFreeBornPosition()
	{
		foreach(Transform node in bornPositions)
		{
			if(node == null) continue;
			return node;
		}
		
		return null;
	}
}
