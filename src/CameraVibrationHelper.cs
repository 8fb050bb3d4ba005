using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes a camera by overriding its view matrix with the pose of an animated node, leaving the
/// camera transform untouched. The node hangs under a follower object that copies the camera pose
/// each frame and carries a disabled Camera for an animated field of view. Vibrate finds or adds
/// the component, loads the named clip through its template asset path when the node lacks it, then
/// plays it. LateUpdate drives the matrix, field of view and vibration speed layer during playback
/// and restores them afterwards.
/// </summary>
public class CameraVibrationHelper : MonoBehaviour
{
    GameObject camFollower;
    GameObject vibrationNode;
    GameSpeedAnimHelper gameSpeedAnimHelper;

    string playingClip;

    float fOldFieldOfView;

    public bool interruptable = true;

    public string vibrate = "vibrate_10";

    private bool isResetCameraMatrix = true;

    /// <summary>
    /// A null camera or empty name returns at once. The helper is added on first use, and its Awake
    /// runs during AddComponent.
    /// </summary>
    public static void Vibrate(Camera camera, string vibrationName, bool interruptable = true, bool isResetCameraMatrix = true)
    {

        if (camera == null) return;
        if (string.IsNullOrEmpty(vibrationName)) return;

        CameraVibrationHelper cvh = camera.GetComponent<CameraVibrationHelper>();
        if (cvh == null)
        {
            cvh = camera.gameObject.AddComponent<CameraVibrationHelper>();
        }

        cvh.DoVibrate(vibrationName, interruptable, isResetCameraMatrix);
    }

    void Awake()
    {
        camFollower = new GameObject("Camera Vibration Follower");
        camFollower.transform.position = transform.position;
        camFollower.transform.rotation = transform.rotation;

        vibrationNode = new GameObject("Camera Vibration Node");
        vibrationNode.transform.AttachTo(camFollower.transform);

        Camera cam = vibrationNode.AddComponent<Camera>();
        cam.fieldOfView = this.camera.fieldOfView;
        cam.enabled = false;
        fOldFieldOfView = this.camera.fieldOfView;

        vibrationNode.AddComponent<Animation>();
        gameSpeedAnimHelper = vibrationNode.AddComponent<GameSpeedAnimHelper>();
    }

    void OnDestroy()
    {
        if (camFollower != null)
        {
            Destroy(camFollower);
            camFollower = null;
        }
    }

    void LateUpdate()
    {
        if (vibrationNode.animation.isPlaying)
        {
            UpdateAnimationSpeed();

            camFollower.transform.position = transform.position;
            camFollower.transform.rotation = transform.rotation;

            Matrix4x4 matrix = new Matrix4x4();

            // The Z row is negated because Unity view space looks down negative Z while the node's
            // transform faces positive Z.
            matrix = vibrationNode.transform.worldToLocalMatrix;
            Vector4 row = matrix.GetRow(2);
            matrix.SetRow(2, -row);

            camera.worldToCameraMatrix = matrix;
            camera.fieldOfView = vibrationNode.camera.fieldOfView;

            GameSpeedMgr.SetSpeed(GameSpeedLayer.CameraVibration, gameSpeedAnimHelper.speed);
        }
        else
        {
            if (isResetCameraMatrix)
            {
                camera.ResetWorldToCameraMatrix();
            }
            
            // Ending disables the component, so LateUpdate stops until the next clip starts it
            // again. This can also happen while a clip is loading; the coroutine keeps running and
            // re-sets interruptable afterwards.
            this.enabled = false;
            this.interruptable = true;
            this.camera.fieldOfView = fOldFieldOfView;

            GameSpeedMgr.ResetSpeed(GameSpeedLayer.CameraVibration);
        }
    }

    private void DoVibrate(string vibrationName, bool interruptable, bool isResetCameraMatrix)
    {
        // Any request is dropped while the current vibration is non-interruptable, whatever the
        // new request's own flags are. Ending a clip resets interruptable to true.
        if (vibrationNode.animation.isPlaying && !this.interruptable) return;
        if (!this.interruptable) 
        {
            return;
        }
        if (vibrationNode != null)
        {
            vibrationNode.transform.localPosition = Vector3.zero;
            vibrationNode.transform.localRotation = Quaternion.identity;
        }

        this.interruptable = interruptable;
        // The latest request replaces any pending load or play.
        StopAllCoroutines();
        StartCoroutine(DoVibrateInternal(vibrationName, interruptable, isResetCameraMatrix));
    }

    IEnumerator DoVibrateInternal(string vibrationName, bool interruptable, bool isResetCameraMatrix)
    {
        if (vibrationNode.animation.GetClip(vibrationName) == null)
        {
            var assetPath = TemplateDict<string, CameraVibrationTemplate>.GetTemplate(vibrationName).assetPath;
            yield return StartCoroutine(AssetLoader.LoadAsync(assetPath, (clip) =>
            {
                vibrationNode.animation.AddClip(clip as AnimationClip, vibrationName);
            }));
        }
        
        this.interruptable = interruptable;
        this.isResetCameraMatrix = isResetCameraMatrix;
        playingClip = vibrationName;

        // A failed load leaves the clip missing, so nothing plays and the component is not
        // enabled.
        if (vibrationNode.animation.GetClip(vibrationName) == null)
        {
            yield break;
        }
        if (vibrationNode.animation.IsPlaying(vibrationName))
        {
            vibrationNode.animation.Rewind(vibrationName);
        }
		else 
		{
        	vibrationNode.animation.Play(vibrationName, PlayMode.StopAll);
		}
		
		gameSpeedAnimHelper.speed = 1.0f;
        UpdateAnimationSpeed();
        this.enabled = true;

    }

    /// <summary>
    /// Called at start and every playing frame; playingClip must already name a clip on the node.
    /// </summary>
    void UpdateAnimationSpeed()
    {
        if (GameUnit.anyUnitInUltimateSpeed)
        {
            vibrationNode.animation[playingClip].speed = GameUnit.ULTIMATE_SPEED;
        }
        else
        {
            vibrationNode.animation[playingClip].speed = 1.0f;
        }
    }

    /// <summary>
    /// Editor test: plays the vibrate field on the main camera as non-interruptable.
    /// </summary>
    [ContextMenu("PlayVibrate")]
    public void PlayVibrate()
    {
        CameraVibrationHelper.Vibrate(Camera.main, vibrate, false);
    }
}
