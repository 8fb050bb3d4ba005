/*
 * Pause overlay for a running level. Opening it picks the PK-battle layout or the normal one and,
 * outside multiplayer and world-boss levels, pauses the current level; closing resumes under the
 * same two checks, so they must stay matched or a level can be left paused. The buttons continue,
 * restart after confirmation, abort by a route chosen from the level kind, or walk toward a nearby
 * position through Lua.
 */
using UnityEngine;

public class LevelPausedPanel : PanelLogic {

	public GameObject objNormal;
	public GameObject objPkBattle;
    public GameObject objHideInMime;
    public UILabel lblExpRemain;

	protected override void OnOpen()
	{
		
		if(ControllerPKBattle.Instance != null)
		{
			if(objNormal != null)
			{
				objNormal.SetActive(false);
			}
			if(objPkBattle != null)
			{
				objPkBattle.SetActive(true);
			}
            if(lblExpRemain != null)
            {
                // The Lua call returns an array whose first element is used as the label text; a
                // non-string there gives null.
                var ret = LuaSystem.Instance().CacheCall("CWorldBattleMgr.GetExpReaminText");
                string txt = ret[0] as string;

                lblExpRemain.text = txt;
            }
            if(objHideInMime != null)
            {           
                // Shown only when the PK battle is neither a mime war nor a 3v3 level.
                objHideInMime.SetActive(!ControllerPKBattle.Instance.isInMimeWar && !ControllerPKBattle.Instance.Is3v3Level);
            }

		}else
		{
			if(objNormal != null)
			{
				objNormal.SetActive(true);
			}
			if(objPkBattle != null)
			{
				objPkBattle.SetActive(false);
			}
		}

        // Multiplayer and world-boss levels keep running while the panel is open.
        if (LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
        if (LevelWorldBoss.current != null)
        {
            return;
        }
		

		LevelLoader.Instance.CurLevel.Pause();
	}
	
	protected override void OnClose()
	{
        if (LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
        if (LevelWorldBoss.current != null)
        {
            return;
        }
		LevelLoader.Instance.CurLevel.Resume();
	}	

	/// <summary>
	/// Returns early when the quick-click check with a 0.5 second window reports true, so a burst
	/// of taps does not hide the panel repeatedly.
	/// </summary>
	public void OnClickContinue()
	{
		//防止点击过快程序强退
		if(LuaHelp.CheckQuickClickTime(0.5f))
		{
			return;
		}
		UIUtility.HidePanel("LevelPausedPanel");
	}

	public void OnClickRestart()
	{
		MessageBoxPanel.Show(GameLocalization.GetValue("ui_stage_restart"), string.Empty, MessageBoxButtonTypes.YesNo, delegate(MessageBoxResultTypes result) {
			if(result == MessageBoxResultTypes.Yes)
			{
				UIUtility.HidePanel("LevelPausedPanel");
				// The panel is hidden before the level is torn down with the Retry leave type.
				LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Retry);
			}
		});
	}

	/// <summary>
	/// World-boss and PK battles, and club stages, leave without a confirmation box; every other
	/// level asks first.
	/// </summary>
	public void OnClickAbort()
	{
		//请求撤退
		if (LevelWorldBoss.current != null || ControllerPKBattle.Instance != null)
		{
			UIUtility.HidePanel("LevelPausedPanel");
			// The continue script runs before the abort script, in this order.
			LuaSystem.Instance().RunScript("ContinueBattle()");
			LuaSystem.Instance().RunScript("OnClickAbort()");
		}
        else if (LevelClubStage.current != null)
        {
            UIUtility.HidePanel("LevelPausedPanel");
            // Club stages leave by sending a quit message with the main player's id instead of
            // running the Lua abort scripts.
            msg.MsgClubStage msg = new msg.MsgClubStage();
            msg.CreateClubStageQuit(Player.mainPlayer.pid);
            msg.SendMsg();
        }
		else 
		{ 
			MessageBoxPanel.Show(GameLocalization.GetValue("ui_stage_abort"), string.Empty, MessageBoxButtonTypes.YesNo, delegate(MessageBoxResultTypes result) {
				if(result == MessageBoxResultTypes.Yes)
				{
					// The fight pause flag is cleared before any leave path runs.
					FightMgr.pause = false;
					if(LevelWorldStage.current != null)
					{
						LuaSystem.Instance().RunScript("OnQuitWorldStage()");
						UIUtility.HidePanel("LevelPausedPanel");
					}else
					{
                        // In multiplayer GvE levels a quit message goes out first, and the code
                        // then still falls through to the usual abort path.
                        if (LevelBase.IsMultiPlayerLevel())
                        {
                            if (FightMgr.Instance != null && ControllerGvE.Instance != null)
                            {
                                msg.MsgGvE msgEvent = new msg.MsgGvE();
                                msgEvent.CreateGvEQuit(Player.mainPlayer.pid);
                                msgEvent.SendMsg();   
                            }
                        }						
						// A guard script flagged isTDStage ends through CallTDFinish(false) and
						// returns, leaving the panel shown and the Lua abort scripts unrun.
						if(LevelScript.Instance is LevelGuardScript)
						{
							LevelGuardScript levelGuardScript = LevelScript.Instance as LevelGuardScript;
							if(levelGuardScript.isTDStage)
							{
								levelGuardScript.CallTDFinish(false);
								return;
							}
						}

						UIUtility.HidePanel("LevelPausedPanel");
						LuaSystem.Instance().RunScript("ContinueBattle()");
						LuaSystem.Instance().RunScript("OnClickAbort()");
					}
				}
			});
		}
	}

	public void OnClickGo()
	{
		//点击前往功能
		if(FightMgr.autoObjectiveWorking)
		{
            // While auto-objective movement is working, a message is shown and the walk request is
            // refused.
            MessageBoxPanel.ShowMessage(TemplateLuaData.GetMessageFromLua("WB_IsHangUp"), false);
			return;
		}
		if(FightMgr.Instance.activeWarrior == null){
			return;
		}
		Vector3 currentPos = FightMgr.Instance.activeWarrior.transform.position;
		// The active warrior's world position is passed as three floats to the Lua walk routine.
		LuaSystem.Instance ().CacheCall ("CWorldBattleMgr.WalkToNearPos", currentPos.x, currentPos.y, currentPos.z);
		UIUtility.HidePanel("LevelPausedPanel");
	}
	
}
