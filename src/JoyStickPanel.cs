/*
 * Opens the joystick panel after checking that all four callbacks are non-null. Each time the
 * panel starts or opens, it moves itself onto the joystick's position, converting that screen
 * point to world space through the UI camera.
 */
using UnityEngine;
using System;

public class JoyStickPanel :PanelLogic
{
    static System.Func<bool>    isEnableFunc;
    static System.Func<Warrior> getActiveWarriorFunc;

	public GameObject objTouchZone;
	public GameObject JoyStickZoneParent;
    public EasyJoystick JoyStick;

	public static void Show (System.Func<bool>    isEnableFunc,
	                         System.Func<Warrior> getActiveWarriorFunc,
	                         System.Action<bool>  setAutoFunc,
	                         System.Func<bool>    getAutoFunc)
	{
		// If any callback is null, an error is logged and the panel is not opened.
		if (isEnableFunc == null || getActiveWarriorFunc == null || setAutoFunc == null || getAutoFunc == null) {
			Debug.LogError("JoyStickPanel::Show() wrong arguements.");
            return;
        }
        
        UIUtility.ShowPanel("JoyStickPanel");
    }

    void Start()
    {
        if (JoyStick != null)
        {
            // joystickPosition is treated as a screen point, and the UI camera maps it into the
            // panel's world space.
            this.transform.position = UICamera.uicamera.ScreenToWorldPoint(JoyStick.joystickPosition);
        }
    }

    protected override void OnOpen()
    {
        if (JoyStick != null)
        {
            this.transform.position = UICamera.uicamera.ScreenToWorldPoint(JoyStick.joystickPosition);
        }
    }
    
    protected override void OnClose()
    {
    }

    public void OnClickAutoObjectiveBtn()
    {
    }

    void Update()
    {

    }

}
