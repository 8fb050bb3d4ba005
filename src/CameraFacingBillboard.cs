/*
 * Every frame, turns this object to face the same way as the main camera, keeping the camera's up
 * direction.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    void Update()
    {
  	    transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back,
  								Camera.main.transform.rotation * Vector3.up);
    }
}
