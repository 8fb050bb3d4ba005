/*
 * Moves a camera in LateUpdate by stepping one of two iterator states by hand, one step per frame.
 * The hot-spot state frames a position read from a callback, and the follow state circles the
 * point given to SetCenter, first settling into place and then swaying. SetHotSpot starts a 1.5 to
 * 2.5 second hot-spot timer. While that timer runs the follow state is dropped, and once it ends
 * the follow state starts over from its beginning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PvpAutoCamera : MonoBehaviour {

	public Camera targetCamera;
	public float camMoveSpeed = 6f;
	public float camRotateSpeed = 90f;
	public float hotSpotCamMoveSpeed = 24f;
	public float hotSpotCamRotateSpeed = 360f;
	public float xAngle = 45f;
	public float yAngle = 25f;
	public float distance = 13f;
	public float heightOffset = 1f;
	public float fov = 45f;
	public float dampSpeed = 1f;

	/// <summary>
	/// Seconds that LateUpdate waits after start before it moves the camera at all.
	/// </summary>
	private float delay = 1f;

	private Vector3 center;
	private Func<Vector3> hotSpotPositionRetreiver;
	private Vector3 dampedCenterOfMass;
	private Vector3 dampedHotSpot;

	IEnumerator hotSpotState;
	IEnumerator followCenterState;
	float hotSpotTimer;

	float lastHotSpotTime;

	public void SetCenter(Vector3 center){
		this.center = center;
	}

	public void SetHotSpot(Func<Vector3> hotSpotPositionRetreiver){
		// Calls made within 5 seconds of the last accepted one are ignored, and the current
		// callback and timer stay as they are.
		if (Time.time - lastHotSpotTime < 5f)
			return;
		this.hotSpotPositionRetreiver = hotSpotPositionRetreiver;
		hotSpotTimer = UnityEngine.Random.Range(1.5f, 2.5f);
		lastHotSpotTime = Time.time;
	}

	void Start(){
		if (targetCamera == null)
			targetCamera = Camera.main;
		targetCamera.fieldOfView = fov;
		// Flips the sign of the yaw at random, so the camera may sit on either side of its target.
		if(UnityEngine.Random.Range(0f, 1f) > .5f)
			yAngle = -yAngle;
	}

	void LateUpdate () {
		if(delay > 0){
			delay -= Time.deltaTime;
			return;
		}
		if(hotSpotTimer > 0f){
			followCenterState = null;
			hotSpotTimer -= Time.deltaTime;
			if(hotSpotState == null){
				// The iterator is only created on this frame, and its first MoveNext comes on the
				// next one.
				hotSpotState = HotSpotState();
			}
			else{
				bool isNotFinished = hotSpotState.MoveNext();
				if(!isNotFinished){
					hotSpotTimer = 0f;
					hotSpotState = null;
				}
			}
		}
		else{
			hotSpotState = null;
			if(followCenterState == null){
				// A new iterator means the follow state starts over at its settling phase.
				followCenterState = FollowCenterState();
			}
			else{
				followCenterState.MoveNext();
			}
		}
	}

	IEnumerator HotSpotState(){
		// targetPos then trails the live hot spot at dampSpeed units per second instead of jumping
		// to it.
		Vector3 targetPos = hotSpotPositionRetreiver() + new Vector3(0f, heightOffset, 0f);
		float hotSpotXAngle = xAngle + UnityEngine.Random.Range(-20f, 0f);
		float hotSpotDist = UnityEngine.Random.Range(0.7f, 1.3f) * distance;
		// This is the integer overload of Random.Range, so the yaw offset is a whole number from
		// -20 to 19.
		float hotSpotYAngle = yAngle + UnityEngine.Random.Range(-20, 20);
		while(true){
			targetPos = Vector3.MoveTowards(targetPos, hotSpotPositionRetreiver() + new Vector3(0f, heightOffset, 0f), dampSpeed * Time.deltaTime);
			// The camera is placed on a sphere around targetPos. With xAngle 45 and distance 13,
			// it sits about 9.19 above the target and about 9.19 away horizontally. That
			// horizontal part is split between x and z by the yaw, so the Euler rotation faces the
			// target.
			float xzDist = Mathf.Cos(Mathf.Deg2Rad * hotSpotXAngle) * hotSpotDist;
			var cameraPos = new Vector3(targetPos.x - Mathf.Sin(Mathf.Deg2Rad * hotSpotYAngle) * xzDist, targetPos.y + Mathf.Sin(Mathf.Deg2Rad * hotSpotXAngle) * hotSpotDist, targetPos.z - Mathf.Cos(Mathf.Deg2Rad * hotSpotYAngle) * xzDist);
			var cameraRotation = Quaternion.Euler(new Vector3(hotSpotXAngle, hotSpotYAngle, 0f));
			targetCamera.transform.position = Vector3.MoveTowards(targetCamera.transform.position, cameraPos, hotSpotCamMoveSpeed * Time.deltaTime);
			targetCamera.transform.rotation = Quaternion.RotateTowards(targetCamera.transform.rotation, cameraRotation, hotSpotCamRotateSpeed * Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator FollowCenterState(){
		// The first step only yields, so the camera starts moving one frame later.
		yield return null;
		Vector3 targetPos = center + new Vector3(0f, heightOffset, 0f);
		while(true){
			targetPos = Vector3.MoveTowards(targetPos, center + new Vector3(0f, heightOffset, 0f), dampSpeed * Time.deltaTime);
			float xzDist = Mathf.Cos(Mathf.Deg2Rad * xAngle) * distance;
			var cameraPos = new Vector3(targetPos.x - Mathf.Sin(Mathf.Deg2Rad * yAngle) * xzDist, targetPos.y + Mathf.Sin(Mathf.Deg2Rad * xAngle) * distance, targetPos.z - Mathf.Cos(Mathf.Deg2Rad * yAngle) * xzDist);
			var cameraRotation = Quaternion.Euler(new Vector3(xAngle, yAngle, 0f));
			targetCamera.transform.position = Vector3.MoveTowards(targetCamera.transform.position, cameraPos, camMoveSpeed * Time.deltaTime);
			targetCamera.transform.rotation = Quaternion.RotateTowards(targetCamera.transform.rotation, cameraRotation, camRotateSpeed * Time.deltaTime);

			// Settling ends once the camera is within 0.2 units of its spot, and the sway loop
			// below then runs until the state is dropped.
			if((targetCamera.transform.position - cameraPos).magnitude < .2f)
				break;
			yield return null;
		}
		var animationStartTime = Time.time;
		while(true){
			// PingPong over 3.2 s is scaled to 0..2, so the distance moves between 13 and 15 by
			// default on a 6.4 s round trip.
			float animatingDistance = Mathf.PingPong(Time.time - animationStartTime, 3.2f) / 3.2f * 2f + distance;
			// At the start, PingPong(6.4, 12.8) / 12.8 * 10 is 5, so the angle begins at yAngle.
			// It then sweeps between yAngle - 5 and yAngle + 5.
			float animatingAngle = Mathf.PingPong(Time.time - (animationStartTime - 6.4f), 12.8f)/ 12.8f * 10f + yAngle - 5f;
			targetPos = Vector3.MoveTowards(targetPos, center + new Vector3(0f, heightOffset, 0f), dampSpeed * Time.deltaTime);
			float xzDist = Mathf.Cos(Mathf.Deg2Rad * xAngle) * animatingDistance;
			var cameraPos = new Vector3(targetPos.x - Mathf.Sin(Mathf.Deg2Rad * animatingAngle) * xzDist, targetPos.y + Mathf.Sin(Mathf.Deg2Rad * xAngle) * animatingDistance, targetPos.z - Mathf.Cos(Mathf.Deg2Rad * animatingAngle) * xzDist);
			var cameraRotation = Quaternion.Euler(new Vector3(xAngle, animatingAngle, 0f));
			targetCamera.transform.position = Vector3.MoveTowards(targetCamera.transform.position, cameraPos, camMoveSpeed * Time.deltaTime);
			targetCamera.transform.rotation = Quaternion.RotateTowards(targetCamera.transform.rotation, cameraRotation, camRotateSpeed * Time.deltaTime);

			yield return null;
		}
	}
}
