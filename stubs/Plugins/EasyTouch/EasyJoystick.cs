// Stand-in for the EasyTouch plug-in: the joystick keeps its area, position and axis; there is no touch input here, so it raises no events of its own.
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
    public enum DynamicArea
    {
        FullScreen,
        UserDefined,
        Battle
    }

    public delegate void JoystickMoveHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickStart;
    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveHandler On_JoystickMoveEnd;

    public DynamicArea area = DynamicArea.FullScreen;
    public Vector2 joystickPosition;

    private Vector2 restPosition;
    private bool disabledOnce;

    private void Awake()
    {
        restPosition = joystickPosition;
    }

    // Puts the stick back at its rest position.
    public void ResetPosition()
    {
        joystickPosition = restPosition;
    }

    public void OnSceneLoaded()
    {
        ResetPosition();
        disabledOnce = false;
    }

    // The next touch on the stick is ignored.
    public void DisableOnce()
    {
        disabledOnce = true;
    }
}
