/*
 * Kept alive across scenes as a singleton. At Awake it sets up the environment: it uses the device
 * id as the account, records the persistent data path, starts the platform and analytics hooks,
 * keeps the screen awake and reads the sound flag. It tracks how long the app was away through
 * focus and pause callbacks. When focus returns it informs the world boss level and Lua, and on
 * pause it frees memory. It also offers static helpers for iTween moves described in JSON, alpha
 * tweens, MD5 hex digests, percent-encoding and epoch seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

public class GameProcedure : MonoBehaviour {

	private const int TEM_MINUTE = 5 * 60;					// 临时的防沉迷时间，5分钟
	/// <summary>
	/// 是否长按控制相机,避免一些bug
	/// </summary>
	[System.NonSerialized]
	public bool s_bIsLongPress = false;
	[System.NonSerialized]
	public static bool s_bIsCouldReConnect = true;		// 是否可以重连
	[System.NonSerialized]
	public static bool s_bIsReConnect = false;
	[System.NonSerialized]
	public static bool s_bIsBgmPlaying = true;
	[System.NonSerialized]
	public static bool s_bIsSoundPlaying = true;
	[System.NonSerialized]
	private static CTimer timerReconnect = new CTimer();

	/// <summary>
	/// GameProcedure类的单体指针
	/// </summary>
	public static GameProcedure s_GameProcedure;
    /// <summary>
    /// 是否登陆成功
    /// </summary>
    public bool s_bIsLogin = false;

	public List<GameObject> m_listWnd = new List<GameObject>();

    private string mstrAccount = string.Empty;

	private string mstrKey = "REPLACE_WITH_KEY";

	private string mDIYDataPath = string.Empty;

	private string mPersistentDataPath = string.Empty;
	public  string PersistentDataPath 
	{
		get {return mPersistentDataPath;}
	}
	
	public string KEY
	{
		get {return mstrKey;}
	}

    public string Account
    {
        get { return mstrAccount; }
    }
    /// <summary>
    /// Returns the client's account name, not the device id kept in mstrAccount.
    /// </summary>
    public static string GetAccount()
    {
        return GameClient.account.name;
    }
    private long mUserID;
    public long UserID
    {
        get { return mUserID; }
        set { mUserID = value; }
    }
    public static long GetUserID()
    {
        return Instance().UserID;
    }
    public static void SetUserID(long UserID)
    {
        Instance().UserID = UserID;
    }
    public static string GetSession()
    {
        return GameClient.token;
    }
    public static bool isBgmPlaying()
    {
        return s_bIsBgmPlaying;
    }

    public static bool isSoundPlaying()
    {
		return s_bIsSoundPlaying;
    }

	/// <summary>
	/// 选服的进度,需要界面都会有销毁重启的操作,单用一个变量来存储记录
	/// </summary>
	private int mProgress;
    /// <summary>
    /// 选服的进度,需要界面都会有销毁重启的操作,单用一个变量来存储记录
    /// </summary>
	public int Progress {
		get {
			return mProgress;
		}
		set {
			mProgress = value;
		}
	}
    /// <summary>
    /// 获取业务层目录
    /// </summary>
    /// <returns></returns>
	public static string PersistentPath()
	{
		return s_GameProcedure.mPersistentDataPath;
	}
    /// <summary>
    /// 获取业务目录
    /// </summary>
    /// <returns></returns>
	public static string DIYPath()
	{
		return s_GameProcedure.mDIYDataPath;
	}

	private CTimer clickTimer = new CTimer();

	static public GameProcedure Instance()
	{
		return s_GameProcedure;
	}

    /// <summary>
    /// Order matters here: the device id is stored before it is passed to InitTalkingData, and the
    /// data path is set before it is copied to BattleSpace.EnvPath.
    /// </summary>
    private void InitEnv()
    {
        mstrAccount = LuaHelp.DeviceID;

        mPersistentDataPath = Application.persistentDataPath;

        PlatformUtils.OnAppicationStart();	
        PlatformUtils.InitTalkingData(mstrAccount);
        GMCommand.Init();

        if (string.IsNullOrEmpty(mPersistentDataPath))
        {
            mPersistentDataPath = Application.persistentDataPath;
        }

        UpdateUserInfo();
        BattleSpace.EnvPath = mPersistentDataPath;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


		// Any nonzero NGUI volume counts as sound on.
		s_bIsSoundPlaying = NGUITools.soundVolume != 0.0f;
    }
	
	public void UpdateUserInfo()
    {
       
    }


	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		// The instance is set before InitEnv, so code it calls can already reach
		// GameProcedure.Instance().
		s_GameProcedure = this;

		InitEnv();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	void OnDestroy()
	{
		TalkingDataGA.OnEnd();
	}
	
	/// <summary>
	/// Reset on every focus and pause callback, so the time away is measured from the most recent
	/// of either.
	/// </summary>
	DateTime dLastPauseTime = DateTime.Now;
	void OnApplicationFocus(bool focusStatus)
	{
		TimeSpan nLeavetimeSpan = DateTime.Now - dLastPauseTime;
		
		dLastPauseTime = DateTime.Now;
		
		// A second is 10,000,000 ticks. Example: four minutes away gives 240 s, which passes the
		// 0.5 s world boss threshold, and 4 minutes, which passes the 3-minute Lua threshold.
		float nLeaveTime = nLeavetimeSpan.Ticks/10000000.0f;
		float nLeaveTimeM = nLeaveTime / 60.0f;

		if(focusStatus)
		{
			if(nLeaveTime > 0.5f && LevelWorldBossScript.Instance != null)
			{
				LevelWorldBossScript.Instance.OnTimerChanged(nLeaveTime);
			}

			if(nLeaveTimeM > 3)
			{
				// The Lua callback is skipped if Lua is not initialized, but the wing display is
				// refreshed either way.
				if(LuaSystem.IsInit())
					LuaSystem.Instance().CacheCall("OnApplicationFocus", nLeaveTimeM);

                LuaHelp.SetWingShow(FightMgr.showWing);
			}
		}

		Debug.LogWarning("Focus "+focusStatus +":"+ Time.realtimeSinceStartup +"," +nLeaveTime);
	}
	
	void OnApplicationPause(bool pauseStatus){

		dLastPauseTime = DateTime.Now;
		
		// On pause, releases cached asset bundles and unused assets, then forces a garbage
		// collection.
		if(pauseStatus)
		{
			//暂停游戏，释放内存
			AssetBundleLoader.ClearCachedBundles();
			Resources.UnloadUnusedAssets();
			
			GC.Collect();
		}

		Debug.LogWarning("Pause "+pauseStatus +":"+Time.realtimeSinceStartup);
	}
	
	/// <summary>
	/// 计算datetime数据类型到int的转换
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public static double ConvertDateTimeInt(DateTime time)
	{
		double intResult = 0;
		// Epoch midnight is converted into local time, so passing a local DateTime gives standard
		// epoch seconds, including fractions of a second.
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		intResult = (time - startTime).TotalSeconds;
		return intResult;
	}
	
	
	
	/// <summary>
	/// 让物体在时间内方位固定目标
	/// </summary>
	public static void MoveFrom(GameObject target,Vector3 position,float time,bool isLocal)
	{
		if(isLocal)
			iTween.MoveFrom(target, iTween.Hash("position",position,
				"time",time,
				"islocal",true));
		else
			iTween.MoveFrom(target, iTween.Hash("position",position,
				"time",time));
	}
	
	/// <summary>
	/// 让物体在时间内到达固定目标
	/// </summary>
	public static void MoveTo(GameObject target,Vector3 position,float time,bool isLocal)
	{
		if(isLocal)
			iTween.MoveTo(target, iTween.Hash("position",position,
				"time",time,
                "islocal", true,
                "destroyedwhendisable", true));
		else
			iTween.MoveTo(target, iTween.Hash("position",position,
              	"time",time, 
				"destroyedwhendisable",true));
	}
	
	public static Vector3 GetVec3(string str)
	{
		// Example: "(1.5, 2, 3)" is trimmed to "1.5, 2, 3" and split into "1.5", " 2" and " 3".
		// The default float parsing allows leading spaces, so the result is (1.5, 2, 3). Fewer
		// than three parts give Vector3.zero, and parts after the third are ignored.
		str = str.Trim(new char[]{' ', '(', ')'});
		string[] numStr = str.Split(new char[]{','});
		if(numStr.Length < 3)
			return Vector3.zero;
		
		return new Vector3(float.Parse(numStr[0], CultureInfo.InvariantCulture), float.Parse(numStr[1], CultureInfo.InvariantCulture), float.Parse(numStr[2], CultureInfo.InvariantCulture));
	}
	
	public static void Itween(GameObject target, string strParam)
	{
		// The JSON must hold "action" and "time", and values are read as strings. Only the
		// presence of "islocal" is checked. An action other than MoveTo or RotateAdd does nothing.
		Hashtable tableParam = (Hashtable) NGUIJson.jsonDecode(strParam);
		if(tableParam == null)
			return;
		if(!tableParam.ContainsKey("action"))
			return;

		string strAction = tableParam["action"] as string;
		float fTime = float.Parse(tableParam["time"] as string, CultureInfo.InvariantCulture);
		bool isLocal = false;
		if(tableParam.ContainsKey("islocal"))
			isLocal = true;

		if(strAction == "MoveTo")
		{
			Vector3 position = GetVec3(tableParam["position"] as string);
			iTween.EaseType easeType = iTween.EaseType.easeOutExpo;
			if(tableParam.ContainsKey("easetype"))
			{
				// easetype is an integer cast straight to the enum's position. looptype is matched
				// by name, ignoring case, for example "pingpong".
				int easeint = int.Parse(tableParam["easetype"] as string);
				easeType = (iTween.EaseType)easeint;
			}
			iTween.MoveTo(target, iTween.Hash("position",position,
				"time",fTime,
				"islocal",isLocal,
				"easetype", easeType,
				"destroyedwhendisable",true));
		}
		else if(strAction == "RotateAdd")
		{
			Vector3 vRotateAmount = GetVec3(tableParam["amount"] as string);

			iTween.LoopType loopType = iTween.LoopType.none;
			if(tableParam.ContainsKey("looptype"))
				loopType = (iTween.LoopType)Enum.Parse(typeof(iTween.LoopType), tableParam["looptype"] as string, true); 

			iTween.RotateAdd(target, iTween.Hash("amount", vRotateAmount,
			                                     "time", fTime,
			                                     "looptype", loopType,
			                                     "easetype", iTween.EaseType.linear));
		}
	}

	public static void AddTweenAlpha(GameObject target, string strParam)
	{
		Hashtable tableParam = (Hashtable) NGUIJson.jsonDecode(strParam);
		if(tableParam == null || target == null)
			return;

		if(!tableParam.ContainsKey("alphaFrom") || !tableParam.ContainsKey("alphaTo") || !tableParam.ContainsKey("time"))
			return;

		float alphaFrom = float.Parse(tableParam["alphaFrom"] as string, CultureInfo.InvariantCulture);
		float alphaTo = float.Parse(tableParam["alphaTo"] as string, CultureInfo.InvariantCulture);
		float lifeTime = float.Parse(tableParam["time"] as string, CultureInfo.InvariantCulture);

		// Destroy is deferred to the end of the frame, so for the rest of this frame the old and
		// new TweenAlpha both exist. The new one plays from alphaFrom to alphaTo over time
		// seconds.
		TweenAlpha alpha = target.GetComponent<TweenAlpha>();
		if(alpha != null){
			Destroy(alpha);
		}
		alpha = target.AddComponent<TweenAlpha>();
		alpha.from = alphaFrom;
		alpha.to = alphaTo;
		alpha.duration = lifeTime;
		alpha.PlayForward();
	}

	public static bool IsObjectVisiable(GameObject obj)
	{
		// Takes the first UIWidget on the object or its active children and uses its visibility.
		// With no widget, it falls back to activeSelf.
		UIWidget widget = obj.GetComponentInChildren<UIWidget>();
		if(widget != null){
			return widget.isVisible;
		}else{
			return obj.activeSelf;
		}
	}

	public static string GetMd5String(string str)
	{
		return GetMd5String(Encoding.UTF8.GetBytes(str));
	}
	
	public static string GetMd5String(byte[] data)
	{
		MD5 md5 = MD5.Create();//实例化一个md5对像
		// 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
		byte[] md5result = md5.ComputeHash(data);

		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < md5result.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so a digest gives 32 characters.
			builder.Append(md5result[i].ToString("x2"));
		}
		return builder.ToString();
	}

	public static string UrlEncode(string str)
	{
		StringBuilder sBuilder = new StringBuilder();
		byte[] Bytes = Encoding.UTF8.GetBytes(str);   //以UTF8编码的方式来转化
		for(int i=0;i<Bytes.Length;i++)
		{
			// Every byte is encoded, letters included. Example: "A b" becomes "%41%20%62".
			sBuilder.Append("%" + Bytes[i].ToString("x2"));
		}
		
		return sBuilder.ToString();
	}
}
