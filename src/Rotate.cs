/*
 * Spins the object each frame around axis, scaled by rate and frame time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
		
	public Vector3 axis;
	public float rate;
	
	void Update () 
	{
		transform.Rotate(axis*Time.deltaTime*rate);
	}
}
