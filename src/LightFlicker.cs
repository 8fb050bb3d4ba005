/*
 * Makes the light flicker each frame using two sine waves, so its intensity stays between 1.5 and
 * 1.85.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {
	
	
	void Update () 
	{
		float value = Mathf.Sin(transform.position.x + 15.58213f*Time.time) + 
			Mathf.Sin(transform.position.y + 6.4624f*Time.time);
		value *= 0.25f;
		value += 0.5f;
		
		light.intensity = 1.5f + 0.35f*value;
	}
}
