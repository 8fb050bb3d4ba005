/*
 * Turns received packets into message objects chosen by their type code and queues them under a
 * lock. Update then runs each one's Process in arrival order and clears the queue. Outgoing
 * messages go through SendMsg, either straight to SendByLua or, in TCP JSON mode, through
 * SendTcpJsonMsg. That path first connects to the configured server and sends a held login message
 * once connected. BeforeConnect and OnTcpJsonUpdate share a static flag: a connect attempt after
 * an earlier connection sets it, and the next Update closes the socket and offers a retry or fails
 * the login.
 */
using UnityEngine;
using System;
using msg;
using System.Collections.Generic;

public class NetManager : INetClient
{
    static NetManager _instance;

    /// <summary>
    /// Returns null until Awake has run; SendTcpJsonMsg checks for that.
    /// </summary>
    public static NetManager Instance()
    {
        return _instance;
    }

    protected void Awake()
    {
        _instance = this;
    }

    protected void Start()
    {
        // The mode flag is static, so it switches SendMsg, Update, BeforeConnect and IsReady
        // together.
        bCheckTcpJson = GameConfig.IsTcpJsonNet;
    }

    /// <summary>
    /// An unknown type code returns false with Msg null, so HandleMsg queues nothing; otherwise the
    /// new object parses the whole packet, header included.
    /// </summary>
    private bool CreateMsg(int nMsgType, byte[] MsgBuf, out CMsg Msg)
    {
        switch (nMsgType)
        {
            case (int)MsgType.ACTIVE:
                {
                    Msg = new MsgLogin();
                    break;
                }
            case (int)MsgType.PLAYER_INFO:
                {
                    Msg = new MsgPlayerInfo();
                    break;
                }
            case (int)MsgType.WALK:
                {
                    Msg = new MsgWalk();
                    break;
                }
            case (int)MsgType.CHAT:
                {
                    Msg = new MsgChat();
                    break;
                }
            case (int)MsgType.BATTLE:
                {
                    Msg = new MsgBattle();
                    break;
                }
            case (int)MsgType.LUAINTER:
                {
                    Msg = new CMsgToLua();
                    break;
                }
            case (int)MsgType.SKILL_CMD:
                {
                    Msg = new MsgSkill();
                    break;
                }
            case (int)MsgType.GVE_BATTLE:
                {
                    Msg = new MsgGvE();
                    break;
                }
            case (int)MsgType.MSG_PK:
                {
                    Msg = new MsgPK();
                    break;
                }
            case (int)MsgType.KEEPLIFE_REQ:
                {
                    Msg = new msg.MsgKeepLife();
                    break;
                }
            case (int)MsgType.MSG_WORLD_BOSS:
                {
                    Msg = new MsgWorldBoss();
                    break;
                }
            case (int)MsgType.MSG_WORLD_BATTLE:
                {
                    Msg = new MsgWorldBattle();
                    break;
                }
            case (int)MsgType.MSG_WORLD_BATTLE_MIME:
                {
                    Msg = new MsgWorldBattleMime();
                    break;
                }
            case (int)MsgType.MSG_ROLE_3V3:
                {
                    Msg = new Msg3v3PK();
                    break;
                }
            case (int)MsgType.MSG_CLUB_STAGE:
                {
                    Msg = new MsgClubStage();
                    break;
                }
            default:
                {
                    Msg = null;
                    return false;
                }
        }
        // The buffer passed on still holds the header, which is why MsgWorldBoss.Process skips two
        // shorts before reading its action.
        return Msg.Create(MsgBuf, (ushort)MsgBuf.Length);
    }

    /// <summary>
    /// Shared between HandleMsg and Update; both touch it only inside lock(this).
    /// </summary>
    private List<CMsg> recivedMsg = new List<CMsg>();

    public override void HandleMsg(Byte[] MsgBuf)
    {
        lock (this)
        {
            // Bytes 2-3 hold the type code and 4-5 the action; this read sits outside the try, so
            // a buffer shorter than 6 bytes throws to the caller.
            int nMsgType = System.BitConverter.ToUInt16(MsgBuf, 2);
            UInt16 nMsgAction = System.BitConverter.ToUInt16(MsgBuf, 4);
            try
            {
                CMsg Msg;
                if (CreateMsg(nMsgType, MsgBuf, out Msg))
                {
                    recivedMsg.Add(Msg);
                }
            }
            catch (Exception e)
            {
                // A packet whose parsing throws is logged with its type and action and then
                // dropped.
                Debug.Log("HandleMsg failed!" + e.Message + "MsgType:" + nMsgType + "MsgAction:" + nMsgAction);
            }
        }
    }


    public int SendMsg(CMsg Msg)
    {
        // A size of 0 means no size has been set yet, so it is filled from GetSendSize before the
        // buffer is sent.
        if (Msg.GetSize() == 0)
        {
            Msg.SetSize(Msg.GetSendSize());
        }

        // In TCP JSON mode the result is always 0, whatever happens to the send.
        if (bCheckTcpJson)
        {
            SendTcpJsonMsg(Msg);

            return 0;
        }

        return this.SendByLua(Msg.GetBuf(), Msg.GetSize());
    }

    public void Update()
    {
        lock (this)
        {
            // The reconnect check runs before queued messages are processed, in the same locked
            // pass.
            if (bCheckTcpJson)
            {
                OnTcpJsonUpdate();
            }

            // Holding the lock here makes HandleMsg wait until every queued message has been
            // processed and the list cleared.
            for (int i = 0; i < recivedMsg.Count; i++)
            {
                recivedMsg[i].Process();
            }
            recivedMsg.Clear();
        }
    }

    //--------------------------tcp json net-------------------------start

    private const int SEC_RECONNECT = 60;
    private static bool bCheckTcpJson = false;
    private int msgRef = 0;
    //避免tcp网关发送消息时阻塞lua所在线程，改为在NetManager的UpDate中重连，并只检查一次
    private static bool bCheckReconnect = false;

    private void OnTcpJsonUpdate()
    {
        // Any received message while not logged in is taken as proof of login.
        if (!GameClient.isLogin && recivedMsg.Count > 0)
        {
            GameClient.isLogin = true;
        }
        // Update already holds this lock on the same thread, and C# locks can be re-entered, so
        // this does not block.
        lock (this)
        {
            if (bCheckReconnect)
            {
                //关闭tcp连接
                NetManager.Instance().Close();
                //断线重连
                if (GameClient.isLogin && (bool)LuaSystem.Instance().CacheCall("GetLoginFlag")[0])
                {
                    // The retry dialog is shown only when logged in and the Lua GetLoginFlag call
                    // returns true; otherwise the login fails at once.
                    MessageBoxPanel.Show(GameLocalization.GetErrorString("4"), string.Empty, MessageBoxButtonTypes.RetryCancel,
                        delegate(MessageBoxResultTypes result)
                        {
                            if (result == MessageBoxResultTypes.Retry)
                            {
                                Debug.LogWarning("SendReLogin");
                                // Clearing loginMsg makes the next SendTcpJsonMsg open a fresh
                                // connection with the relogin message.
                                loginMsg = null;
                                //断线重连
                                LuaSystem.Instance().CacheCall("SendReLogin");
                            }
                            else
                            {
                                OnTcpJsonLoginFail(true);
                            }
                        });
                }
                else
                {
                    OnTcpJsonLoginFail(false);
                }

                // The flag is reset so one BeforeConnect refusal produces only one close and
                // dialog.
                bCheckReconnect = false;
            }
        }
    }

    /// <summary>
    /// Clears queued messages and the logged-in state so that later packets must mark login again.
    /// </summary>
    private void OnTcpJsonLoginFail(bool hideTip)
    {
        msg.MsgLogin.OnLoginFail("error_4", "OnTcpJsonUpdate", hideTip, false);
        recivedMsg.Clear();
        GameClient.isLogin = false;
    }

    public static void SendTcpJsonMsg(string msgSend)
    {
        CMsgToLua luaMsg = new CMsgToLua();
        luaMsg.CreateFromLua(msgSend);
        SendTcpJsonMsg(luaMsg);
    }
    public static msg.CMsg loginMsg;
    public static void SendTcpJsonMsg(msg.CMsg msg)
    {
        if (msg == null || _instance == null)
        return;

        // Until logged in with a held login message, each message sent is stored as the login
        // message and triggers a new connection.
        if (!GameClient.isLogin || loginMsg == null)
        {
            if (GameConfig.Instance != null && GameConfig.Instance.currentServer != null &&
                !string.IsNullOrEmpty(GameConfig.Instance.currentServer.url))
            {
                // The server url must split into exactly two parts on ':' with a numeric port; any
                // other form drops the message silently.
                string[] sections = GameConfig.Instance.currentServer.url.Split(':');
                if (sections.Length == 2)
                {
                    string ip = sections[0];
                    int port = -1;
                    if (int.TryParse(sections[1], out port))
                    {
                        loginMsg = msg;

                        _instance.Init(ip, port, 
                            () => 
                        { 
                        // The callback reads loginMsg when the connection completes, so it sends
                        // the latest stored message, or nothing if Retry has cleared it.
                        if(loginMsg!=null) 
                            _instance.SendByLua(loginMsg.GetBuf(),loginMsg.GetSize()); 
                        });
                                           
                    }
                }
            }
        }
        else
        {
            _instance.SendByLua(msg.GetBuf(), msg.GetSize());
        }
    }

    public override bool BeforeConnect()
    {
        // Refusing a connect attempt once a connection time has been recorded defers the close and
        // reconnect handling to the next Update.
        if (bCheckTcpJson && connectTime != 0L)
        {
            lock (this)
            {
                bCheckReconnect = true;
                return false;
            }
        }

        return true;
    }

    //--------------------------tcp json net-------------------------end

    public bool IsReady()
    {
        // In JSON mode, readiness needs a recorded connection time and a socket; otherwise it
        // needs a socket and a scene other than login.
        if (bCheckTcpJson)
        {
            return connectTime != 0 && this.HasSocket();
        }

        return Scene.entry != Scene.LOGIN_ID && this.HasSocket();

    }

}
