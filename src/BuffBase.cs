/*
 * Base for status effects attached to the same GameObject as a GameUnit. The affected unit is
 * looked up once in Awake, and the buff removes itself if none is found. The source unit is kept
 * as a getter produced by MakeSafeRef rather than as a direct reference. Expiry combines an
 * internal flag with one that outside code or event handlers can raise.
 */
using UnityEngine;

public abstract class BuffBase : MonoBehaviour
{ 
	[HideInInspector]
    public string strID = string.Empty;

    private System.Func<GameUnit> sourceRefGetter;
    /// <summary>
    /// Each read calls the stored getter, and assigning null clears it, so the getter is rebuilt
    /// only when the source is set again.
    /// </summary>
    public GameUnit source
    { 
        get 
        {
            return sourceRefGetter == null ? null : sourceRefGetter();
        }
        set
        { 
            sourceRefGetter = value == null ? null : value.MakeSafeRef();
        }       
    }
    

    protected bool _expired = false;

    [HideInInspector]
    public bool markAsExpired = false;

	/// <summary>
	/// True once a subclass sets _expired or anyone sets markAsExpired. Handlers use it to ignore
	/// events that arrive after the buff has ended.
	/// </summary>
	public bool expired 
	{
		get
		{
			return _expired || markAsExpired;
		}
	}

	protected GameUnit effected;

	// Use this for initialization
	protected virtual void Awake() 
	{
		// Every derived buff depends on this lookup. If the unit is missing, the component
		// disables itself and is queued for destruction.
		effected = this.GetComponent<GameUnit>();
		if(effected == null) 
		{
			enabled = false; 

			Destroy(this);
		}
	}

	protected virtual void OnApply()
	{
	}

	protected virtual void OnUnapply()
	{
	}
}
