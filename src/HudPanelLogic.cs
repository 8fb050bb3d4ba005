/*
 * Keeps a HUD widget over a world-space target by projecting the target through the game camera
 * and converting the result into a UI camera position. Init registers the panel with a
 * HudPanelRoot, chooses the cameras and positions it once. After that, the root calls
 * OnUpdateVisibility each frame, which repositions the panel only while the target is visible and
 * sets the GameObject active from visibility and the hide flag.
 */
using UnityEngine;

public class HudPanelLogic : MonoBehaviour
{
	[HideInInspector]
	public HudTarget hudTarget;		// reference info
	[HideInInspector]
	public Camera uiCamera;
	[HideInInspector]
	public Camera gameCamera;

	[HideInInspector]
	public bool hide;					// whether hide this panel when OnEnable/OnDisable is called

	public bool staySideIfInvisible;	// whether stay at screen edge if invisible
	public float uiHeight; 				// will only take effect if staySideIfInvisible = true
	public float uiWidth; 				// will only take effect if staySideIfInvisible = true
	// whether disable the widget if invisible in game camera
	[HideInInspector]
	public bool disableIfInvisible = true; 		// will be set by code

	//effect
	public int  chatWidth;
	public int chatBgWidth = 0;
	public int chatBgHeight = 0;
	public GameObject objChatLabel;
	public GameObject objChatTween;
	public UIMultiLabel chatLabel;			//气泡文本
	public UISprite spriteChat;
	public GameObject emotionSprite;

	HudPanelRoot curHudRoot;
	Transform transformChatLabel;

	void OnDestroy()
	{
		curHudRoot = null;
	}

	public void Init(HudPanelRoot hudRoot, HudTarget hudTarget,Camera gameCamera = null, Camera uiCamera = null)
	{
		if(hudRoot == null) // cannot create any more HudPanels!
		{
			Destroy();
			return;
		}

		if(objChatLabel != null && chatLabel != null)
		{
			chatLabel.text = string.Empty;
			transformChatLabel = objChatLabel.transform;
		}

		// Registering adds the panel to the root's per-frame visibility pass.
		curHudRoot = hudRoot;
		hudRoot.AddHudPanel(this);

		this.hudTarget = hudTarget;
		this.gameCamera = gameCamera == null ? UIUtility.FindGameCamera() : gameCamera;
		this.uiCamera = uiCamera == null ? UIUtility.GetCamera() : uiCamera;

		UpdatePosition();
	}

	public void Destroy()
	{
		// delete self from HudPanelRoot
		if(curHudRoot != null)
		{
			curHudRoot.RemoveHudPanel(this);
		}
		Destroy (gameObject);
	}

	public void AddFloatingChat(string text)
	{
		if(!gameObject.activeSelf) 
		{
			return;
		}
		// The body also uses spriteChat and the label transform cached by Init, so both need to
		// exist.
		if(objChatLabel != null &&  chatLabel != null && string.IsNullOrEmpty(text) == false && emotionSprite != null)
		{
			Vector2 labelSize = Vector2.zero;

			chatLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			chatLabel.width = chatWidth;
			chatLabel.text = ChatHideTemplateData.ReplaceHideWords(text);
			chatLabel.ShowEmotionLabel(emotionSprite,chatWidth , false ,string.Empty);
			labelSize = chatLabel.RealSize;
			labelSize.x = chatLabel.RealSize.x;
			labelSize.y = chatLabel.RealSize.y;
			
			// The bubble is the measured label size plus fixed padding, and the label is shifted
			// left by half its width and up by its height; e.g. a 200x40 label with padding 20 and
			// 16 gives a 220x56 bubble and label position (-100, 40).
			spriteChat.width = (int)(labelSize.x + chatBgWidth);
			spriteChat.height = (int)(labelSize.y + chatBgHeight);
			transformChatLabel.localPosition = new Vector3((-labelSize.x) / 2, labelSize.y, 0f);
			
			LuaHelp.PlayAllGroupTween(objChatTween);
		}
	}

	public void AddFloatingText(string text, int styleIndex)
	{
		if(HudFloatingText.Instance != null)
		{
			HudFloatingText.Instance.AddFloatingText(gameObject, text, styleIndex);
		}
	}

	public void OnUpdateVisibility()
	{
		// With staySideIfInvisible set, this method neither moves the panel nor changes its active
		// state.
		if(staySideIfInvisible)
		{
			return;
		}

		if(gameCamera == null)
		{
			gameCamera = UIUtility.FindGameCamera();
			if(gameCamera == null)
			{
				return;
			}
		}

		if(hudTarget == null)
		{
			return;
		}

		Vector3 pos  = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());
		// Visible means in front of a perspective camera (any depth counts for an orthographic
		// one) and, when disableIfInvisible is set, strictly inside the viewport; viewport (0.5,
		// 1.2, 10) therefore counts as hidden.
		bool visible = ((gameCamera.isOrthoGraphic || pos.z > 0) && (!disableIfInvisible || (pos.x > 0 && pos.x < 1 && pos.y > 0 && pos.y < 1)));
		
		if(visible)
		{
			UpdatePosition();
		}

		if(gameObject != null)
		{
			gameObject.SetActive(visible && !hide);
		}
	}

	public virtual void Update()
	{
		
	}

	public void UpdatePosition()
	{
		if(gameCamera == null)
		{
			gameCamera = UIUtility.FindGameCamera();
			if(gameCamera == null)
			{
				return;
			}
		}

		if(hudTarget == null)
		{
			return;
		}

		Vector3 pos = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());

		if(pos.z < 0) // pos.z will be negative when target object is at back of camera
		{
			// A point behind the camera projects mirrored; flipping both axes around 0.5 (x 0.2
			// becomes 0.8) undoes that.
			pos.x = 1 - pos.x;
			pos.y = 1 - pos.y;
		}

		if(staySideIfInvisible)
		{
			if(pos.x > 1 || pos.x < 0 || pos.y > 1 || pos.y < 0) // invisible, stay at screen's side
			{
				Vector2 newPos;
				if(UIUtility.GetViewportSidePoint(new Vector2(pos.x, pos.y), out newPos))
				{
					// Half the widget size as a fraction of the design screen, with the design
					// height taken as width times 9/16; for a design width of 1280 and uiWidth 128
					// the x offset is 0.05, pulling the widget inward from the edge it is clamped
					// to.
					Vector2 offsetRate = new Vector2(uiWidth / UIUtility.DEV_SCREEN_WIDTH / 2, uiHeight / (UIUtility.DEV_SCREEN_WIDTH * 9 / 16) / 2);

					if(newPos.x == 0f)
					{
						newPos.x += offsetRate.x;
					} 
					else if(newPos.x == 1f)
					{
						newPos.x -= offsetRate.x;
					}
					if(newPos.y == 0f)
					{
						newPos.y += offsetRate.y;
					} 
					else if(newPos.y == 1f)
					{ 
						newPos.y -= offsetRate.y;
					}
					pos.x = newPos.x;
					pos.y = newPos.y;
				}
			}
		}
		
		// Depth is set to the UI camera's distance from its parent's z=0 plane, so the viewport
		// point lands on that plane.
		pos.z = -uiCamera.transform.localPosition.z;
		transform.position = uiCamera.ViewportToWorldPoint(pos);

		// make it Pixel Perfect
		pos = transform.localPosition;
		pos.x = Mathf.FloorToInt(pos.x);
		pos.y = Mathf.FloorToInt(pos.y);
		transform.localPosition = pos;
	}
}
