/*
 * Detects a mouse-button swipe outside UI and reports its main direction to FireTarget through
 * SendMessage. Update times the press from button down to button up, then ComputeSlide drops
 * swipes that lasted longer than MaxTimeSpace or moved less than MinDistanceRate of the screen on
 * both axes, and picks one of four directions.
 */
using UnityEngine;

public class LitFingerController : MonoBehaviour
{
    public enum kFingerFlag
    {
        kFingerRight = 0,
        kFingerDown,
        kFingerLeft,
        kFingerUp,
    }

    public float MaxTimeSpace = 0.5f;
    public float MinDistanceRate = 0.3f;
    public string FireMethod = "OnFingerSlide";

    public GameObject FireTarget;

    /// <summary>
    /// Holds the press start position, not a distance; it is zero while no press is tracked.
    /// </summary>
    Vector3 distance = Vector3.zero;
    bool pressFlag = false;
    float timeSpace = 0.0f;

    void Update()
    {
        // Any frame with the pointer over UI cancels the swipe in progress, so a release over UI
        // never fires.
        if (UIUtility.IsOverUI(Input.mousePosition))
        {
            pressFlag = false;
            timeSpace = 0.0f;
            distance = Vector3.zero;
            return;
        }

        if (pressFlag)
        {
            timeSpace += Time.deltaTime;
        }
        if (Input.GetMouseButtonDown(0))
        {
            timeSpace = 0.0f;
            distance = Input.mousePosition;
            pressFlag = true;
        }
        else if (Input.GetMouseButtonUp(0) && pressFlag)
        {
            pressFlag = false;
            ComputeSlide(Input.mousePosition);
            timeSpace = 0.0f;
            distance = Vector3.zero;
        }
    }

    /*check and send message*/
    void ComputeSlide(Vector3 mousePos)
    {
        if (timeSpace > MaxTimeSpace)
        {
            return;
        }

        Vector3 disP = mousePos - distance;
        // A swipe is too short only if both axes fall under their share: on 1920x1080 with 0.3, it
        // needs |dx| >= 576 or |dy| >= 324.
        if (Screen.height * MinDistanceRate > Mathf.Abs(disP.y)
            && Screen.width * MinDistanceRate > Mathf.Abs(disP.x))
        {
            return;
        }
        kFingerFlag flag = kFingerFlag.kFingerDown;
        // Ties go to the horizontal axis, so disP (-50, 50) reports kFingerLeft.
        if (Mathf.Abs(disP.x) >= Mathf.Abs(disP.y))
        {
            if (disP.x < 0)
            {
                flag = kFingerFlag.kFingerLeft;
            }
            else
            {
                flag = kFingerFlag.kFingerRight;
            }
        }
        else
        {
            if (disP.y < 0)
            {
                flag = kFingerFlag.kFingerDown;
            }
            else
            {
                flag = kFingerFlag.kFingerUp;
            }
        }
        FireMessage(flag);
    }

    void FireMessage(kFingerFlag flag)
    {
        if (FireTarget != null && !string.IsNullOrEmpty(FireMethod))
        {
            // The flag is the message argument; with SendMessage's default options, a target that
            // has no such method makes Unity log an error.
            FireTarget.SendMessage(FireMethod, flag);
        }
    }
}
