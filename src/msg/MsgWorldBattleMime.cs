/*
 * Handles world battle mine messages of type MSG_WORLD_BATTLE_MIME. Two builders make occupy and
 * list requests. Process applies mine ownership, occupation results, camp scores and the end of
 * the mine war. Each branch reads its fields in wire order after the shared three-short header,
 * and sends results to ControllerPKBattle, to Lua through LuaSystem.CacheCall, or to a message
 * box.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;

namespace msg
{
    /// <summary>
    /// 世界战大本营消息
    /// </summary>
    public class MsgWorldBattleMime : CMsg
    {
        public MsgWorldBattleMime() { }

        /// <summary>
        /// 占领某大本营
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CreateMimeOccupy(int id)
        {
            // The request sends ret as 0; Process reads an id and a ret byte back under the same
            // action.
            WM_MINE_OCCUPY hold = new WM_MINE_OCCUPY();
            hold.msgHead.usType = (ushort)MsgType.MSG_WORLD_BATTLE_MIME;
            hold.msgHead.usSize = (ushort)Marshal.SizeOf(hold);

            hold.usAction = (ushort)WBMIME_ACTION_CMD.WMINE_CMD_OCCUPY;

            hold.id = id;
            hold.ret = 0;
            if (!ConvertStruct(hold))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 请求打开采集物列表
        /// </summary>
        /// <returns></returns>
        public bool CreateMimeList()
        {
            WM_MINE_LIST hold = new WM_MINE_LIST();
            hold.msgHead.usType = (ushort)MsgType.MSG_WORLD_BATTLE_MIME;
            hold.msgHead.usSize = (ushort)Marshal.SizeOf(hold);

            hold.usAction = (ushort)WBMIME_ACTION_CMD.WMINE_CMD_MINE_LIST;

            // info gets a one-element array before the size is taken and the struct is converted.
            hold.info = new WM_MINE_INFO[1];
            if (!ConvertStruct(hold))
            {
                return false;
            }
            return true;
        }

        public override void Process()
        {
            ParseShort(); //mesgtype

            ParseShort(); //UShort size

            // An action with no case reads nothing beyond the header.
            WBMIME_ACTION_CMD cmd = (WBMIME_ACTION_CMD)ParseShort();
            switch (cmd)
            {
                case WBMIME_ACTION_CMD.WMINE_CMD_ACTIVITY:
                    {
                        byte isStart = ParseByte();
                        Player.mainPlayer.isWBAcOpen = isStart == 1;

                        if (Scene.entry == Scene.CITY_ID)
                        {
                            LuaSystem.Instance().CacheCall("CheckShowEntyPanel");
                        }
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_MINE_LIST:
                    {
                        // Returns before reading the count when there is no controller.
                        if (ControllerPKBattle.Instance == null)
                        {
                            return;
                        }

                        // The count is cast to ushort; each of the num entries is an id followed
                        // by a camp id.
                        ushort num = (ushort)ParseShort();

                        for(int i = 0; i<num; ++i)
                        {
                            int id = ParseInt();
                            int campID = ParseInt();

                            ControllerPKBattle.Instance.SetMine(id, campID);
                        }
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_MINE:
                    {
                        if (ControllerPKBattle.Instance == null)
                        {
                            return;
                        }

                        int id = ParseInt();
                        int campID = ParseInt();

                        ControllerPKBattle.Instance.SetMine(id, campID);
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_OCCUPY:
                    {
                        int id = ParseInt();
                        byte ret = ParseByte();

                        //成功
                        if (ret == 1)
                        {
                            LuaSystem.Instance().CacheCall("CWorldBattleMgr.OccupyMimeBegin");
                        }
                        //其他人正在占领
                        else if (ret == 2)
                        {
                            string strOccupying = TemplateLuaData.GetMessageFromLua("WB_MimeOtherOccupying");
                            MessageBoxPanel.ShowMessage(strOccupying);
                        }
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_OCCUPY_BREAK:
                    {
                        int id = ParseInt();
                        int data = ParseInt();

                        LuaSystem.Instance().CacheCall("CWorldBattleMgr.BreakOccupyMime");
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_OCCUPY_SUCCESS:
                    {
                        int id = ParseInt();
                        int leftBuildingCount = ParseInt();

                        LuaSystem.Instance().CacheCall("CWorldBattleMgr.OccupyMimeSucc");
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_SCORE:
                    {
                        // Both ints are read before any check, so the reads stay aligned even when
                        // no controller exists.
                        int campID = ParseInt();
                        int score = ParseInt();

                        if (ControllerPKBattle.Instance != null)
                        {
                            // Only camps 1 and 2 have score fields; any other camp id is read and
                            // dropped.
                            if (campID == 1)
                            {
                                ControllerPKBattle.Instance.camp1Score = score;
                            }
                            else if (campID == 2)
                            {
                                ControllerPKBattle.Instance.camp2Score = score;
                            }
                        }
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_OVER:
                    {
                        // The end of the mine war hides the mines on the controller; nothing else
                        // is reset here.
                        if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.HideMimes();
                        }
                    }
                    break;
                case WBMIME_ACTION_CMD.WMINE_CMD_CLEAR:
                    {
                        // Leaves the fight only when the controller exists and reports being in a
                        // mine war.
                        if (ControllerPKBattle.Instance != null &&
                            ControllerPKBattle.Instance.isInMimeWar)
                        {
                            LuaHelp.LeaveFight((int)LevelBase.LeaveTypes.Leave);
                        }
                    }
                    break;
            }
        }
    }
}
