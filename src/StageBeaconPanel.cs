/*
 * Off-screen pointer for stage combat. Each frame Update asks CheckTarget for a source and target
 * transform: the active warrior and its next auto objective or, in PvE, the nearest monster. The
 * root is hidden when there is none, when the first two seconds after Start have not passed, or
 * when the target is horizontally on screen. Otherwise UpdatePanelPosition rotates the arrow
 * toward the target and pins the panel to the viewport edge, inset by half its size. self and
 * target are set only by CheckTarget and read by the later steps.
 */
using UnityEngine;
using System.Collections;

public class StageBeaconPanel : PanelLogic {

	public GameObject goRoot;
	public GameObject goArrow;

	/// <summary>
	/// Search radius passed to FindNearestMonster.
	/// </summary>
	const float maxRadius = 9999f;
	/// <summary>
	/// Degrees subtracted from the direction angle before it is applied to the arrow, and one of
	/// the values FixAngle snaps to.
	/// </summary>
	const float norArrow = 90f;

	Transform self;
	Transform target;

	public float uiHeight = 200f;
	public float uiWidth = 200f;

	private bool canShow;
	private float showDelay = 2f;

	protected override void OnOpen()
	{
		goRoot.SetActive (false);
	}
	
	protected override void OnClose()
	{

	}
	
	/// <summary>
	/// Fails while paused, while the bottom panel's GoGoGo object is active, or with neither a PvE
	/// nor a GvE controller. PvE falls back to the nearest monster when there is no next objective
	/// or the objective's unit is dead, while GvE gives up in both cases.
	/// </summary>
	bool CheckTarget()
	{
		if(FightMgr.pause)
		{
			return false;
		}
		if(PveFightBottomPanel.instance != null && PveFightBottomPanel.instance.GoGoGo.gameObject.activeSelf)
		{
			return false;
		}

		ControllerPvE pve = ControllerPvE.Instance;
		ControllerGvE gve = ControllerGvE.Instance;
		if(pve == null && gve == null)
		{
			return false;
		}
		if(pve != null)
		{
			if(pve.activeWarrior == null || pve.AutoObjectiveMgr == null)
			{
				return false;
			}
			AutoObjective obj = pve.AutoObjectiveMgr.GetNext ();
			if (obj == null)
			{
				GameUnit monster = pve.activeWarrior.FindNearestMonster (maxRadius);
				if(null == monster)
				{
					return false;
				}
				if(monster is Creature){
					Creature mc = monster as Creature;
					if(mc.isInPreLoader)
						return false;
				}
				// The fallback is also refused when the warrior itself lies left of the viewport,
				// at x below 0.
				Vector3 v = Camera.main.WorldToViewportPoint (pve.activeWarrior.transform.position);
				if(v.x < 0)
					return false;
				self = pve.activeWarrior.transform;
				target = (monster as GameUnit).transform;
				return true;
			}
			GameUnit gu = obj.gameObject.GetComponent<GameUnit>();
			if(gu != null && gu.isDead)
			{
				GameUnit monster = pve.activeWarrior.FindNearestMonster (maxRadius);
				if(null == monster)
				{
					return false;
				}
				if(monster is Creature){
					Creature mc = monster as Creature;
					if(mc.isInPreLoader)
						return false;
				}
				Vector3 v = Camera.main.WorldToViewportPoint (pve.activeWarrior.transform.position);
				if(v.x < 0)
					return false;
				self = pve.activeWarrior.transform;
				target = (monster as GameUnit).transform;
				return true;
			}
			self = pve.activeWarrior.transform;
			target = obj.transform;
		}else
		{
			if(FightMgr.Instance.activeWarrior == null || gve.AutoObjectiveMgr == null)
			{
				return false;
			}
			AutoObjective obj = gve.AutoObjectiveMgr.GetNext ();
			if (obj == null)
			{
				return false;
			}
            GameUnit gu = obj.gameObject.GetComponent<GameUnit>();
            if (gu != null && gu.isDead)
            {
                return false;
            }
			self = FightMgr.Instance.activeWarrior.transform;
			target = obj.transform;
		}

		return true;
	}

	private void Start()
	{
		canShow = false;
		StartCoroutine (SetCanShow());
	}


	IEnumerator SetCanShow()
	{
		yield return new WaitForSeconds(showDelay);
		canShow = true;
	}

	private void Update()
	{
		if (Camera.main == null || !CheckTarget() || !canShow)
		{
			goRoot.SetActive(false);
			return;
		}
		Vector3 screenPos = Camera.main.WorldToViewportPoint(target.position);
		//发现如果在屏幕内的话,还是箭头所表现的方向为坐上角,但其实实际方向是特定的,所以才
		if (screenPos.x > 0.0f && screenPos.x < 1.0f)
        {
			goRoot.SetActive(false);
		}else
		{
			UpdatePanelPosition(screenPos);
		}
	}

	void UpdatePanelPosition(Vector3 pos)
	{
		goRoot.SetActive(true);
		ComputeArrow (pos);
		// Viewport coordinates of a point behind the camera come out mirrored, so both axes are
		// flipped; x 1.3 becomes -0.3.
		if (pos.z < 0)
		{
			pos.x = 1- pos.x;
			pos.y = 1 - pos.y;
		}
		if (pos.x > 1.0f || pos.x < 0f || pos.y > 1.0f || pos.y < 0)
        {
			Vector2 pp;
            if (UIUtility.GetViewportSidePoint(new Vector2(pos.x, pos.y), out pp))
            {
                pp.x = Mathf.Clamp01(pp.x);
                pp.y = Mathf.Clamp01(pp.y);

                //修正位置
                Vector2 viewportBorder = new Vector2(uiWidth / UIUtility.DEV_SCREEN_WIDTH / 2, uiHeight / (UIUtility.DEV_SCREEN_WIDTH * 9 / 16) / 2);

                // A clamped edge point is moved inward by half the widget size in viewport units,
                // using a 16:9 height derived from DEV_SCREEN_WIDTH; with uiWidth 200 and a width
                // of 1280 that is 200/1280/2, about 0.078.
                if (pp.x == 0)
                {
                    pp.x = pp.x + viewportBorder.x;
                }
                else if (pp.x == 1)
                {
                    pp.x = pp.x - viewportBorder.x;
                }

                if (pp.y == 0)
                {
                    pp.y = pp.y + viewportBorder.y;
                }
                else if (pp.y == 1)
                {
                    pp.y = pp.y - viewportBorder.y;
                }

                //Set back to pos
                pos.x = pp.x;
                pos.y = pp.y;
            }
        }

		Camera uiCamera = UIUtility.GetCamera();
		pos.z = -uiCamera.transform.localPosition.z;


		transform.position = uiCamera.ViewportToWorldPoint(pos);
		pos = transform.localPosition;
		// The local position is floored to whole units, and in x-only mode y is forced to 0.
		pos.x = Mathf.FloorToInt(pos.x);
		pos.y = Mathf.FloorToInt(pos.y);
        if (GameMode.IsXOnly())
        {
            pos.y = 0;
        }
        transform.localPosition = pos;
	}

	void ComputeArrow(Vector3 pos)
	{
		if (goArrow == null || !goArrow.activeSelf) {
			return;
		}
		Vector3 v = Camera.main.WorldToScreenPoint (target.transform.position);
		// Screen coordinates behind the camera are reflected across the screen size before the
		// direction is taken.
		if (v.z < 0)
		{
			v.x = Screen.width-v.x;
			v.y = Screen.height-v.y;
		}
		Vector3 s = Camera.main.WorldToScreenPoint (self.transform.position);
		Vector3 vn =  (v - s).normalized;
		// A direction with zero x keeps the arrow's previous rotation.
		if(vn.x == 0)
			return;
		// Atan2 measures from +x, so a target straight above gives 90 degrees, which becomes 0
		// after the offset.
		float a1 = Mathf.Atan2(vn.y, vn.x);
		Vector3 target1 = Vector3.forward * Mathf.Rad2Deg * a1;
		target1.z -= norArrow;

        //在侧版横板的时候这样修改
        if (GameMode.IsXOnly())
        {
            target1 = FixAngle(target1);
        }
        goArrow.transform.localRotation = Quaternion.Euler(target1);
	}
    /// <summary>
    /// Snaps the arrow to two poses for x-only mode. A direction of -170 degrees becomes -260 after
    /// the offset and snaps to -90, while a direction of 0 becomes -90 and snaps to 90.
    /// </summary>
    Vector3 FixAngle(Vector3 rot)
    {
        Vector3 n = rot;
        //方向不对
        n.z = n.z > float.Epsilon ? (n.z > 180  ? -90 : norArrow) : (n.z < -180 ? -90 : norArrow); 
        return n;
    }
}
