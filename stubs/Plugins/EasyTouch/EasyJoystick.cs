// Stand-in for the EasyTouch plug-in: the joystick keeps its area and position; there is no touch input here, so the
// player's hand holds the stick by sending it OnDrag with the axis (a zero axis lets it go): as in the plug-in, the
// touch starts, moves every frame while held (its name is the object's), and ends.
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
    private bool held;
    private Vector2 axis;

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
        held = false;
    }

    // The touch on the stick, if any, ends.
    public void DisableOnce()
    {
        OnDrag(Vector2.zero);
    }

    void OnDrag(Vector2 dragAxis)
    {
        if (dragAxis == Vector2.zero)
        {
            if (held && On_JoystickMoveEnd != null)
            {
                On_JoystickMoveEnd(new MovingJoystick { joystickName = name, joystickAxis = dragAxis });
            }
            held = false;
            return;
        }
        axis = dragAxis;
        if (!held && On_JoystickStart != null)
        {
            On_JoystickStart(new MovingJoystick { joystickName = name, joystickAxis = axis });
        }
        held = true;
    }

    void Update()
    {
        if (held && On_JoystickMove != null)
        {
            On_JoystickMove(new MovingJoystick { joystickName = name, joystickAxis = axis });
        }
    }
}
