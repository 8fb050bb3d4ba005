/*
 * Plays a Scenario asset between top and bottom letterbox bars drawn with IMGUI. Static Play looks
 * up a template by name or entry, loads and copies the asset, replaces any existing player object
 * and starts a new one. The player slides the bars in unless IgnoreOpen, subscribes to the
 * scenario's state changes, starts it and forwards Update and OnGUI while playing. When the
 * scenario goes from PLAYING to STOPPED, it slides the bars out unless IgnoreClose, destroys
 * itself and calls the finish callback. ScenarioStage runs one fading step of a scenario through a
 * ScenarioStageAction chosen by its type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScenarioPlayer : MonoBehaviour
{
	[HideInInspector]
	public static Vector2 sizeTopBorder;
	[HideInInspector]
	public static Vector2 sizeButtomBorder;
	[HideInInspector]
	public static Rect rcSkipBtn;
    public GUISkin skin = null;
	public Scenario nowScenario;
	
	[HideInInspector]
	public Texture2D CurtainTex;
	private Texture2D DefaultCurtainTex;
	public float CurtainDuring = 1f;
	
	
	[HideInInspector]
	public Vector2 _sizeTopBorder = new Vector2(UIUtility.DEV_SCREEN_WIDTH, 100);
	[HideInInspector]
	public Vector2 _sizeButtomBorder = new Vector2(UIUtility.DEV_SCREEN_WIDTH, 200);
	[HideInInspector]
	public Rect _rcSkipBtn = new Rect(UIUtility.DEV_SCREEN_WIDTH - 232 - 88, 2, 232, 94);


    public bool Playing{
        get{ return playing; }
    }
    private bool playing;

    /// <summary>
    /// x is the top bar's y position and y the bottom bar's offset from the screen bottom: (-top
    /// height, 0) hides both bars just off screen, (0, -bottom height) shows them fully.
    /// </summary>
    private Vector2 curtainPos;
    private Action onFinish;

    // singleton
    private static GameObject ScenarioPlayerObj;
    /// <summary>
    /// Runs during AddComponent, before static Play assigns nowScenario, so it only prepares the
    /// texture and sizes; the static sizes are shared and the latest Awake sets them.
    /// </summary>
    public void Awake()
    {
        DefaultCurtainTex = new Texture2D(1, 1);
		DefaultCurtainTex.SetPixel(0,0,Color.black);
		DefaultCurtainTex.Apply();
        if (CurtainTex == null)
        {
            CurtainTex = DefaultCurtainTex;
        }
        skin = SharedData.instance != null ? SharedData.instance.FindSkin("ScenarioGUISkin") : skin;
        sizeTopBorder = _sizeTopBorder * UIUtility.screenScale;
        sizeButtomBorder = _sizeButtomBorder * UIUtility.screenScale;
        rcSkipBtn = new Rect(_rcSkipBtn.x * UIUtility.screenScale, _rcSkipBtn.y * UIUtility.screenScale, _rcSkipBtn.width * UIUtility.screenScale, _rcSkipBtn.height * UIUtility.screenScale);
		curtainPos = new Vector2(-sizeTopBorder.y,0);
	}

	// Use this for initialization
	void Start()
	{
        UIUtility.SetScreenVisible(false);

        if (nowScenario == null)
		{
			enabled = false;
			return;
		}
		
	}


    /// <summary>
    /// Also runs when a newer static Play replaces this player; a still-running scenario is
    /// unsubscribed and stopped, and any exception is logged as a warning rather than thrown.
    /// </summary>
    void OnDestroy() {
        try {
            curtainPos = new Vector2(-sizeTopBorder.y, 0);
            if (nowScenario.NowState != Scenario.State.STOPPED) {
                nowScenario.onStateChanged -= OnScenarioStateChanged;
                nowScenario.Stop();
            }
            if (DefaultCurtainTex != null) {
                Destroy(DefaultCurtainTex);
                DefaultCurtainTex = null;
            }
            
            UIUtility.SetScreenVisible(true);
        }
        catch (Exception exp) {
            Debug.LogWarning(exp.Message);
        }
    }
	
	// Update is called once per frame
	void Update()
	{
        if (playing)
        {
            nowScenario.Update();
        }
	}
	
	void OnGUI()
	{
	    GUISkin old = null;

        GUISkin cur = skin;
        if (cur != null)
        {
            old = GUI.skin;
            GUI.skin = cur;
        }

		GUI.depth = -100000000;
		
		Rect rectTopBorder,rectButtomBorder;
		Color color = GUI.color;
		GUI.color = new Color(color.r, GUI.color.g,GUI.color.b,1);
		rectTopBorder = new Rect(0,curtainPos.x,sizeTopBorder.x,sizeTopBorder.y);
		rectButtomBorder = new Rect(0,Screen.height+curtainPos.y,sizeButtomBorder.x,sizeButtomBorder.y);
		GUI.DrawTexture(rectTopBorder,GUI.skin.GetStyle("bar_top").normal.background);
		GUI.DrawTexture(rectButtomBorder,GUI.skin.GetStyle("bar_bottom").normal.background);
		
		// draw Skip
		if(playing)
		{
			if(nowScenario.CanSkip )
			{
                // Skipping only stops the scenario; the player is torn down from
                // OnScenarioStateChanged when the scenario reports PLAYING to STOPPED.
                if (GUI.Button(rcSkipBtn, string.Empty, GUI.skin.GetStyle("skip")))
				{
					nowScenario.Stop();
				}
			}
			
			nowScenario.OnGUI();
		}

        if (old != null)
        {
            GUI.skin = old;
        }
	}

    /// <summary>
    /// Subscribes just before starting the scenario; IgnoreOpen shows the bars at once, otherwise
    /// DoPlay slides them in first.
    /// </summary>
    public void Play()
    {
        if (nowScenario.IgnoreOpen)
        {
            curtainPos = new Vector2(0, -sizeButtomBorder.y);
            nowScenario.onStateChanged += OnScenarioStateChanged;
            nowScenario.Play();
            playing = true;
        }
        else
        {
            StartCoroutine(DoPlay());
        }
	}
	
	/// <summary>
	/// playing is cleared first so Update and OnGUI stop forwarding to the scenario; IgnoreClose
	/// destroys the player immediately, otherwise DoStop slides the bars out before destroying it.
	/// </summary>
	public void Stop()
    {
        if (nowScenario.IgnoreClose)
        {
            playing = false;
            nowScenario.Stop();
            nowScenario.onStateChanged -= OnScenarioStateChanged;
            curtainPos = new Vector2(0, -sizeButtomBorder.y);
            DestroyImmediate(this.gameObject);
        }
        else
        {
            StartCoroutine(DoStop());
        }
	}

    public void Pause()
    {
        if (playing)
        {
            nowScenario.Pause();
        }
    }

    public void Resume()
    {
        if (playing)
        {
            nowScenario.Resume();
        }
    }

    IEnumerator DoPlay()
    {

        Vector2 vCurtainFrom = curtainPos;
        Vector2 vCurtainTo = new Vector2(0, -sizeButtomBorder.y);

		float fFactor = 0;
        // fFactor grows by deltaTime / CurtainDuring per frame; with CurtainDuring 0 the step is
        // infinite or NaN, the loop exits after one frame and the bars snap into place.
        while (fFactor <= 1.0f && fFactor >= 0)
        {
            float fSmoothStep = Mathf.Clamp01(fFactor);
            // Ease-in curve 1 - sin((1 - t)·π/2): t = 0.5 gives about 0.29, so the bars start
            // slowly and speed up.
            fSmoothStep = 1.0f - Mathf.Sin((1f - fSmoothStep) * Mathf.PI / 2.0f);
            curtainPos = vCurtainFrom * (1.0f - fSmoothStep) + vCurtainTo * fSmoothStep;

            fFactor += 1.0f / CurtainDuring * Time.deltaTime;

            yield return null;
        }
        curtainPos = vCurtainTo;
        yield return null;

        nowScenario.onStateChanged += OnScenarioStateChanged;
        nowScenario.Play();
        playing = true;
    }

    IEnumerator DoStop()
    {
        playing = false;
        // The scenario stops before the bars slide out; the object, and with it OnDestroy, goes
        // only after the slide.
        nowScenario.Stop();
        nowScenario.onStateChanged -= OnScenarioStateChanged;

        Vector2 vCurtainFrom = curtainPos;
        Vector2 vCurtainTo = new Vector2(-sizeTopBorder.y, 0);

		float fFactor = 0;
        while (fFactor <= 1.0f && fFactor >= 0)
        {
            float fSmoothStep = Mathf.Clamp01(fFactor);
            fSmoothStep = 1.0f - Mathf.Sin((1f - fSmoothStep) * Mathf.PI / 2.0f);
            curtainPos = vCurtainFrom * (1.0f - fSmoothStep) + vCurtainTo * fSmoothStep;

            fFactor += 1.0f / CurtainDuring * Time.deltaTime;

            yield return null;
        }
        curtainPos = vCurtainTo;
        yield return null;
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// Reacts only to PLAYING to STOPPED. With a closing slide, onFinish runs while the bars still
    /// move, since StartCoroutine returns at DoStop's first yield; with IgnoreClose the object is
    /// already destroyed.
    /// </summary>
    void OnScenarioStateChanged(Scenario.State pre, Scenario.State cur) {
        if (pre == Scenario.State.PLAYING && cur == Scenario.State.STOPPED) {
            Stop();
            if (onFinish != null) {
                onFinish();
            }
        }
    }

    /// <summary>
    /// True while a player object exists or SetScenarioShow(true) is in effect; destroyed Unity
    /// objects compare equal to null, so this turns false once the player is destroyed.
    /// </summary>
    public static bool IsPlaying {
        get {
            return ScenarioPlayerObj != null || bIsShow;
        }
    }

    static bool bIsShow = false;
    public static void SetScenarioShow(bool b)
    {
        bIsShow = b;
    }

    /// <summary>
    /// Resolves a scenario name to its template entry; an unknown name logs an error and nothing
    /// plays.
    /// </summary>
    public static void Play(string name, Action onFinish) {

        ScenarioTemplate tb = TemplateDict<int, ScenarioTemplate>.Query(t => t.name == name);
        if (tb == null) {
            Debug.LogError("Can't find scenario name: " + name);
            return;
        }

        Play(tb.entry, onFinish);
    }

    public static void Play(int entry, Action onFinish) {

        ScenarioTemplate tb = TemplateDict<int, ScenarioTemplate>.GetTemplate(entry);
        if (tb == null || string.IsNullOrEmpty(tb.scenarioAsset)) {
            Debug.LogError("Can't find scenario entry: " + entry);
            return;
        }

        // Asynchronous: the new player exists only after the asset loads, and a null asset returns
        // silently.
        AssetLoader.Load(tb.scenarioAsset, delegate(UnityEngine.Object asset) {

            if (asset == null) { 
                return;
            }
			
			Scenario scenario = UnityEngine.Object.Instantiate(asset) as Scenario;
			
            if (scenario == null) {
                Debug.LogError("Can't load scenario entry: " + entry);
                return;
            }

            // Only one player is kept: the previous one is destroyed immediately, and its
            // OnDestroy stops its scenario.
            if (ScenarioPlayerObj != null) {
                Debug.LogWarning("Stop current scenario.");
                DestroyImmediate(ScenarioPlayerObj);
                ScenarioPlayerObj = null;
            }

            ScenarioPlayerObj = new GameObject();
            ScenarioPlayerObj.name = "ScenarioPlayer";

            ScenarioPlayer player = ScenarioPlayerObj.AddComponent<ScenarioPlayer>();

            player.nowScenario = scenario;
            player.onFinish = onFinish;
            player.Play();

        });
    }
}

/// <summary>
/// Play creates the action for Type, then Update runs FADEIN, PLAYING and FADEOUT and finally calls
/// Owner.GoNextStage; Stop drops back to NONE.
/// </summary>
[Serializable]
public class ScenarioStage
{
	
	public Scenario Owner;
	
	public bool KeepAnimationCam = false;
	
	public enum AvatarType {Warrior, MainPlayer};
	
	public enum AvatarPosition {Left, Right};
	
	public enum StageType {Narratage, Dialog, Animation, Idle}
	
	private enum State {NONE, FADEIN, PLAYING, PAUSE, FADEOUT};
	
	// scenario common info
	public StageType Type = StageType.Idle;
	public float FadeTime = 0.3f;
	public string Name = string.Empty;
	public string Description = string.Empty;
	
	public bool UseFade = true;
	public AvatarType TalkerType = AvatarType.Warrior;
	public AvatarPosition TalkerPosition = AvatarPosition.Left;
	public int TalkerEntry = 0;
	
	// for animation
	public float AnimationTime = -1;
	public string TakeName = string.Empty;
	public int avatarEntry = 0;
	
	// for dialog
	public string TalkContent = string.Empty;
	public int CharPerSecond = 5;
	
	// for narratage
	public int LineCount = 1;
	
	public bool WaitForUserInput = true;
	
	// calculated in runtime
	// left play time
	public float leftTime;
	private State state;
	
	// shared data
	private ScenarioStageAction stageAction;
	private float fadeAlpha;
	private float fadeTimer;
	
	public ScenarioStage() {
		Name = "Stage";
	}
	
	// -----------------------------------------------
	public void Play()
	{
		// Linger time after the action finishes; Animation and Idle stages get none and no fade,
		// which also overwrites their serialized UseFade.
		leftTime = this.Owner.StageTimeOut;
		
		if (Type == ScenarioStage.StageType.Animation || Type == ScenarioStage.StageType.Idle)
		{
			UseFade = false;
			leftTime = 0;
		}
				
		switch (Type) {
            case StageType.Narratage:
				stageAction = new ScenarioNarratage(this);
				break;
            case StageType.Dialog:
				stageAction = new ScenarioDialog(this);
				break;
            case StageType.Animation:
				stageAction = new ScenarioAnimation(this);
				break;
            case StageType.Idle:
				stageAction = new ScenarioIdle(this);
				break;
			default:
				break;
		}
		
		if (stageAction != null) {
			stageAction.Play();
		}
		
		Begin();

	}
	
	public void Stop()
	{
        state = State.NONE;
		if (stageAction != null) {
			stageAction.Stop();
			stageAction = null;
		}
	}
	
	public void Pause()
	{
		if (stageAction != null) {
			stageAction.Pause();
		}
		state = State.PAUSE;
	}
	
	public void Resume()
	{
		if (stageAction != null) {
			stageAction.Play();
		}
		state = State.PLAYING;
	}
	
	public void Update()
	{
		switch (state) {
            case State.NONE:
				break;
            case State.FADEIN:
				if (FadeUpate(Time.deltaTime)) {
                    state = State.PLAYING;
				}
				break;
            case State.PLAYING:
				if (stageAction != null) {
					float delta = Time.deltaTime;
					stageAction.Update(delta);
					// Once the action reports finished, leftTime counts down: with StageTimeOut 2
					// the stage ends 2 seconds later, unless a click ends it first when
					// WaitForUserInput is set.
					if (stageAction.IsFinished()) {
						leftTime -= delta;
						if (leftTime <= 0) {
							End();
						}
					}
				}
				break;
            case State.PAUSE:
				break;
            case State.FADEOUT:
				if (FadeUpate(Time.deltaTime)) {
		 			Owner.GoNextStage();
                    state = State.NONE;
				}
				break;
		}
	}
	
	public void OnGUI()
	{
		if (stageAction != null)
		{
			Color color = GUI.color;
			GUI.color = new Color(color.r, color.g, color.b, fadeAlpha);
			stageAction.OnGUI();
			GUI.color = color;
		}
		// A mouse-up ends the stage once the action has finished; End leaves the PLAYING state, so
		// later clicks do nothing.
		if (state == State.PLAYING && stageAction.IsFinished() && WaitForUserInput) {
			stageAction.OnFinishedGUI();
            if (Event.current.type == EventType.MouseUp)
			{
				End();		
			}
		}
	}
	
	
	
	// ------------------------------------------------------------
	private void Begin()
	{
		if (UseFade) {
			fadeTimer = 0.0f;
			fadeAlpha = 0.0f;
            state = State.FADEIN;
		}
        else
        {
			fadeAlpha = 1.0f;
			state = State.PLAYING;
		}
	}
	
	private void End()
	{
		if (UseFade) {
			fadeTimer = 0.0f;
			fadeAlpha = 1.0f;
            state = State.FADEOUT;
        }
        else
        {
			fadeAlpha = 0.0f;
			Owner.GoNextStage();
            state = State.NONE;
		}
	}
	
	/// <summary>
	/// Advances the fade clock by delta / FadeTime and eases it: with FadeTime 0.3 and a 0.1 s
	/// frame, the clock is 0.33 and fade-in alpha about 0.13. It returns true only on the call
	/// after alpha reaches its end value.
	/// </summary>
	bool FadeUpate(float delta)
	{
		fadeTimer += 1.0f / FadeTime * delta;

		float fSmoothStep = Mathf.Clamp01(fadeTimer);
        fSmoothStep = 1.0f - Mathf.Sin((1f - fSmoothStep) * Mathf.PI / 2.0f);
		
        if (state == State.FADEIN)
        {
			if (fadeAlpha < 1.0f) {
				fadeAlpha = 0.0f * (1.0f - fSmoothStep) + 1.0f * fSmoothStep;
				return false;
			}
			return true;
        }
        else if (state == State.FADEOUT)
        {
			if (fadeAlpha > 0.0f) {
				fadeAlpha = 1.0f * (1.0f - fSmoothStep) + 0.0f * fSmoothStep;
				return false;
			}
			return true;
		}
		
		return true;
	}
}

/// <summary>
/// Base for stage content; every hook is empty and IsFinished returns true, so a stage whose action
/// does not override it counts as finished from its first update.
/// </summary>
public class ScenarioStageAction
{
	public ScenarioStageAction() {
	}
	public virtual void Play() {
	}
    public virtual void Stop()
    {
	}
    public virtual void Pause()
    {
	}
    public virtual void Resume()
    {
	}
    public virtual void Update(float delta)
    {
	}
    public virtual void OnGUI()
    {
	}
    public virtual void OnFinishedGUI()
    {
	}
    public virtual bool IsFinished()
    {
        return true;
    }
}
