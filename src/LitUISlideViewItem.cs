/*
 * Holds one slide slot's content: it owns an object built from userPrefab and fills it for a
 * requested data index by calling a Lua script and a SendMessage receiver, which call back into
 * the Fill methods. The index being filled travels through __dIndex4ThisUpdate and the answer
 * through __isValidThisUpdate, so the Fill methods only make sense during such a call.
 */
using UnityEngine;

public class LitUISlideViewItem : MonoBehaviour {

	[HideInInspector] public int dataIndex = -1 ;
	[HideInInspector] public int showIndex = -1 ;


	[HideInInspector] public GameObject notifyObject ;
	[HideInInspector] public string notifyMethod = "OnSlideViewUpdate" ;
	[HideInInspector] public GameObject userPrefab ;
	public string luaFunction ;

	private GameObject userObject ;

	private int __dIndex4ThisUpdate ;
	private bool __isValidThisUpdate ; 

	/// <summary>
	/// Replaces any existing user object with a fresh instance of the prefab, passed to AttachTo
	/// with this item's transform.
	/// </summary>
	public void Init(GameObject userPerfab, GameObject notifyObject, string notifyMethod) {
		this.userPrefab = userPerfab ;
		this.notifyObject = notifyObject ;
		this.notifyMethod = notifyMethod ;
		
		if (userObject != null) {
			GameObject.Destroy(userObject) ;
			userObject = null ;
		}
		
		if (userObject == null) {
			userObject = Instantiate(userPrefab) as GameObject ;
			userObject.SetActive (true) ;
			userObject.transform.AttachTo(this.transform, true) ;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Reads the first Lua return value as a bool, so the script must return one; func is disposed
	/// even if the call throws.
	/// </summary>
	public void FillUserDataForSideCheck(LuaInterface.LuaFunction func) {
		try {
			__isValidThisUpdate = (bool)func.Call (__dIndex4ThisUpdate, userObject) [0] ;
		} finally {
			func.Dispose () ;
		}
	}

	public void FillUserDataForSideCheck(System.Func<int, GameObject, bool> func) {
		__isValidThisUpdate = func (__dIndex4ThisUpdate, userObject) ;
	}

	public void FillUserData(LuaInterface.LuaFunction func) {
		func.Call (__dIndex4ThisUpdate, userObject) ;
		func.Dispose () ;
	}

	public void FillUserData(System.Action<int, GameObject> act) {
		act (__dIndex4ThisUpdate, userObject) ;
	}
	
	/// <summary>
	/// Validity starts false, so unless a handler reports through FillUserDataForSideCheck the
	/// index is rejected and dataIndex is kept. Both handlers run when both are set, Lua first.
	/// </summary>
	public bool TryUpdateUserData(int dIndex) {
		__isValidThisUpdate = false ;

		if (!string.IsNullOrEmpty(luaFunction)) {
			__dIndex4ThisUpdate = dIndex ;
			LuaSystem.Instance().RunUIScript(luaFunction, this) ;
		}
		if (notifyObject != null && !string.IsNullOrEmpty (notifyMethod)) {
			__dIndex4ThisUpdate = dIndex ;
			notifyObject.SendMessage(notifyMethod, this, SendMessageOptions.DontRequireReceiver);
		}
		
		if (__isValidThisUpdate)
			this.dataIndex = dIndex ;
		return __isValidThisUpdate ;
	}
	
	/// <summary>
	/// Fills without a validity check; dataIndex changes only when at least one handler is
	/// configured.
	/// </summary>
	public void UpdateUserData(int dIndex) {
		if (notifyObject != null && !string.IsNullOrEmpty(notifyMethod)) {
			__dIndex4ThisUpdate = dIndex ;
			notifyObject.SendMessage(notifyMethod, this, SendMessageOptions.DontRequireReceiver);
			this.dataIndex = __dIndex4ThisUpdate ;
		}
		
		if (!string.IsNullOrEmpty(luaFunction)) {
			__dIndex4ThisUpdate = dIndex ;
			LuaSystem.Instance().RunUIScript(luaFunction, this) ;
			this.dataIndex = __dIndex4ThisUpdate ;
		}
	}
}
