/*
 * While enabled, sets the static KofJoystickEvent.isForceHide to EnableHideJoy; when disabled,
 * sets it to the opposite value.
 */
using UnityEngine;

public class JoyStickVisible : MonoBehaviour {

	//该值决定了打开该盘中后摇杆是否被隐藏
	public bool EnableHideJoy = true;
	
	void OnEnable()
	{
		if (EnableHideJoy)
		{
			KofJoystickEvent.isForceHide = true;
		}
		else
		{
			KofJoystickEvent.isForceHide = false;
		}
	}
	
	void OnDisable()
	{
		if (EnableHideJoy)
		{
			KofJoystickEvent.isForceHide = false;
		}
		else
		{
			KofJoystickEvent.isForceHide = true;
		}
	}
}
