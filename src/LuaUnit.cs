/*
 * A Lua-driven unit that forwards animation events and animation-completion notices to
 * BehaviourManager functions through LuaSystem.CacheCall, and applies root motion itself.
 * OnAnimatorMove is reached through the UnitOnAnimatorMove component added to the animator's
 * object, and it stores the animator's delta position only when movement is allowed. Update then
 * translates the transform by that stored delta. Start builds the character controller and HUD
 * panel, and a coroutine waits for the panel object before telling Lua about it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuaUnit : LuaBehaviour, IAnimatorMove {
	public Animator animator;

    public bool entangling = false;
    /// <summary>
    /// Null means no root motion this frame; every early return in OnAnimatorMove clears it so
    /// Update never applies an old delta.
    /// </summary>
    Vector3? animatorDeltaPostion;
    public bool applyRootMotion = false;

    UnitOnAnimatorMove aniMove;
    
    /// <summary>
    /// Maps each animator layer name to its index; it is filled in Start, and its Count tells
    /// OnAnimatorMove whether layer 1 exists.
    /// </summary>
    protected Dictionary<string, int> animatorLayerNames = new Dictionary<string, int>();

	#region MonoBehaviour functions
	protected override void Start ()
	{
		if (animator == null) {
			animator = GetComponentInChildren<Animator> ();
		}

		_characterController = gameObject.AddMissingComponent<CharacterController> ();
		if (animator != null) {
			MecanimEventEmitterWithData emitter = animator.gameObject.GetComponent<MecanimEventEmitterWithData>();
			if (emitter != null) {
				emitter.bNotForUnitTarget = false;
				// Animation events from the emitter on the animator object are routed into
				// CheckUnitMessage.
				emitter.callForUnit = CheckUnitMessage;
			}

			for (int i = 0; i < animator.layerCount; i++)
            {
                animatorLayerNames[animator.GetLayerName(i)] = i;
            }
            aniMove = animator.gameObject.AddComponent<UnitOnAnimatorMove>();
            aniMove.Init(this);
		} 

		// hud target
		if (hudTarget == null) {
			hudTarget = gameObject.AddComponent<HudTarget>();
		}
		hudTarget.autoCreateHudPanel = false;
		hudTarget.CreateHudPanel("LuaUnitHudPanel", 3, null, null);

		base.Start();
		// The HUD object may not exist yet, so the Lua notification is deferred to CheckHudPanel.
		StartCoroutine (CheckHudPanel ());
	}

	/// <summary>
	/// Polls once per frame until hudPanelObj is non-null, then queues a single OnCreateHud call
	/// with this instance id; if no HUD object ever appears, it keeps polling.
	/// </summary>
	IEnumerator CheckHudPanel() {
		while (hudPanelObj == null) {
			yield return null;
		}

		LuaSystem.Instance ().CacheCall ("BehaviourManager.OnCreateHud", new object[] { instanceId });
		yield return null;
	}

	/// <summary>
	/// Empty names and the literal "NULL" return false; any other name is queued to Lua with the
	/// instance id and parameter, and true is returned without waiting for Lua.
	/// </summary>
	public virtual bool CheckUnitMessage(string functionName, object param) {
		if (string.IsNullOrEmpty (functionName) || functionName == "NULL")
			return false;

		LuaSystem.Instance ().CacheCall ("BehaviourManager.CheckUnitMessage", new object[] {
			instanceId,
			functionName,
			param
		});		

		return true;
	}

	void Update() {
		UpdateMovement();
    }

    private void UpdateMovement() {
        if (animator == null)
			return;

        if (animatorDeltaPostion !=null && animatorDeltaPostion.Value != Vector3.zero)
        {
            // The delta is applied in world space, as the animator reports it, regardless of the
            // unit's rotation.
            this.transform.Translate(animatorDeltaPostion.Value, Space.World);
        }
    }
	#endregion
	///////////////////////////////////////////////////////////////////////////
	//
	// animator
	//
	///////////////////////////////////////////////////////////////////////////
    public bool isIdle
    {
        get
        {
            if (animator == null)
                return false;

            return animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")
                || animator.GetCurrentAnimatorStateInfo(0).IsName("Idle_Mirror");
        }
    }

    public bool isRun
    {
        get
        {
            if (animator == null)
                return false;

            return animator.GetCurrentAnimatorStateInfo(0).IsName("Run")
                || animator.GetCurrentAnimatorStateInfo(0).IsName("Run_Mirror");
        }
    }

    /// <summary>
    /// The checks run in order and any match clears the delta: a NoMove tag on layer 0 or
    /// entangling, a NoMove tag on layer 1 when there are at least two layers, an idle or run state
    /// or the Run bool, applyRootMotion off, or a paused current level. Only when all of them pass
    /// is animator.deltaPosition kept.
    /// </summary>
    public void OnAnimatorMove()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).IsTag("NoMove") || entangling)
        {
            animatorDeltaPostion = null;
            return;
        }

        if (animatorLayerNames.Count >= 2)
        {
            if(animator.GetCurrentAnimatorStateInfo(1).IsTag("NoMove"))
            {
                animatorDeltaPostion = null;
                return;
            }
        }
        if (isIdle || isRun || animator.GetBool("Run"))
        {
            animatorDeltaPostion = null;
            return;
        }

        if (!applyRootMotion)
        {
            animatorDeltaPostion = null;
            return;
        }

		if (LevelLoader.Instance.CurLevel != null && LevelLoader.Instance.CurLevel.IsPaused) {
            animatorDeltaPostion = null;
			return;
		}
		
        animatorDeltaPostion = animator.deltaPosition;
    }

	///////////////////////////////////////////////////////////////////////////
	//
	// hud
	//
	///////////////////////////////////////////////////////////////////////////
	public HudTarget hudTarget;
	/// <summary>
	/// Returns null when there is no HudTarget or it has not made its object yet; CheckHudPanel
	/// waits on this.
	/// </summary>
	public GameObject hudPanelObj { get{
			if( hudTarget == null){return null;}
			return hudTarget.hudObj;
		}}
	public void AddFloatingText(string text, int styleIndex) {
		if (hudTarget != null && hudTarget.hudPanel != null) {
			hudTarget.hudPanel.AddFloatingText (text, styleIndex);
		}
	}

	CharacterController _characterController;
	public void InitCharacterController(float radius, Vector3 center) {
		_characterController.radius = radius;
		_characterController.center = center;
	}

	// unit effect
	public void AcquireHightLight() {
		PPEffectTarget target = gameObject.AddMissingComponent<PPEffectTarget> ();	// highlight permanent effect while alive
		target.lifetime = -1;
		target.effectType = PPEffectTarget.EffectTypes.Highlight;
	}
	public void ClearPPEffect() {	// remove added pp effect
		PPEffectTarget target = gameObject.GetComponent<PPEffectTarget> ();
		if (target != null) {
			// The component is kept, but its effect type is set to None.
			target.lifetime = -1;
			target.effectType = PPEffectTarget.EffectTypes.None;
		}
	}
	// animation playing
	public void CallSpell(string stateName) {
		StartCoroutine (Casting (stateName));
	}
	/// <summary>
	/// Crossfades instantly on layer 0 from normalized time 0. The loop ends the first frame layer
	/// 0 is no longer in stateName, and Lua then gets "CastEnd" with the state name.
	/// </summary>
	IEnumerator Casting(string stateName) {
		animator.CrossFade (stateName, 0, 0, 0);
		yield return null;	// start a little time
		while (animator.GetCurrentAnimatorStateInfo (0).IsName(stateName)) {
			yield return null;
		}

		LuaSystem.Instance ().CacheCall ("BehaviourManager.CheckUnitMessage", new object[] {
			instanceId,
			"CastEnd",
			stateName
		});
	}
	public void CallAppear(string stateName) {
		StartCoroutine (Appearing (stateName));
	}
	/// <summary>
	/// Works like Casting, but uses the two-argument CrossFade and reports "AppearEnd" with an
	/// empty parameter.
	/// </summary>
	IEnumerator Appearing(string stateName) {
		animator.CrossFade(stateName, 0);
		yield return null;	// start a little time
		while (animator.GetCurrentAnimatorStateInfo (0).IsName(stateName)) {
			yield return null;
		}

		LuaSystem.Instance ().CacheCall ("BehaviourManager.CheckUnitMessage", new object[] {
			instanceId,
			"AppearEnd",
			string.Empty
		});
	}

    /// <summary>
    /// Returns false when there is no animator; layerindex defaults to the base layer.
    /// </summary>
    public bool IsCurrrentAnimationName(string statename,int layerindex = 0)
	{
        if (animator == null)
            return false;

		if(animator.GetCurrentAnimatorStateInfo(layerindex).IsName(statename))
		{
			return true;
		}
		return false;
	}

    public void SetHudTargetHeight(float height)
    {
        if (hudTarget != null)
        {
            // The offset is read into a local, its y is changed and it is assigned back, so only
            // the height changes.
            var offset = hudTarget.offset;
            offset.y = height;
            hudTarget.offset = offset;
        }
    }
}
