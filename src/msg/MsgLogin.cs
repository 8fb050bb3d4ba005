/*
 * Builds outgoing login, relogin and ready requests and handles the server's login replies. Each
 * Create method fills an MSG_ACTION_LOGIN_INFO and serializes it through ConvertStruct. Process
 * reads the reply's action code, tears down any running fight, and then either records the session
 * or routes into the shared failure path. That path closes the connection and notifies Lua,
 * optionally shows a localized message box, then waits for scene loading to settle before
 * returning to the login scene.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using msg;
using UnityEngine;

namespace msg
{
    public class MsgLogin : CMsg
    {
        // Used to prevent blocking at loading progress, necessary with SDK
        static CTimer maxTime = new CTimer();

        public bool CreateLogin(string strAccount, string strVerify)
        {
            // More than 64 characters in either string rejects the request before any message is
            // built; exactly 64 passes.
            if (strAccount.Length > 64 || strVerify.Length > 64)
                return false;

            MSG_ACTION_LOGIN_INFO login;

            login = new MSG_ACTION_LOGIN_INFO();
            login.msgHead.usType = (ushort)MsgType.ACTIVE;
            // The header size is the marshalled size of the whole struct, not of the strings
            // placed in it.
            login.msgHead.usSize = (ushort)Marshal.SizeOf(login);
            login.usAction = (ushort)LOGIN_CMD.LOGIN_CMD_LOGINGS;
            login.strAccount = strAccount;
            login.strVerify = strVerify;
            login.sceneEntry = Scene.entry;
            login.idserver = Player.mainPlayer.idServer;

            if (!base.ConvertStruct(login))
                return false;

            return true;
        }

        public bool CreateReLogin(string strAccount, string strVerify)
        {
            if (strAccount.Length > 64 || strVerify.Length > 64)
                return false;

            MSG_ACTION_LOGIN_INFO login;

            login = new MSG_ACTION_LOGIN_INFO();
            login.msgHead.usType = (ushort)MsgType.ACTIVE;
            login.msgHead.usSize = (ushort)Marshal.SizeOf(login);
            login.usAction = (ushort)LOGIN_CMD.LOGIN_CMD_RELOGINGS;
            login.strAccount = strAccount;
            login.strVerify = strVerify;
            login.sceneEntry = Scene.entry;
            login.idserver = Player.mainPlayer.idServer;

            if (!base.ConvertStruct(login))
                return false;

            return true;
        }

        public bool CreateReady(string strAccount, string strVerify)
        {
            if (strAccount.Length > 64 || strVerify.Length > 64)
                return false;

            MSG_ACTION_LOGIN_INFO login;

            // Unlike the login and relogin requests, sceneEntry and idserver are left at their
            // defaults here.
            login = new MSG_ACTION_LOGIN_INFO();
            login.msgHead.usType = (ushort)MsgType.ACTIVE;
            login.msgHead.usSize = (ushort)Marshal.SizeOf(login);
            login.usAction = (ushort)LOGIN_CMD.LOGIN_CMD_READY;
            login.strAccount = strAccount;
            login.strVerify = strVerify;

            if (!base.ConvertStruct(login))
                return false;

            return true;
        }

        public override void Process()
        {
            // Skips the two 16-bit header fields so the next read is the action code.
            ParseShort();
            ParseShort();
            LOGIN_CMD loginCmd = (LOGIN_CMD)ParseShort();

            switch (loginCmd)
            {
            case LOGIN_CMD.LOGIN_CMD_LOGINGS:
            {
					// Any active fight is torn down before the result byte is read, whatever the
					// outcome turns out to be.
					LeaveFight();
                    eLOGIN_RET ret = (eLOGIN_RET)ParseByte();
                    Int64 pid = ParseInt64();

					if (eLOGIN_RET.LOGIN_SUCCESS == ret)
                    {
                        // A non-positive pid skips storing the user ID and restoring the saved
                        // fight state, but the login still counts as successful.
                        if (pid > 0)
                        {
                            GameProcedure.SetUserID(pid);
                            FightMgr.ReadStateFromPrefs(pid.ToString());
                        }

						// isLogin already true means an earlier login succeeded, so this success
						// is treated as a reconnect: Lua and the walk manager are told before the
						// flag is set again.
						if (GameClient.isLogin == true)
						{
							LuaSystem.Instance().CacheCall("OnServerReLogin");
                            PlayerWalkManager.Instance().OnReconnect();
						}
						
						GameClient.isLogin = true;
						PlayerWalkManager.Instance().CheckLogin();
                    }
                    else
                    {
                        // Each known failure code maps to a localization key; a result outside
                        // these four takes no action.
                        if (eLOGIN_RET.LOGIN_FULL == ret)//服务器繁忙
                        {
                            OnLoginFail("error_login_full", "LOGIN_FULL");
						}
                        else if (eLOGIN_RET.LOGIN_ILLEGAL == ret)//非法用户
                        {
                            OnLoginFail("error_login_illegal", "LOGIN_ILLEGAL");
                        }
                        else if (eLOGIN_RET.LOGIN_REPEAT == ret)//重复登录
                        {
                            OnLoginFail("error_login_repeat", "LOGIN_REPEAT");
                        }
                        else if (eLOGIN_RET.LOGIN_OTHER == ret)//登录失败
                        {
                            OnLoginFail("error_login_other", "LOGIN_OTHER");
                        }
                    }
                    break;
                }
                case LOGIN_CMD.LOGIN_CMD_CLASH:
					LeaveFight();
					// A clash shows the message box and also logs out of the platform SDK once the
					// user dismisses it.
					OnLoginFail("error_206","LOGIN_CMD_CLASH", false, true);
                    break;
            }
        }

        public static void OnLoginFail(string errorcode, string error, bool hideTip = false, bool logoutSDK = false)
        {
            Debug.LogWarning("OnLoginFail:" + errorcode + "," + error);

			NetManager.Instance().Close();
			LuaSystem.Instance().CacheCall("OnLogout");

            // hideTip true skips the dialog; otherwise the return to login waits for the OK button
            // callback.
            if (hideTip)
            {
                StartLoginFail(logoutSDK);
            }
            else
            {
                MessageBoxPanel.Show(GameLocalization.GetValue(errorcode), string.Empty, MessageBoxButtonTypes.OK, (MessageBoxResultTypes result) => 
                {
                    StartLoginFail(logoutSDK);
                });
            }
        }

        public static void StartLoginFail(bool logoutSDK = false)
        {
            WebRequest.Clear();
            // Without a GameProcedure instance there is nothing to host the coroutine, so only the
            // web request queue is cleared.
            if (GameProcedure.Instance() != null)
                GameProcedure.Instance().StartCoroutine(OnLoginFailWait(logoutSDK));
        }

        static IEnumerator OnLoginFailWait(bool logoutSDK = false)
        {
            // Polls once per frame while a scene is loading and gives up when the timer started
            // with 6 expires, so a stuck load cannot hold the player away from the login scene
            // indefinitely.
            maxTime.StartUp(6f);
            while (!maxTime.IsTimeOut() && Scene.isLoading)
            {
                yield return null;
            }

            if (logoutSDK)
            {
                PlatformUtils.LogoutSDK();
            }

            // Loads the login scene only if it is not already the current entry.
            if (Scene.entry != Scene.LOGIN_ID)
                Scene.LoadScene(Scene.LOGIN_ID);
        }

		public void LeaveFight()
		{
			try
			{
				// Acts only when some fight controller or level is live; otherwise there is
				// nothing to leave.
				if(ControllerPK.Instance != null 
				   || ControllerGvE.Instance != null
				   || LevelWorldBoss.current != null
				   || LevelPKBattle.current != null
				   || ControllerClubStage.Instance != null)
				{
					// In a PK battle, the NPC talk panel and any open message box are closed
					// before leaving.
					if(LevelPKBattle.current != null)
					{
						if( UIUtility.IsPanelShowing(UIUtility.RESIDENT_SCREEN, "NPCTalkPanel"))
						{
							UIUtility.HidePanel(UIUtility.RESIDENT_SCREEN, "NPCTalkPanel");
						}
					
						if( MessageBoxPanel.IsShowing())
						{
							MessageBoxPanel.Hide();
						}
					}

					LuaHelp.LeaveFight((int)LevelBase.LeaveTypes.Leave);
				}
			}
			catch(Exception e)
			{
				// Errors are logged, not rethrown, so Process still goes on to read and handle the
				// login result.
				Debug.LogWarning("Login LeaveFight error:"  + e.ToString());
			}
			
		}
    }
}
