// Stands in for NGUI's UIToggle: an on/off switch; a click flips it, turning one on turns the others of its group off,
// and each change runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	// toggles of the same non-zero group exclude each other
	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { Set(value); }
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	// in a group, clicking the toggle that is on leaves it on
	void OnClick()
	{
		if (enabled) value = group == 0 ? !mIsActive : true;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group) other.Set(false);
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}
