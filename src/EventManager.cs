/*
 * Plays queued events in order, one at a time. Callers build each event with CreateEvent and then
 * Add*KeyValue calls, which add pairs to the event just created. Update takes the next event once
 * the previous one's "time" has passed. It calls OnEnd on the old step and builds a step from the
 * "Event" value. It then runs Execute and restarts the countdown. In between, the current step
 * gets OnTimer every frame. Steps read their data from the current event through the Get*KeyValue
 * methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class EventManager : MonoBehaviour
{
	/// <summary>
	/// The first EventManager to wake becomes the instance. Later ones leave it unchanged and are
	/// not themselves destroyed.
	/// </summary>
	private static EventManager _instance;

	private List<Hashtable> m_listCmd = new List<Hashtable>();

	private Hashtable mCurEvent;
	/// <summary>
	/// CreateEvent queues this table as soon as it is created. Add calls made afterwards still land
	/// in the queued event because the list holds the same table. Add calls made before any
	/// CreateEvent go into a table that is never queued.
	/// </summary>
	private Hashtable mEventToBeAdd = new Hashtable();

	private EventStep mObjStep;

	/// <summary>
	/// A new timer has start and interval both 0, so IsTimeOut is true at once and the first queued
	/// event starts on the next Update.
	/// </summary>
	private CTimer mTimerToNext = new CTimer();
	// Use this for initialization
	void Awake ()
	{
	    if(_instance != null)
		    return;
			
		_instance = this;
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	public static EventManager Instance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Only pending events are dropped. Because Update returns early on an empty queue, the running
	/// step then gets no more OnTimer or OnEnd calls.
	/// </summary>
	public void Clear()
	{
		m_listCmd.Clear();
	}

	// Update is called once per frame
	void Update ()
	{
		try
		{
			// When the last event has been taken, the step it made stops receiving OnTimer. Its
			// OnEnd only runs after another event is queued and the countdown expires.
			if(m_listCmd.Count <= 0)
			    return;

			// Example: for an event with time "1.5", Execute runs now and OnTimer runs every frame
			// for 1.5 real seconds. The next event starts on the first frame after that.
			if (mTimerToNext.IsTimeOut())
			{
				if(mObjStep != null)
				{
					mObjStep.OnEnd(this);
					mObjStep = null;
				}

				mCurEvent = m_listCmd[0];
				m_listCmd.RemoveAt(0);

				// An unknown or missing action gives no step, but the event still waits out its
				// time.
				mObjStep = EventStep.CreateStep(GetStringKeyValue("Event"));
				if(mObjStep != null)
				{
					mObjStep.Execute(this);
				}

				mTimerToNext.StartUp(GetTime());
			}
			else
			{
				if(mObjStep != null)
				{
					mObjStep.OnTimer(this);
				}
			}
		}	

		catch (System.Exception e)
		{
			// Any exception logs the message with the current step's action. It then drops the
			// step without calling OnEnd and discards every pending event.
			string strLog = "EventManager failed!" + e.Message;
			if(mObjStep != null)
			{
				strLog  += mObjStep.GetAction();
			}
			Debug.LogError(strLog);

			mObjStep = null;
			m_listCmd.Clear();
		}
	}
	
	/// <summary>
	/// Clearing zeroes the start and the interval, so the next Update sees a timeout and moves to
	/// the next event.
	/// </summary>
	public void ForceNext()
	{
		mTimerToNext.Clear();
	}
	
	/// <summary>
	/// Accepts a string or a double and parses it with the invariant culture, so "0.5" gives 0.5. A
	/// missing key, no current event or an empty value gives 0, which means the next event starts
	/// on the following frame. Text that does not parse throws, and Update catches it.
	/// </summary>
	public float GetTime()
	{
		if(mCurEvent == null)
			return 0;
		
		if(!mCurEvent.ContainsKey("time"))
			return 0;
		
		string strTime = string.Empty;
		if(mCurEvent["time"] is string)
		{
			strTime = mCurEvent["time"] as string;
		}
		else if(mCurEvent["time"] is double)
		{
			strTime = ((double)mCurEvent["time"]).ToString(CultureInfo.InvariantCulture);
		}		
		
		if(string.IsNullOrEmpty(strTime))
		{
			return 0;
		}

		return float.Parse(strTime, CultureInfo.InvariantCulture);
	}	
	
	
	/// <summary>
	/// A missing key or no current event logs an error and returns 0. A double is truncated toward
	/// zero, so 2.9 becomes 2 and -2.9 becomes -2. A string must hold an integer, or int.Parse
	/// throws.
	/// </summary>
	public int GetIntKeyValue(string strKey)
	{
		if(mCurEvent == null)
		{
			Debug.LogError("Hashtable is null:");
			return 0;
		}
		
		if(!mCurEvent.ContainsKey(strKey))
		{
			Debug.LogError("Hashtable has not key:"+strKey);
			return 0;
		}
		


		if(mCurEvent[strKey] is string)
		{
			return int.Parse(mCurEvent[strKey] as string);
		}
		else if(mCurEvent[strKey] is double)
		{
			return (int)(double)mCurEvent[strKey];
		}

		return int.Parse(mCurEvent[strKey] as string);
	}

	public float GetFloatKeyValue(string strKey)
	{
		if(mCurEvent == null)
		{
			Debug.LogError("Hashtable is null:");
			return 0;
		}
		
		if(!mCurEvent.ContainsKey(strKey))
		{
			Debug.LogError("Hashtable has not key:"+strKey);
			return 0;
		}

		if(mCurEvent[strKey] is string)
		{
			return float.Parse(mCurEvent[strKey] as string, CultureInfo.InvariantCulture);
		}
		else if(mCurEvent[strKey] is double)
		{
			return (float)(double)mCurEvent[strKey];
		}
		
		return float.Parse(mCurEvent[strKey] as string);
	}

	/// <summary>
	/// Unlike the other getters, a missing key returns null without logging, so optional keys such
	/// as "sound" can be read freely.
	/// </summary>
	public string GetStringKeyValue(string strKey)
	{
		if(mCurEvent == null)
		{
			Debug.LogError("Hashtable is null");
			return null;
		}
		
		if(!mCurEvent.ContainsKey(strKey))
		{
			return null;
		}

		if(mCurEvent[strKey] is string)
		{
			return mCurEvent[strKey] as string;
		}
		else if(mCurEvent[strKey] is double)
		{
			return mCurEvent[strKey].ToString();
		}

		return mCurEvent[strKey] as string;
	}
	
	/// <summary>
	/// The value's type must be exactly GameObject. Anything else gives null.
	/// </summary>
	public GameObject GetGameObjectKeyValue(string strKey)
	{
		if(mCurEvent == null)
		{
			Debug.LogError("Hashtable is null");
			return null;
		}
		
		if(!mCurEvent.ContainsKey(strKey))
		{
			Debug.LogError("Hashtable has not key:"+ strKey);
			return null;
		}
		
		
		if(mCurEvent[strKey].GetType() == typeof(GameObject))
		{
			GameObject obj = mCurEvent[strKey] as GameObject;
			return obj;
		}
		
		return null;
	}
	
	/// <summary>
	/// The new table is queued at once with its action and time stored as strings. Every
	/// Add*KeyValue call after it fills this table until the next CreateEvent.
	/// </summary>
	public void CreateEvent(string strAction, string strTime)
	{
		mEventToBeAdd = new Hashtable();
		AddStringKeyValue("Event", strAction);
		AddStringKeyValue("time", strTime);
		
		m_listCmd.Add(mEventToBeAdd);
		
	}
	
	public void AddIntKeyValue(string strKey, int nValue)
	{
		AddStringKeyValue(strKey, nValue.ToString());
	}
	
	/// <summary>
	/// Assigning by indexer overwrites an existing key instead of throwing.
	/// </summary>
	public void AddStringKeyValue(string strKey, string strValue)
	{
		mEventToBeAdd[strKey] = strValue;
	}
	
	public void AddGameObjectKeyValue(string strKey, GameObject ObjValue)
	{
		mEventToBeAdd[strKey] = ObjValue;
	}
	
	
	/// <summary>
	/// These static helpers call through Instance(), so an EventManager must already have woken.
	/// </summary>
	public static void s_AppendInt(string strKey, int nValue)
	{
		Instance().AddStringKeyValue(strKey, nValue.ToString());
	}
	public static void s_AppendString(string strKey, string strValue)
	{
		Instance().AddStringKeyValue(strKey, strValue);
	}
	public static void s_AppendGameObject(string strKey, GameObject ObjValue)
	{
		Instance().AddGameObjectKeyValue(strKey, ObjValue);
	}
	
	public static void s_CreateEvent(string strAction, string strTime)
	{
		Instance().CreateEvent(strAction, strTime);
	}
	
	public static void s_ForceNext()
	{
		Instance().ForceNext();
	}
}

/// <summary>
/// The base step does nothing. The manager calls Execute once when the event starts, OnTimer on
/// each frame while its time runs, and OnEnd just before the next event starts.
/// </summary>
public class EventStep
{	
	private string mStrAction = string.Empty;
	
	public EventStep(string strAction)
	{
		mStrAction = strAction;
	}
	
	public string GetAction()
	{
		return mStrAction;
	}
	
	public virtual void Execute(EventManager gameEvent)
	{

	}
	
	public virtual void OnTimer(EventManager gameEvent)
	{

	}
	
	public virtual void OnEnd(EventManager gameEvent)
	{

	}
	
	/// <summary>
	/// Maps an action name to its step class. Any name not listed gives null.
	/// </summary>
	public static EventStep CreateStep(string strAction)
	{
		
		EventStep step = null;
		if(strAction == "Wait")
		{
			step = new WaitStep(strAction);
		}
		if(strAction == "SetVisible")
		{
			step = new SetVisiableStep(strAction);
		}
		else if(strAction == "CallLua")
		{
			step = new CallLuaStep(strAction);
		}
		else if(strAction == "UINumAnimation")
		{
			step = new UINumAnimationStep(strAction);
		}	
		else if(strAction == "DestroyObject")
		{
			step = new DestroyObjectStep(strAction);
		}
		else if(strAction == "PlaySound")
		{
			step = new PlaySoundStep(strAction);
		}
		else if(strAction == "PlayGroupTween")
		{
			step = new PlayGroupTween(strAction);
		}
		return step;
	}
}

/// <summary>
/// Does nothing, so the event only spends its "time".
/// </summary>
public class WaitStep : EventStep
{
	public WaitStep(string strAction):base(strAction)
	{
		
	}

	public override void Execute(EventManager gameEvent)
	{
	}
}

public class PlaySoundStep : EventStep
{
	public PlaySoundStep(string strAction):base(strAction)
	{
		
	}
	
	public override void Execute(EventManager gameEvent)
	{
		string strSoundName = gameEvent.GetStringKeyValue("sound");
		
		if(!string.IsNullOrEmpty(strSoundName))
		{
		}
	}
}

/// <summary>
/// Reads "object" and "isshow". Any value above 0 shows the object; 0, a negative value or a
/// missing key hides it.
/// </summary>
public class SetVisiableStep: EventStep
{	
	public SetVisiableStep(string strAction):base(strAction)
	{
		
	}
	
	public override void Execute(EventManager gameEvent)
	{
		GameObject gameObj = gameEvent.GetGameObjectKeyValue("object");
		int nMode = gameEvent.GetIntKeyValue("isshow");
		
		if(nMode > 0)
		{
			gameObj.SetActive(true);
		}
		else
		{
			gameObj.SetActive(false);
		}
	}
}

/// <summary>
/// Object.Destroy takes effect at the end of the current frame.
/// </summary>
public class DestroyObjectStep: EventStep
{	
	public DestroyObjectStep(string strAction):base(strAction)
	{
	 	
	}
	
	public override void Execute(EventManager gameEvent)
	{
		GameObject gameObj = gameEvent.GetGameObjectKeyValue("object");
		if(gameObj != null)
		{
			Object.Destroy(gameObj);
		}
	}
}

public class CallLuaStep: EventStep
{

	
	public CallLuaStep(string strAction):base(strAction)
	{
		
	}
	
	public override void Execute(EventManager gameEvent)
	{
		string strLua = gameEvent.GetStringKeyValue("lua");
		LuaSystem.Instance().RunScript(strLua);
	}
}

/// <summary>
/// Activates "object" first, then plays the tweens in group "idgroup" on it.
/// </summary>
public class PlayGroupTween: EventStep
{
	
	
	public PlayGroupTween(string strAction):base(strAction)
	{
		
	}
	
	public override void Execute(EventManager gameEvent)
	{
		GameObject gameObj = gameEvent.GetGameObjectKeyValue("object");
		
		if(gameObj == null)
			return;
		
		gameObj.SetActive(true);
		
		int nGroupID = gameEvent.GetIntKeyValue("idgroup");
		
		NGUITools.PlayGroupTween(gameObj, nGroupID);
	}
}

/// <summary>
/// Starts a counting animation on "object", using the event's own time as its length. The manager
/// does not wait out that time: OnTimer forces the next event, so the animation keeps going on its
/// own component.
/// </summary>
public class UINumAnimationStep: EventStep
{
	
	
	public UINumAnimationStep(string strAction):base(strAction)
	{
		
	}
	
	public override void Execute(EventManager gameEvent)
	{
		float fCheckTime = gameEvent.GetFloatKeyValue("checktime");
		
		GameObject gameObj = gameEvent.GetGameObjectKeyValue("object");
		
		if(gameObj == null)
			return;		
		
		string strHitSoundName = gameEvent.GetStringKeyValue("sound");
		
		int nFinalValue = gameEvent.GetIntKeyValue("finalvalue");
		// An existing UINumAnimation is reused, and Init restarts it.
		UINumAnimation animation = NGUITools.AddMissingComponent<UINumAnimation>(gameObj);

		
		if(animation != null)
		{
			animation.Init(fCheckTime,nFinalValue, strHitSoundName, gameEvent.GetTime());
		}
	}
	
	public override void OnTimer(EventManager gameEvent)
	{
		gameEvent.ForceNext();
	}

	public override void OnEnd (EventManager gameEvent)
	{
	}
}


/// <summary>
/// Counts a UILabel up in fixed steps and writes the exact final value when the total time ends. It
/// then removes itself.
/// </summary>
public class UINumAnimation : MonoBehaviour
{
	private UILabel mObjLabel;
	
	private int mnValue;		//最终值
	
	private int mnStep;			//每次增加的值
	
	private int mnCurValue;		//当前值
	
	private CTimer mtCheckTime = new CTimer();
	private CTimer mtTotalTime = new CTimer();
	
	
	string strSound = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void Init(float fCheckTime, float fFinalValue, string strSound, float fTotalTime)
	{
		mObjLabel = gameObject.GetComponent<UILabel>();
		
		mtCheckTime.StartUp(fCheckTime);
		
		mnValue = (int)fFinalValue;
		
		this.strSound = strSound;
		
		mtTotalTime.StartUp(fTotalTime);
		// Each tick adds the same share of the final value. Example: checktime 0.1, total 2 and
		// final 500 give 0.05 × 500 = 25 per tick. With final 10, the step is 0.5, truncated to 0,
		// so the label stays at 0 until the end and then jumps to 10.
		float fCount = (fCheckTime / fTotalTime) * mnValue;
		mnStep = (int)fCount;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// ToNextTime restarts from the frame on which it fired, so ticks come slightly less often
		// than checktime. The count can therefore fall short of the final value before it is
		// written directly.
		if(mtCheckTime.IsActive() && mtCheckTime.ToNextTime())
		{
			mnCurValue += mnStep;
			if (mObjLabel != null)
				mObjLabel.text = mnCurValue.ToString();
			
			if(!string.IsNullOrEmpty(strSound))
			{
			}
		}
		
		// Only this component is destroyed. The label stays and keeps the final value.
		if(mtTotalTime.IsActive() && mtTotalTime.IsTimeOut())
		{
			if (mObjLabel != null)
				mObjLabel.text = mnValue.ToString();
			
			Destroy(this);
			return;
		}
	}
	

}
