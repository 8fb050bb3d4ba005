/*
 * Relays EasyJoystick drag events to the loaded main warrior as run, face or move commands. The
 * stick axis is rotated by yAngle into a world-space velocity. Static members hold a single
 * Instance and let other code ask whether the stick may show, is shown or is being dragged, and
 * read the current direction. Awake stores Instance and deactivates the object, so the event
 * handlers added in OnEnable only run while the stick is visible. OnWarriorLoaded must run before
 * SetVisible can show it. Setting either hide flag to true also clears IsStart, ending any drag
 * state.
 */
using UnityEngine;
using System.Collections;

public class KofJoystickEvent : MonoBehaviour
{
	/// <summary>
	/// Started at 0.08 s in Awake and restarted at 0.5 s each time a new velocity is sent. While
	/// the direction stays the same, a tick of this timer is the only thing that resends it.
	/// </summary>
	private CTimer mTimer = new CTimer();

    public Warrior activeWarrior;
    /// <summary>
    /// Holds the raw stick axis, overwritten with the remapped axis during the sea activity, and
    /// zeroed when a drag ends.
    /// </summary>
    Vector2 CurMoveDirection = Vector2.zero;
    bool IsStart;
    /// <summary>
    /// When false, a move still updates CurMoveDirection and curVelocity but sends no run command.
    /// Battle spell face/move handling comes before this check.
    /// </summary>
    public static bool IsEnableControl = true;
    private EasyJoystick joyStick = null;
    Vector3 curVelocity = Vector3.zero;
    /// <summary>
    /// Camera yaw in degrees. The axis is rotated by -yAngle, e.g. yAngle 90 with axis (0,1) gives
    /// x = 0·0 − 1·(−1) = 1, z = 0·(−1) + 1·0 = 0, so velocity (1,0,0).
    /// </summary>
    public float yAngle = 0f;
    public static KofJoystickEvent Instance { get; protected set; }
    /// <summary>
    /// Last velocity passed to RunAtDirByJoystick, compared on each move to skip identical repeats.
    /// </summary>
    Vector3 vOldDir = Vector3.zero;
    private static bool _isForceHide = false; //是否是强制隐藏
	private static bool _isActionHide = false; //是否是正在受击隐藏
	
    void Awake()
    {
        Instance = this;
        // The first child must carry the EasyJoystick. The object starts inactive until SetVisible
        // shows it and survives scene loads.
        joyStick = transform.GetChild(0).GetComponent<EasyJoystick>();
        gameObject.SetActive(false);
        DontDestroyOnLoad(this);
        mTimer.StartUp(0.08f);
    }

    static public bool isForceHide
    {
        get { return _isForceHide; }
        set
        {
            _isForceHide = value;
            if (_isForceHide)
            {
                Instance.IsStart = false;
            }
        }
    }
	static public bool isActionHide
	{
		get{ return _isActionHide;}
		set
		{
			_isActionHide = value;
			if(_isActionHide)
			{
				Instance.IsStart = false;
			}
		}
	}
    /// <summary>
    /// Returns false with no instance or warrior, while loading, or while either hide flag is set.
    /// In the city, more than one panel on PanelStack, or being in HOME or REP, also hides it. In
    /// other scenes one or more panels hides it, with or without a world boss.
    /// </summary>
    static public bool IsCanShow()
    {
        if (Instance == null || Instance.activeWarrior == null)
        {
            return false;
        }

        if (LoadingPanel.isLoading)
        {
            return false;
        }

        if (isForceHide)
        {
            return false;
        }
		if(isActionHide)
		{
			return false;
		}        
		
        if (Scene.entry == Scene.CITY_ID)//主城
        {
            if (PanelStack.Count > 1)
            {
                return false;
            }
            if (LevelCityMgr.inwhere == LEVEL_CITY.HOME || LevelCityMgr.inwhere == LEVEL_CITY.REP)
            {
                return false;
            }            
        }
        else
        {
            if (LevelWorldBoss.current != null)
            {
                if (PanelStack.Count >= 1)
                {
                    return false;
                }
            }
            else
            {
                if (PanelStack.Count >= 1)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static bool IsShow()
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.gameObject.activeSelf;
    }

    public static void SetVisible(bool bShow)
    {
        if (Instance == null)
        {
            return;
        }

		// In the HANGHAI game type, these two scenes force the stick active whatever bShow is,
		// even with no warrior.
		if (GameConfig.Instance != null && GameConfig.Instance.gameType == GameConfig.GameType.HANGHAI)
        {
			if (Scene.entry == 900003 || Scene.entry == 900005)
			{
				Instance.gameObject.SetActive(true);
				return;
			}
        }
		
        if (Instance.activeWarrior == null)
        {
            return;
        }
		    			
        // Toggles only on an actual change, so ResetPosition runs once per show rather than on
        // every call.
        if (Instance.gameObject.activeSelf != bShow)
        {
            Instance.gameObject.SetActive(bShow);
            if (bShow)
            {
                if (Instance.joyStick)
                {
                    Instance.joyStick.ResetPosition();
                }
            }
        }
    }
    
    //主角加载好，引用到摇杆控制器里
    public static void OnWarriorLoaded(Warrior MainRole)
    {
        if (Instance == null)
        {
            return;
        }
        //主角加载好，把当前的主角作为摇杆控制的对象
        if (Instance != null && MainRole != null)
        {
            // City scenes use the UserDefined dynamic area and every other scene uses Battle.
            if (Scene.entry == Scene.CITY_ID)//进入主城
            {
                Instance.joyStick.area = EasyJoystick.DynamicArea.UserDefined;
            }
            else
            {
                Instance.joyStick.area = EasyJoystick.DynamicArea.Battle;
            }
            Instance.activeWarrior = MainRole;
            // Starts a newly loaded warrior from rest, with no drag in progress and no hit-hide
            // left over.
            Instance.IsStart = false;            
            KofJoystickEvent.isActionHide = false;
            Instance.joyStick.OnSceneLoaded();
        }
        else
        { 
            //摇杆上面的控制UI隐藏
            Instance.gameObject.SetActive(false);
        }
    }

    public static bool IsWorking()
    {
        if (Instance != null)
        {
            // True only while a drag is in progress and the object is active.
            return Instance.IsStart && IsShow();
        }
        return false;
    }

    public static Vector2 Dir()
    {
        if (Instance != null)
        {
            return Instance.CurMoveDirection;
        }
        return Vector2.zero;
    }

    public static Vector3 VelocityDir()
    {
        if (Instance != null)
        {
            return Instance.curVelocity;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Checks the component's enabled flag, not whether the object is active.
    /// </summary>
    public static bool IsEnable()
    {
        return Instance != null && Instance.enabled;
    }


    void OnEnable()
    {
        EasyJoystick.On_JoystickStart += On_JoystickStart;
        EasyJoystick.On_JoystickMove += On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickStart -= On_JoystickStart;
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }
    /// <summary>
    /// Removing handlers that OnDisable already removed has no effect, so this repeat is harmless.
    /// </summary>
    void OnDestroy()
    {
        EasyJoystick.On_JoystickStart -= On_JoystickStart;
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }

    void On_JoystickStart(MovingJoystick move)
    {
        IsStart = true;
        if (move.joystickName == "Move_Turn_Joystick")
        {
        }
    }
    /// <summary>
    /// Coroutine that waits 0.1 s and stops the warrior only if no new drag has started in between.
    /// </summary>
    IEnumerator DelayStop()
    {
        yield return new WaitForSeconds(.1f);
        if (!IsStart)
        {
            if (activeWarrior != null)
            {
                activeWarrior.GetWarriorController().StopRun();
            }
        }
    }
    void On_JoystickMoveEnd(MovingJoystick move)
    {
        // Any joystick's end clears the drag state, but only Move_Turn_Joystick stops the run.
        IsStart = false;
        CurMoveDirection = Vector2.zero;
        if (move.joystickName == "Move_Turn_Joystick")
        {
            if (activeWarrior != null)
            {
                activeWarrior.GetWarriorController().StopRun();
            }
        }
        
    }
    void On_JoystickMove(MovingJoystick move)
    {
        if (activeWarrior == null)
        {
            return;
        }
        if (move.joystickName == "Move_Turn_Joystick")
        {
            CurMoveDirection = move.joystickAxis;
            // Starts as the unrotated axis. x and z are then replaced by the yAngle rotation, and
            // y stays 0.
            Vector3 velocity = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);
            velocity.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
            velocity.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);
            curVelocity = velocity;

			//战斗中内容
            if (!Scene.IsInCity())
            {
                if (FightMgr.pause)
                {
                    return;
                }

			    //技能施放中 只响应转向和移动效果
                if (activeWarrior.isSpellProcessing)
                {
                    if (activeWarrior.curNormalSpells != null && activeWarrior.timerJustFace.IsActive() && !activeWarrior.timerJustFace.IsTimeOut())
                    {
                        if (curVelocity.magnitude < 0.2f)
                        {
                            return;
                        }
                        activeWarrior.GetWarriorController().FaceTo(curVelocity);
                    }
                    if (activeWarrior.curNormalSpells != null && activeWarrior.timerJustMove.IsActive() && !activeWarrior.timerJustMove.IsTimeOut())
                    {
                        if (curVelocity.magnitude < 0.2f)
                        {
                            return;
                        }
                        activeWarrior.GetWarriorController().MoveTo(curVelocity);
                    }
                    return;
                }
            }
            if (!IsEnableControl)
            {
                return;
            }
            if (LevelSeaScript.Instance != null && LevelSeaScript.Instance.cameraController != null) // 吃鱼活动中
            {
                // Sideways or backward stick input (y ≤ 0) is ignored in the sea activity.
                if (CurMoveDirection.y <= 0) // 前进方向；
                {
                    return;
                }
				//做一个非线型映射，向上加速，横向的作用程度减低
				float sumRocker = CurMoveDirection.magnitude;
				if (Mathf.Abs(CurMoveDirection.x) >= LevelSeaScript.Instance.rotateXStartMin) // 横轴加速    手指动作灵敏度
				{
					float factor = Mathf.Abs(CurMoveDirection.x / CurMoveDirection.y);
					factor = Mathf.Clamp(factor, LevelSeaScript.Instance.rotateXSpeedMin, LevelSeaScript.Instance.rotateXSpeedMax);
					CurMoveDirection.x = Mathf.Abs(CurMoveDirection.y) * (CurMoveDirection.x > 0 ? 
						factor : -factor);				
				}
				else
				{
					 CurMoveDirection.x = 0;      // 处理一下 不合理的数据
				}
								
				if(CurMoveDirection.magnitude > 0)
				{
					// Rescales to the original stick length so only the angle changes. In the
					// example, (0.2,0.2) becomes about (0.583,0.583).
					CurMoveDirection *= sumRocker / CurMoveDirection.magnitude;
				}
                velocity.x = CurMoveDirection.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - CurMoveDirection.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
                velocity.z = CurMoveDirection.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + CurMoveDirection.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);
            }
            else
            {
                velocity.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
                velocity.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);
            }
            // Below 0.2 is a dead zone. Below 0.5 the vector is multiplied by 18, otherwise by 6,
            // e.g. length 0.3 becomes 5.4 and length 0.6 becomes 3.6.
            if (velocity.magnitude < 0.2f)
            {
                return;
            }
            if (velocity.magnitude < 0.5f)
            {
                velocity *= 18;
            }
            else
            {
                velocity *= 6f;
            }
			if(vOldDir != velocity)
			{
				activeWarrior.GetWarriorController().RunAtDirByJoystick(velocity);
				vOldDir = velocity;
				mTimer.StartUp( 0.5f );
			}
			else
			{
				//防止速度为0 的时候浮空，由于浮空会导致所有监听HashMoveTurn为true的 原地重转一圈，比较难看
				if(mTimer.IsActive() && mTimer.ToNextTime())
				{
					activeWarrior.GetWarriorController().RunAtDirByJoystick(velocity);		
				}	
			}
        }
    }

    /** 使当前摇杆失效一次
    **/
    public void DisableOnce() 
    {
        // Forwards to the joystick. Does nothing if no joystick was found in Awake.
        if(joyStick != null)
        {
            joyStick.DisableOnce();
        }
    }
}
