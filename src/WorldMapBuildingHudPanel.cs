/*
 * Shows the label over a chapter building on the world map: its name, a progress slider with a
 * percentage, a lock icon and an arrow for the newest chapter. Start waits for the main player,
 * then binds the building from the hud target and renames the object. Each enable starts a
 * coroutine that waits for a hud target and asks Lua for chapter scores to choose the locked,
 * in-progress or newest look. Update keeps the label visible and records the main warrior's
 * position for the arrow.
 */
using UnityEngine;
using System.Collections;

/**
 * 城建界面的提示
 */
public class WorldMapBuildingHudPanel : HudPanelLogic
{
	public UILabel nameLabel;
	public UITexture texIcon;
	public GameObject goArrow;
	public GameObject sub;
    public GameObject objlock;
    public UISlider slider;
	public UILabel lblprogress;
	
	private TweenAlpha alphaTweener;
	private WorldMapBuilding cityBuilding;
	
	private Vector3 lastMainWarriorPosition = Vector3.zero;
	
	/// <summary>
	/// Chapter 0's score is cached in a static field shared by all instances. A cached value of 0
	/// or below makes the next enable ask Lua again.
	/// </summary>
	private static int firstchapterScore = -1;
	
	public string luaFunction
	{
        get
        {
            return cityBuilding.luaFunction;
        }
        set
        {
            cityBuilding.luaFunction = value;
        }
	}

	private void Awake() 
	{
		// Creates an alpha tween from the current alpha to 0 over one second and disables it, so
		// it plays only when FadeOut starts it.
		alphaTweener = TweenAlpha.Begin(gameObject, 1.0f, 0.0f);
		alphaTweener.enabled = false;
	}
	
	private IEnumerator Start ()
	{
		while(Player.mainPlayer == null)
		{
			yield return null;
		}
		disableIfInvisible = false;
		cityBuilding = hudTarget.hudPanelParam as WorldMapBuilding;
		if(cityBuilding == null || Player.mainPlayer == null)
		{
			yield break;
		}
		nameLabel.text = cityBuilding.buildingName;
        gameObject.name = "WorldMapBuildingHudPanel" + cityBuilding.idWorldMap;
    }
	
	private IEnumerator OnEnableCoroutine ()
	{
		while(hudTarget == null)
		{
			yield return null;
		}
        if (firstchapterScore <= 0)
        {
            firstchapterScore = (int)(double)LuaSystem.Instance().CacheCall("GetChapterScore", new System.Object[] { 0 })[0];
        }
        // After the wait, this coroutine reads cityBuilding, which Start assigns. When the first
        // chapter has no score, only buildings with an id below 1 show an empty bar and the arrow;
        // every other building shows the lock.
        if (firstchapterScore == 0)
        {
            if (cityBuilding.idWorldMap >= 1)
            {
                goArrow.SetActive(false);
                objlock.SetActive(true);
                slider.gameObject.SetActive(false);
            }
            else
            {
                objlock.SetActive(false);
                slider.gameObject.SetActive(true);
                slider.value = 0;
                lblprogress.text = "0%";
                goArrow.SetActive(true);
            }
            yield break;
        }
        // Lua numbers arrive as double and are cast down to int or float here.
        int nScore = (int)(double)LuaSystem.Instance().CacheCall("GetChapterScore", new System.Object[] { cityBuilding.idWorldMap })[0];
		LuaInterface.LuaTable  tblCampaignData = TemplateLuaData.GetCampaignTemplateData(cityBuilding.idWorldMap);
		if (nScore > 0)
        {
			// The total defaults to 30 when the campaign template is missing. For example, a score
			// of 15 out of 30 gives a slider value of 0.5 and the label "50%".
			float starTotal = 30;
			if(tblCampaignData != null)
			{
				starTotal = (float)(double)tblCampaignData["starTotal"];
			}
            objlock.SetActive(false);
            slider.gameObject.SetActive(true);
            slider.value = nScore / starTotal;
            // The percentage is truncated, so a slider value of 0.999 shows "99%".
            lblprogress.text = ((int)(slider.value * 100)).ToString() + "%";
        }
        else
        {
            objlock.SetActive(true);
            slider.gameObject.SetActive(false);
            goArrow.SetActive(false);
        }
        // The newest chapter overrides the states above to show the arrow and the bar, except when
        // its lvlimit is 200, where it shows the lock instead.
        if ((bool)LuaSystem.Instance().CacheCall("IsNewlyChapter", new System.Object[] { cityBuilding.idWorldMap })[0])
		{
			goArrow.SetActive(true);
            objlock.SetActive(false);
            slider.gameObject.SetActive(true);
			
			if(tblCampaignData != null)
			{
				float levelLimit = (float)(double)tblCampaignData["lvlimit"];
				if( (int)levelLimit == 200)
				{
					objlock.SetActive(true);
					goArrow.SetActive(false);
					slider.gameObject.SetActive(false);
				}
			}
        }
		else
		{
			goArrow.SetActive(false);
		}
	}
	
	private void OnEnable ()
	{
		StartCoroutine(OnEnableCoroutine());
	}

	public override void Update ()
	{
		base.Update();
		
		// Both branches call Show, so the label stays visible whether or not the target is inside
		// the viewport.
		Vector3 viewPoint = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());
		
		if(viewPoint.x < 1.0f && viewPoint.x > 0.0f && viewPoint.y < 1.0f && viewPoint.y > 0.0f)
		{
			Show();
		}
		else
		{
			Show();
		}
		
		// Stored for ComputeArrow, which measures the arrow's direction from the main warrior's
		// screen position.
		lastMainWarriorPosition = CityWarriorController.warriorPosition;
	}
	
	private void FadeOut()
	{
		// The fade starts only from full opacity with the tween idle, so repeated calls do not
		// restart it.
		if(alphaTweener.value == 1.0f && alphaTweener.enabled == false)
		{
			alphaTweener.enabled = true;
			alphaTweener.ResetToBeginning();
			alphaTweener.PlayForward();			
		}
	}
	
	private void Show()
	{
		// Any partial fade is stopped and rewound, which restores the tween's starting alpha.
		if(alphaTweener.value != 1.0f)
		{
			alphaTweener.enabled = false;
			alphaTweener.ResetToBeginning();	
		}
	}
	
	private void ComputeArrow()
	{
		if(goArrow == null || !goArrow.activeSelf)
		{
			return;
		}
		
		Vector3 vecTarget = gameCamera.WorldToScreenPoint(hudTarget.GetHudWorldPosition());
		// A point behind the camera has a negative z and mirrored screen coordinates. Reflecting x
		// and y across the screen keeps the arrow pointing toward the target.
		if(vecTarget.z < 0)
		{
			vecTarget.x = Screen.width - vecTarget.x;
			vecTarget.y = Screen.height - vecTarget.y;
		}
		
		Vector3 vecMain = gameCamera.WorldToScreenPoint(lastMainWarriorPosition);
		Vector3 delta = (vecTarget - vecMain).normalized;
		// When delta.x is 0, which includes the case where both points coincide, the arrow keeps
		// its previous rotation.
		if(delta.x == 0.0f)
		{
			return;
		}
		float theta = Mathf.Atan2(delta.y, delta.x);
		
		// Radians become degrees around z, and 90 is subtracted so that a rotation of 0 means
		// pointing up. For example, a target straight to the right gives theta 0 and a rotation of
		// -90; a target straight up gives 90 - 90 = 0.
		Vector3 eulerAngle = Vector3.forward * 180/Mathf.PI * theta;
		eulerAngle.z -= 90;
		goArrow.transform.localRotation = Quaternion.Euler(eulerAngle);
	}
	
	/**
	 * Debug: 根据场景中真实物品boundBox为其添加梯台
	 */ 
	[ContextMenu("Execute")]
	public BoxCollider AddTestCollider()
	{
        // Maps the building collider's center and one corner through the game camera's viewport
        // and the UI camera into this panel's local space. The center-to-corner span is doubled to
        // give the size.
        BoxCollider testCollider = NGUITools.AddMissingComponent<BoxCollider>(gameObject);

		// If the building has no BoxCollider, the method returns null, but the collider added
		// above stays on the object.
		BoxCollider buildingCollider = cityBuilding.GetComponent<BoxCollider>();
		if(buildingCollider == null)
		{
			return null;
		}
		Vector3 p1;
		Vector3 p2;
		p1 = gameCamera.WorldToViewportPoint(cityBuilding.transform.TransformPoint(buildingCollider.center));
		p2 = gameCamera.WorldToViewportPoint(cityBuilding.transform.TransformPoint(buildingCollider.center +
                                                buildingCollider.size*0.5f));
        p1 = transform.InverseTransformPoint(uiCamera.ViewportToWorldPoint(p1));
		p2 = transform.InverseTransformPoint(uiCamera.ViewportToWorldPoint(p2));
		
		testCollider.center = new Vector3(p1.x, p1.y, 0);
		Vector3 delt = (p2 - p1) * 2;
		delt.z = 0;
		testCollider.size = delt;
		testCollider.enabled = false;
		
        return testCollider; 
    }
}
