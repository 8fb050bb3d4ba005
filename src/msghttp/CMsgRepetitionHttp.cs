/*
 * Handles repetition messages. Constructing one clears HttpManager's pending send parameters,
 * CreateWin fills them for a win request that the caller then sends with the base SendMsg, and
 * Process reads a received reply through LuaNetHttp's level cursor.
 */
using System;

namespace msghttp
{
    public class CMsgRepetitionHttp : CMsgHttp
    {
		public CMsgRepetitionHttp()
		{
			// Init clears HttpManager's pending parameters, so the object must be created before
			// any AddSendData for its request.
			this.Init();
		}

		// 覆盖基类
		override public bool Create(Int32 nMsgType)
		{
			// Records the type through the base and accepts only _MSG_REPETION.
			if (!base.Create(nMsgType))
			{
				return false;
			}
		
		    if (this.GetMsgType() != _MSG_REPETION)
		    {
		        return false;
		    }

		    return true;
		}

        public bool CreateWin(int idrep,int ncutmoney, bool isitem1open, bool isitem2open, bool isitem3open,bool isspeedpass)
		{
            // Booleans go as "1" or "0". Nothing is sent until SendMsg is called, and the method
            // always returns true.
            HttpManager.Instance().AddSendData("MsgType", _MSG_REPETION.ToString());
            HttpManager.Instance().AddSendData("Action", ((int)REP_CMD.ASK_WIN).ToString());
            HttpManager.Instance().AddSendData("money", ncutmoney.ToString());
            HttpManager.Instance().AddSendData("repid", idrep.ToString());
            HttpManager.Instance().AddSendData("item1", isitem1open ? "1" : "0");
            HttpManager.Instance().AddSendData("item2", isitem2open ? "1" : "0");
            HttpManager.Instance().AddSendData("item3", isitem3open ? "1" : "0");
            HttpManager.Instance().AddSendData("isspeedpass", isspeedpass ? "1" : "0");
            return true;
        }

        //把解析到的数据变成客户端需要的结构
        override public void Process()
        {
            // Action comes from HttpManager's current received message, so Process is meaningful
            // only during ProcessListMsg.
            REP_CMD eAction = (REP_CMD)GetAction();
            switch (eAction)
            {
                case REP_CMD.ENTER_SUCC:
                case REP_CMD.ENTER_MULTI_REP:
                    {
                        //掉落数据
                        int ncut = LuaNetHttp.GetIntKeyValue("cutnum");
                        // Walks cut.1 to cut.n. With cutnum 2 it enters "cut", then "1", pops,
                        // enters "2", pops, and pops once more, leaving the cursor at the top
                        // level where "prizenum" is read.
                        if (ncut > 0)
                        {
                            LuaNetHttp.SetLevel("cut");
                            for (int i = 0; i < ncut; ++i)
                            {
                                LuaNetHttp.SetLevel((i + 1).ToString());
                                CCutItemData cut = new CCutItemData();
                                cut.nindex = i + 1;
                                cut.item = LuaNetHttp.GetIntKeyValue("item1");
                                cut.money = LuaNetHttp.GetIntKeyValue("money");
                                LuaNetHttp.SetLastLevel();
                            }
                            LuaNetHttp.SetLastLevel();
                        }

                        int nprizenum = LuaNetHttp.GetIntKeyValue("prizenum");
                        if (nprizenum > 0)
                        {
                            LuaNetHttp.SetLevel("prize");
                            for (int i = 0; i < nprizenum; ++i)
                            {
                                LuaNetHttp.SetLevel((i + 1).ToString());
                                CDropData prize = new CDropData();
                                prize.id = LuaNetHttp.GetIntKeyValue("id");
                                prize.nItem = LuaNetHttp.GetIntKeyValue("item");
                                prize.nMoney= LuaNetHttp.GetIntKeyValue("money");
                                LuaNetHttp.SetLastLevel();
                            }
                            // Returns the cursor to the top of the current message instead of
                            // popping "prize".
                            LuaNetHttp.ResetLevel();
                        }
                        break;
                    }
            }
        }
    }
}
