// Hands the NGUI press of its object to onPressEvent and its release to onReleaseEvent.
using System.Collections.Generic;
using UnityEngine;

public class UIEventLuaTrigger : MonoBehaviour
{
    public List<EventDelegate> onPressEvent = new List<EventDelegate>();
    public List<EventDelegate> onReleaseEvent = new List<EventDelegate>();
    public string onHoverOver;
    public string onHoverOut;

    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPressEvent : onReleaseEvent);
    }
}
