/*
 * Defines CMsgHttp, the base for HTTP message handlers, along with the numeric message type
 * constants and two plain data holders. A subclass calls Create to record and check its type, and
 * overrides Process to read a reply. HttpManager.CreateMsg builds handlers only for
 * _MSG_LOGINSERVER and _MSG_REPETION; every other type reaches only Lua's ProcessHttpMsg.
 */
using System;

namespace msghttp
{
    public class CMsgHttp
    {
        public const Int32 _MAX_MSGSIZE = 2048;

        //new
        public const Int32 _MSG_LOGINSERVER = 1;
        public const Int32 _MSG_REPETION = 3;
        public const Int32 _MSG_MAIL = 4;
        public const Int32 _MSG_SHOP = 5;

        public const Int32 _MSG_LOGINEX = 100;          // 游戏登录
        public const Int32 _MSG_LOGIN_GAMESERVER = 10000;    // 登陆game服务器

        public const Int32 _MSG_ROLE_INFO = 10002;           //创建角色

        public const Int32 _MSG_KEEPLIVE = 10201;    // KeepLive协议

        public const Int32 _MSG_PYNOTE = 10300;               //拼音输入法协议

        //player
        public const Int32 _MSG_PLAYER = 15000;            // 同步单个玩家信息
        public const Int32 _MSG_WALK = 15005;              // 移动场景

        // Player Skill
        public const Int32 _MSG_PLAYER_SKILL = 21023;   // 技能系统
        public const Int32 _MSG_PLAYERATTR = 21704;   // 玩家的属性
        public const Int32 _MSG_ACTION = 21705;   // 玩家的动作
        public const Int32 _MSG_ITEM = 21703;   // 玩家的物品
        public const Int32 _MSG_MAP = 21726;   // 玩家的地图信息

        public const Int32 _MSG_SYN_PLAYER_BASE_PROPERTY = 20202;   // 同步玩家属性值

        public const Int32 _MSG_TALK = 20800;   // 聊天信息
        public const Int32 _MSG_TALKCHANNEL = 20801;   // 聊天频道
        public const Int32 _MSG_MONSTER_TALK = 20802;   // 大世界对话
        public const Int32 _MSG_CHAT_RETURN = 20803;   // 聊天(服务器返回)

        public const Int32 _MSG_NPC = 30000;   // NPC信息
        public const Int32 _MSG_DIALOG = 30001;   // DIALOG信息
        public const Int32 _MSG_MOVIE = 30002;
        public const Int32 _MSG_QUEST = 30003;   // QUEST信息
        public const Int32 _MSG_SOLDIER = 30006;   
        public const Int32 _MSG_BUILD = 30009;   
        public const Int32 _MSG_PK = 30010;   // Pk信息

        public const Int32 _MSG_WARRIORSOUL = 30031;   // warriorsoul

        /// <summary>
        /// Set by Create and reset to 0 by Init.
        /// </summary>
        private int m_nMsgType;

        public CMsgHttp()
        {
            // Init also clears HttpManager's pending parameters, so constructing any handler
            // discards parameters not yet sent.
            Init();
        }

        public virtual bool Create(Int32 nMsgType)
        {
            // The base accepts any type; subclasses add their own check after calling it.
            m_nMsgType = nMsgType;
            return true;
        }

        public virtual void Process() { }

        public int GetMsgType()
        {
            return this.m_nMsgType;
        }

        public int GetAction()
        {
            // Reads "Action" from HttpManager's current received message, not from this object.
            return HttpManager.Instance().GetIntKeyValue("Action");
        }

        public int GetSize()
        {
            return 0;
        }

		public bool Init() {
			m_nMsgType = 0;
            HttpManager.Instance().ClearSendHashTable();
			return true;
		}

		public int SendMsg() {
			// Always sends with bWait true, so any error takes HttpManager's logged-only path. The
			// return value is always 0.
			HttpManager.Instance().SendMsg(true);
			return 0;
		}
    }
}

/// <summary>
/// Holds one prize entry read by CMsgRepetitionHttp.Process.
/// </summary>
public class CDropData
{
    public int id;
    public int nMoney;
    public int nItem;
}

/// <summary>
/// Holds one cut entry read by CMsgRepetitionHttp.Process; nindex is 1-based.
/// </summary>
public class CCutItemData
{
    public int nindex;
    public int money;
    public int item;
}
