/*
 * Shows frames per second in the bottom-left corner and runs a keep-alive ping. Each Update counts
 * frames into an FPS sample about once a second. While the network is ready and nothing is
 * loading, it sends a ping every interval and flags a timeout after 3 seconds with no reply. It
 * reconnects only once the timer started with 16 has also expired. OnPingOK closes the ping and
 * smooths the round trip into pps.
 */
using System.Collections;
using msg;
using UnityEngine;

/// <summary>
/// Averages timeScale/deltaTime over each updateInterval and publishes the result in current.
/// Update must be run as a coroutine.
/// </summary>
public class FPSCounter {	
	public float current;
	private float accum;
	private float timeleft;
	private float delta;
	public float updateInterval = 0.5f;
	private int frames =1;
    public FPSCounter() {
        timeleft = updateInterval;
    }

	public IEnumerator Update () {		
		yield return null;

		while (true) {		
			delta = Time.deltaTime;

			timeleft -= delta;
			accum += (Time.timeScale/delta);
			frames++;
			
			if( timeleft <= 0 ) {		
					current = accum/frames;
					timeleft = updateInterval;
					accum = 0;
					frames=0;
			}
			yield return null;
		}
	}
}
public class GuiShowFps : MonoBehaviour {

	//Debug show fps
	float lastInterval;
	int frames = 0;
	float fps;	

	private static GuiShowFps instance;

	//Net pps
	float lastPing;
	float ping;

	bool isPinging = false;
	float tStartPingTime;

	bool _isPingTimeOut;
	public int pps{ get; set;}

	public bool isPingTimeOut
	{
		get{
			return _isPingTimeOut;
		}
	}

	//是否显示fps
	public bool ShowFps = true;

    private float lastTime = 0.0f;

    private float updateInterval = 1.0f;

    private float pingInterval = 2.0f;

	private string pingdesc = string.Empty;

	CTimer outTime = new CTimer(); 
	
	void Start()
	{ 
		lastPing = Time.unscaledTime;
		lastInterval = Time.unscaledTime;
		GameSetting.ShowFps = ShowFps;
		if (GameConfig.IsTcpJsonNet)
		{
			pingInterval = 5;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public static GuiShowFps GetInstance()
	{
		return instance;
	}

	void Update () 
	{	
		++frames;
		float timeNow = Time.unscaledTime;
		if( timeNow > lastInterval + updateInterval ) {		
			
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;			
		}

		// While offline or loading, the ping clock keeps resetting, so the first ping waits a full
		// interval after the network is ready.
		if(NetManager.Instance() == null || (!NetManager.Instance().IsReady()) || LoadingPanel.isLoading)
		{
			lastPing = timeNow;
			tStartPingTime = timeNow;
			isPinging = false;
			return;
		}


		if(!isPinging && timeNow > lastPing + pingInterval)
		{
			//判断背景切换网络断开时，不ping
			if (!NetManager.Instance().IsClose())
			{
				if (!outTime.IsActive())
				{
					// The timer starts only if it is idle, so it spans repeated attempts until
					// OnPingOK clears it.
					outTime.StartUp(16);
				}
				isPinging = true;
				lastPing = timeNow;

				if (GameClient.isLogin)
				{
					MsgKeepLife msgKeepLife = new MsgKeepLife();
					msgKeepLife.CreatePing();
					msgKeepLife.SendMsg();
				}

				tStartPingTime = timeNow;
			}
		}
		else if(isPinging && timeNow - tStartPingTime > 3)
		{
			_isPingTimeOut = true;
			isPinging = false;
			tStartPingTime = timeNow;

			// One slow reply only flags a timeout; a reconnect also needs the longer timer to have
			// expired.
			if (outTime.IsActive() && outTime.IsTimeOut() && !NetManager.Instance().IsClose())
			{
				NetManager.Instance().connectSrv();
			}
		}
	}

	void OnGUI() 
	{
		
		if( GameSetting.ShowFps )
		{
			GUI.Label(new Rect(0, Screen.height -20, 100, 20), "FPS:" + fps.ToString("f2"));
		}
		
	}	

	public void OnPingOK()
	{
		float timeNow = Time.unscaledTime;
		
		isPinging = false;
		_isPingTimeOut = false;
		//ping 结束
		int tmpPingTick = (int)((timeNow - lastPing) * 1000);

		if (pps == 0)
		{
			pps = tmpPingTick;
		}

		//处理设置时间异常的情况
		if(pps > 500 && pps > tmpPingTick * 3)
		{
			// A stored value above 500 and more than three times the new sample is treated as a
			// clock jump and reset.
			pps = 400;
		}

		// Integer math: pps 100 and a 200 ms sample give (300 + 400) / 5 = 140.
		pps = (pps * 3 + tmpPingTick * 2) / (3 + 2);			
		lastPing = timeNow;
		tStartPingTime = 0;

		outTime.Clear();
	}
}
