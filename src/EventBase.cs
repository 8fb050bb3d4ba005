/*
 * Base event with a name and payload value; without arguments, the name defaults to the runtime
 * type's full name.
 */
using UnityEngine;

public class EventBase
{
    public string sEventName;
    public object eventValue;

    public EventBase()
    {
        sEventName = this.GetType().FullName;
    }

	public EventBase(string eventName, object ev)
    {
        eventValue = ev;
        sEventName = eventName;
    }
}
