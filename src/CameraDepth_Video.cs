/*
 * Each frame, switches the attached Camera's depth texture mode from None to Depth and leaves any
 * other mode untouched.
 */
using UnityEngine;

public class CameraDepth_Video : MonoBehaviour {

    Camera curCam;
	void Start () {
        
    }

    private void Update()
    {
        if (!curCam)
        {
            curCam = GetComponent<Camera>();
            return;
        }

        if (curCam.depthTextureMode == DepthTextureMode.None)
        {
            curCam.depthTextureMode = DepthTextureMode.Depth;
        }
    }
	
}
