// The player's hero in the world boss hall before the fight.
using UnityEngine;

public class WorldBossWarriorController : MonoBehaviour
{
    public Camera gameCamera;
    public float zPosition;

    Warrior warrior;
    LookTargetCamera cameraController;
    Vector3 lastSentPosition;

    void Start()
    {
        warrior = GetComponent<Warrior>();
        // The hero gets a WarriorController if it lacks one.
        gameObject.AddMissingComponent<WarriorController>();
        KofJoystickEvent.OnWarriorLoaded(warrior);
        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }
        // The camera gets a LookTargetCamera, which LateUpdate points at the hero.
        cameraController = gameCamera.gameObject.AddMissingComponent<LookTargetCamera>();
        lastSentPosition = transform.position;
    }

    void LateUpdate()
    {
        Vector3 pos = transform.position;
        // The hero is held on the z plane set by zPosition after all movement in the frame.
        if (pos.z != zPosition)
        {
            pos.z = zPosition;
            transform.position = pos;
        }
        cameraController.targetPosition = pos;
        // A walk message goes out only when the position has changed and IsWalkUpdate allows it.
        // lastSentPosition is set before CreateWalk, so a failed create is not retried until the
        // hero moves again.
        if (pos != lastSentPosition && warrior.IsWalkUpdate())
        {
            lastSentPosition = pos;
            msg.MsgWalk walk = new msg.MsgWalk();
            if (walk.CreateWalk(pos))
            {
                walk.SendMsg();
            }
        }
    }
}
