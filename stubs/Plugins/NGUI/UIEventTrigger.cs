// Stands in for NGUI's UIEventTrigger: runs its EventDelegate lists when its object receives the NGUI messages.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	void OnClick() { EventDelegate.Execute(onClick); }
	void OnDragOver(GameObject go) { EventDelegate.Execute(onDragOver); }
}
