/*
 * Slides the unit on this GameObject in a straight line to targetpos at a fixed speed. StartPlay,
 * or the Play context-menu entry, starts a coroutine that waits delay seconds, then pauses the
 * fight, disables the navigation agent, freezes the animator and changes the camera damping. It
 * moves the unit each frame until the journey fraction passes 1, then restores all four.
 */
using UnityEngine;
using System.Collections;

public class GameUnitMoveLerp : MonoBehaviour
{
    public Transform targetpos;
    private GameUnit target;

    Vector3 vStartPos;
    float startTime;
    public float speed = 1;
    public float camSpeed = 5;
    public float delay = 0.1f;

    float journeyLength = 1;

    void Awake()
    {
        target = gameObject.GetComponent<GameUnit>();
    }

    IEnumerator StartPlayCoroute()
    {
        yield return new WaitForSeconds(delay);
        FightMgr.pause = true;
        target.navAgent.enabled = false;
        target.SetAnimatorSpeed(0);
        startTime = Time.time;
        vStartPos = target.transform.position;
        // journeyLength is fixed from the starting distance, but targetpos.position is re-read
        // every frame, so a moving target changes the path and not the duration.
        journeyLength = Vector3.Distance(vStartPos, targetpos.position);

        LookTargetCamera cmpLookTagetCamera = Camera.main.GetComponent<LookTargetCamera>();
        float fOldCamSpeed = cmpLookTagetCamera.dampSpeed;
        cmpLookTagetCamera.dampSpeed = camSpeed;
        while (true)
        {
            // The fraction is elapsed time times speed over the start distance; for example, speed
            // 2 over a distance of 6 reaches 1 after 3 seconds.
            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength;

            if (fracJourney > 1)
            {
                target.navAgent.enabled = true;
                FightMgr.pause = false;
                cmpLookTagetCamera.dampSpeed = fOldCamSpeed;
                target.SetAnimatorSpeed(1);
                break;
            }

            target.transform.position = Vector3.Lerp(vStartPos, targetpos.position, fracJourney);
            yield return null;
        }

    }

    public void StartPlay()
    {
        // target is fetched in Awake, so without a GameUnit component nothing plays.
        if (target == null)
        {
            return;
        }
        StartCoroutine(StartPlayCoroute());
    }

    [ContextMenu ("Play")]
    public void Play()
    {
        StartPlay();
    }
}
