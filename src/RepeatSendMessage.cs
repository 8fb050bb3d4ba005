/*
 * Whenever accumulated frame time exceeds interval, sends message to every listed object, then
 * restarts the count.
 */
using UnityEngine;

public class RepeatSendMessage : MonoBehaviour 
{
	public float interval = 0;
	public string message = "Start";
	public GameObject[] objs;

	float curTime = 0;
	
	// Update is called once per frame
	void Update () 
	{
		curTime += Time.deltaTime;
		
		if(curTime > interval)
		{
			for(int i = 0; i < objs.Length; ++i)
				objs[i].SendMessage(message);
			curTime = 0;
		}
	}
}
