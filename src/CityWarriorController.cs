// The player's hero in the city (and the one static handle the city's panels have on it).
using System.Collections;
using LuaInterface;
using UnityEngine;

public class CityWarriorController : MonoBehaviour
{
    public static CityWarriorController instance;
    public static Warrior warrior;
    /// <summary>
    /// Refreshed every frame in Update; CityScript respawns the captain here.
    /// </summary>
    public static Vector3 warriorPosition;

    public Camera gameCamera;
    public bool firstCameraLookAt;

    LookTargetCamera cameraController;
    Vector3 lastSentPosition;

    void Awake()
    {
        instance = this;
        warrior = GetComponent<Warrior>();
    }

    void Start()
    {
        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }
        cameraController = gameCamera.gameObject.AddMissingComponent<LookTargetCamera>();
        lastSentPosition = transform.position;
    }

    void Update()
    {
        warriorPosition = transform.position;
        // On the first frame the camera snaps to the hero; afterwards it only gets the target
        // position to follow.
        if (!firstCameraLookAt)
        {
            cameraController.UpdateTargetPosImmediate(warriorPosition);
            firstCameraLookAt = true;
        }
        cameraController.targetPosition = warriorPosition;
        // A walk message goes out only when the hero has moved since the last send and reports a
        // walk update, so a standing hero sends nothing.
        if (warriorPosition != lastSentPosition && warrior != null && warrior.IsWalkUpdate())
        {
            lastSentPosition = warriorPosition;
            msg.MsgWalk.SendWalk(warriorPosition);
        }
    }

    public IEnumerator WalkTo(GameObject obj, LuaFunction func)
    {
        // With obj null the hero walks to its own place and the stop check is true; the Lua
        // callback is called once with obj, then disposed.
        return WarriorController.Walk(warrior, obj == null ? transform.position : obj.transform.position, () => obj == null, delegate
        {
            if (func != null)
            {
                func.Call(obj);
                func.Dispose();
            }
        });
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
