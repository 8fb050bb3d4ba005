/*
 * Abstract receiver for a Unity log message, its stack trace and log type.
 */
using UnityEngine;

public abstract class BuglyCallback
{
	public abstract void OnApplicationLogCallbackHandler(string condition, string stackTrace, LogType type);
}
