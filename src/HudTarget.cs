/*
 * Anchors a HUD panel to a game object and manages that panel's lifetime. Start resolves the
 * avatar transform and unit component, and can request a panel right away. Each request first
 * destroys the existing panel or cancels the pending load, so the new request replaces the
 * previous one. Enabling and disabling the component flips the panel's hide flag, and
 * GetHudWorldPosition supplies the world point the panel follows.
 */
using UnityEngine;
using System;

public class HudTarget : MonoBehaviour 
{
	public string defaultHudPanelName = "gameunit_hud";
	public Vector3 offset = new Vector3(0f, 1.5f, 0f);
	public Component hudPanelParam;

	private HudPanelLogic _hudPanel;
	public Transform avatarTransform;

	public GameUnit gameunit;

	[NoToLua]
	public HudPanelLogic hudPanel { get {return _hudPanel;}}
	public GameObject hudObj { get { return hudPanel == null ? null : hudPanel.gameObject; } }

	public bool autoCreateHudPanel = true;

	// AsyncLoadResult useed for cancelling loading hudPanel
	AsyncLoadResult lastResult;

	void Start()
	{
		if(avatarTransform == null)
		{
			// Falls back from a child named Avatar to this transform itself, so avatarTransform is
			// always set after Start.
			avatarTransform = transform.FindRecursively("Avatar");
		}
		if(avatarTransform == null)
		{
			avatarTransform = transform;
		}

		if(gameunit == null)
		{
			gameunit = GetComponent<GameUnit>();
		}

		if(autoCreateHudPanel)
		{
			CreateHudPanel();
		}
	}

	public void CreateHudPanel(int screenHandle = 3/* GameUIManager.HUDHandle */, Camera gameCamera = null, Camera uiCamera = null)
	{
		CreateHudPanel(defaultHudPanelName, screenHandle, gameCamera, uiCamera);
	}

	public void CreateHudPanel(string hudPanelName, int screenHandle = 3 /* GameUIManager.HUDHandle */, Camera gameCamera = null, Camera uiCamera = null)
	{
		if(_hudPanel != null)
		{
			// current formal request is being executed
			_hudPanel.Destroy();
			_hudPanel = null;
		}
		else if(lastResult != null)
		{
			// current request is to-be-executed
			lastResult.CancelLoading();
			lastResult = null;
		}
		// The load handle is kept so a later request or OnDestroy can cancel it.
		lastResult = UIUtility.CreateHudPanel(hudPanelName, screenHandle, this,
												  delegate(HudPanelLogic hudPanel) 
													{
														_hudPanel = hudPanel;
														_hudPanel.hide = !enabled;	// in some cases, enabled has been set to false before hudPanel being created.
													}, gameCamera, uiCamera);
	}

	public void CreateHudPanel(string hudPanelName, Action<HudPanelLogic> onCreated)
	{
		if(_hudPanel != null)
		{
			// current formal request is being executed
			_hudPanel.Destroy();
			_hudPanel = null;
		}
		else if(lastResult != null)
		{
			// current request is to-be-executed
			lastResult.CancelLoading();
			lastResult = null;
		}
		lastResult = UIUtility.CreateHudPanel(hudPanelName, 3 /* GameUIManager.HUDHandle */, this, delegate(HudPanelLogic hudPanel) 
		                                  {
		                                  	_hudPanel = hudPanel;
		                                  	_hudPanel.hide = !enabled;	// in some cases, enabled has been set to false before hudPanel being created.
		                                  	
		                                  	if(onCreated != null)
		                                  	{
		                                  		onCreated(hudPanel);
		                                  	}
		                                  }, null, null);
	}

	void OnDestroy ()
	{
		if(lastResult != null)
		{
			lastResult.CancelLoading();
			lastResult = null;
		}

		if(_hudPanel != null)
		{
			_hudPanel.Destroy();
			_hudPanel = null;
		}
	}

	void OnEnable()
	{
		if(_hudPanel != null)
		{
			// The hide flag is applied when the panel's OnUpdateVisibility next sets its active
			// state.
			_hudPanel.hide = false;
		}
	}

	void OnDisable()
	{
		if(_hudPanel != null)
		{
			_hudPanel.hide = true;
		}
	}

	public Vector3 GetHudWorldPosition()
	{
		// Mounted units use half the offset; with the default (0, 1.5, 0) the HUD point sits 0.75
		// above the avatar instead of 1.5.
		if (gameunit != null && gameunit.mountStatus == GameUnit.MountStatus.Mounted)
		{
			return avatarTransform.position + offset * 0.5f;
		}
		return avatarTransform.position + offset;
	}
}
