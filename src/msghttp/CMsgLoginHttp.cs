/*
 * Drives the login server's HTTP exchange. Requests are built by adding key-value pairs (message
 * type, action and action-specific fields) to the shared HttpManager. RequestLogin also sends; on
 * code 0 it parses the reply into a Player, makes it the main player and builds its cards, team
 * and properties, then starts the platform, chat and Lua login hooks. Process reads a reply's
 * action and stores any session id and user id it carries in HttpManager.
 */
using System;

namespace msghttp
{
    public class CMsgLoginHttp : CMsgHttp
    {
		public CMsgLoginHttp()
		{
			this.Init();
		}

		// 覆盖基类
		override public bool Create(Int32 nMsgType)
		{
			// Only the login server type is accepted; any other type fails after the base call.
			if (!base.Create(nMsgType))
			{
				return false;
			}
		
		    if (this.GetMsgType() != _MSG_LOGINSERVER)
		    {
		        return false;
		    }

		    return true;
		}

		/// <summary>
		/// Only queues MsgType and Action; nothing is sent here, and the result is always true.
		/// </summary>
		public bool CreateAction(LOGINCMD eAction)
		{
            HttpManager.Instance().AddSendData("MsgType", _MSG_LOGINSERVER.ToString());
            HttpManager.Instance().AddSendData("Action", ((int)eAction).ToString());
			return true;
		}

        /// <summary>
        /// onResponsed is optional. It gets the player on success, and null on a nonzero code or a
        /// reply that parses to no player.
        /// </summary>
        public static void RequestLogin(string strAccount, Action<Player> onResponsed = null)
        {
            HttpManager.Instance().AddSendData("MsgType", _MSG_LOGINSERVER.ToString());
            HttpManager.Instance().AddSendData("Action", ((int)LOGINCMD.LOGINCMD_LOGINGS).ToString());
            HttpManager.Instance().AddSendData("account", strAccount);
            HttpManager.Instance().SendMsg(true,
                delegate(int code, string result) {
                    if (code == 0)
                    {
                        // The ids, the main player, its cards, team and properties are all set
                        // before the callback runs; the platform, chat and Lua hooks follow it.
                        var player = JsonHelper.ToObject<Player>(result, false);
                        if (player != null)
                        {
                            GameClient.pid = player.pid;
                            GameClient.token = player.token;

                            Player.mainPlayer = player;
                            player.InitWarriorCards();
                            player.BuildFullTeam();
                            player.BuildAllProperty();

                            if (onResponsed != null)
                            {
                                onResponsed(player);
                            }

                            PlatformUtils.OnMainPlayerLogin();
                            ChatClient.instance.SetupChat();

                            LuaSystem.Instance().CacheCall("OnLoginEnd");
                        }
                        else if (onResponsed != null)
                        {
                            onResponsed(null);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("process player error.");
                        if (onResponsed != null)
                        {
                            onResponsed(null);
                        }
                    }
                }
            );
        }

        public bool CreateRoleMsg(string strAccount, string strName)
        {
            HttpManager.Instance().AddSendData("MsgType", _MSG_LOGINSERVER.ToString());
            HttpManager.Instance().AddSendData("Action", ((int)LOGINCMD.CREATEROLE).ToString());
            HttpManager.Instance().AddSendData("account", strAccount);
            HttpManager.Instance().AddSendData("session", GameProcedure.GetSession());
            HttpManager.Instance().AddSendData("rolename", strName);
            // The sign is GetMd5String of KEY, account and Unix-seconds time joined in that order:
            // account acc1 at time t signs KEY + acc1 + t.
            string strTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            string strSign = GameProcedure.GetMd5String(GameProcedure.Instance().KEY + strAccount + strTime);
            HttpManager.Instance().AddSendData("time", strTime);
            HttpManager.Instance().AddSendData("sign", strSign);
			return true;
        }

        // 覆盖基类
        override public void Process()
        {
            // The action comes from the reply; only login and role creation are handled.
            LOGINCMD eAction = (LOGINCMD)GetAction();
            switch (eAction)
            {
                case LOGINCMD.LOGINCMD_LOGINGS:
                    // sessionid 用于创建角色
                    string strSessionID = HttpManager.Instance().GetStringKeyValue("sessionid");
                    string struid = HttpManager.Instance().GetStringKeyValue("id");
                    // Null values leave the stored session id and uid as they were.
                    if (strSessionID != null)
                    {
                        HttpManager.Instance().strSessionID = strSessionID;
                    }

                    if (struid != null)
                    {
                        HttpManager.Instance().strUID = struid;
                    }
                    break;
                case LOGINCMD.CREATEROLE://创建角色
                    string strResult = HttpManager.Instance().GetStringKeyValue("ret");
                    // The session and user id are taken only when ret is exactly success.
                    if (strResult == "success")
                    {
                        string strsessionid = HttpManager.Instance().GetStringKeyValue("sessionid");
                        string struserid = HttpManager.Instance().GetStringKeyValue("user_id");
                        if (strsessionid != null)
                        {
                            HttpManager.Instance().strSessionID = strsessionid;
                        }

                        if (struserid != null)
                        {
                            HttpManager.Instance().strUID = struserid;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
