/*
 * Hides this object and its children on Start and reactivates them delayTime seconds later.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

    public float delayTime = 1;

	void Start()
	{
		gameObject.SetActiveRecursively(false);
		Invoke("DelayFunc",delayTime);
	}

	void DelayFunc()
	{
		gameObject.SetActiveRecursively(true);
	}
}
