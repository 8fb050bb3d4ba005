/*
 * On death, shakes the main camera with the vibrate preset with probability chance; a chance of
 * 0.3 plays it on about 30% of deaths.
 */
using UnityEngine;

public class SlowMotionOnDead : MonoBehaviour
{
    [Range(0f, 1f)]
    public float chance = 1f;

    [HideInInspector]
    public string vibrate = "vibrate_08";

    void OnDead()
    {
        //try play
        if (UnityEngine.Random.Range(0f, 1f) < chance)
        {
            CameraVibrationHelper.Vibrate(Camera.main, vibrate, false, true);
        }


    }


}
