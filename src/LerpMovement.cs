/*
 * Moves the object in a straight line at speed world units per second, from where it was when GoTo
 * was called to the target. Example: a distance of 4 at speed 2 takes 2 seconds.
 */
using UnityEngine;

public class LerpMovement : MonoBehaviour {
    private float startTime;
    private float journeyLength;
    public float speed = 1f;
	
	private Vector3 mvTarget = Vector3.zero;
	private Vector3 mvStart= Vector3.zero;

	// Use this for initialization
	void Start ()
    {
        startTime = Time.time;
    }

    public void GoTo(Vector3 vTarget)
    {
		mvTarget = vTarget;
		mvStart = transform.position;
        journeyLength = Vector3.Distance(mvStart, vTarget);
        startTime = Time.time;
    }

	// Update is called once per frame
	void Update ()
    {

        float distCovered = (Time.time - startTime) * speed;
        // A zero length gives fraction 1. Lerp clamps at 1, so the object holds at the target.
        // Before any GoTo, start and target are both the origin, so the object is held there every
        // frame.
        float fracTime = journeyLength > 0f ? distCovered / journeyLength : 1f;
		transform.position = Vector3.Lerp(mvStart, mvTarget, fracTime);
	}
}
