/*
 * Base class for components meant to exist once. Instance returns the cached component, or else
 * finds one in the scene, or else creates a GameObject named after the type and adds the
 * component. After any instance is destroyed or the application quits, Instance returns null from
 * then on, because the quitting flag is only ever set to true.
 */
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour  {
    private static T _instance;
 	private static bool applicationIsQuitting = false;
	
	
	
	[System.Obsolete("instance is deprectaed, plase use Instance instaed")]
	public static T instance {
		get {
			return Instance;
		}
	}
	
    public static T Instance {
        get {
            if (applicationIsQuitting) {	
                return null;
            }

            if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null) {
					_instance = new GameObject().AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
                }
            }

            return _instance;
        }
    }
	
	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}
	
	
	public static bool IsDestroyed {
		get {
			if(_instance == null) {
				return true;
			} 
			
			return false;
		}
	}
	
	virtual protected void OnDestroy () {
		_instance = null;
		applicationIsQuitting = true;
	}

	virtual protected void OnApplicationQuit () {
		_instance = null;
		applicationIsQuitting = true;
	}	
}
