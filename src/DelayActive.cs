/*
 * Activates the assigned object delay seconds after Start; if no object is assigned, nothing
 * happens.
 */
using UnityEngine;
using System.Collections;

public class DelayActive : MonoBehaviour {

	public GameObject obj;

	public float delay = 1.5f;

	void Start()
	{
		StartCoroutine(DelayDo());
	}

	IEnumerator DelayDo()
	{
		yield return new WaitForSeconds(delay);
		if (obj != null)
		{
			obj.SetActive(true);
		}
	}
}
