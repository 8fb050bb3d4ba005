/*
 * Sends the world battle auto-hold switch and applies the server's world battle updates to
 * whichever UI is open. Process reads the common type, size and action header, then reads each
 * action's fields in wire order. Most branches write to WorldBattleFightInfoPanel when that panel
 * exists, otherwise to ControllerPKBattle, and do nothing when neither exists. Boss timing and
 * activity changes also go to Lua through LuaSystem.CacheCall. The WMINE actions handle mine
 * lists, ownership and occupation results under this same message type.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;

namespace msg
{
    public class MsgWorldBattle : CMsg
    {
        public MsgWorldBattle() { }

        /// <summary>
        /// Builds a WB_CMD_HOLD request. The receiving branch treats a switch value of 1 as on and
        /// any other value as off. Returns false only when ConvertStruct fails.
        /// </summary>
        public bool CreateWBHold(byte bSwtich)
        {
            WB_HOLD hold = new WB_HOLD();
            hold.msgHead.usType = (ushort)MsgType.MSG_WORLD_BATTLE;
            hold.msgHead.usSize = (ushort)Marshal.SizeOf(hold);

            hold.usAction = (ushort)WB_ACTION_CMD.WB_CMD_HOLD;

            hold.bSwitch = bSwtich;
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

            // The action code picks the branch; a code with no case reads nothing further.
            WB_ACTION_CMD cmd = (WB_ACTION_CMD)ParseShort();
            switch (cmd)
            {
                case WB_ACTION_CMD.WB_CMD_CAMP_DAMAGE:
                    {
                        int camp1 = ParseInt();
                        int camp2 = ParseInt();

                        // The panel takes precedence: when both the panel and the controller
                        // exist, only the panel gets the totals.
                        if (WorldBattleFightInfoPanel.Instance != null)
                        {
                            WorldBattleFightInfoPanel.Instance.camp1Dmg = camp1;
                            WorldBattleFightInfoPanel.Instance.camp2Dmg = camp2;
                        }
                        else if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.camp1Dmg = camp1;
                            ControllerPKBattle.Instance.camp2Dmg = camp2;
                        }
                    }
                    break;
                case WB_ACTION_CMD.WB_CMD_BOSS_START:
                    {
                        int time = ParseInt();//剩余时间
                        LuaSystem.Instance().CacheCall("SetWorldBossRemain", new object[] { time });

                        // The entry panel is rechecked in Lua only while the player is in the city
                        // scene.
                        if (Scene.entry == Scene.CITY_ID)
                        {
                            LuaSystem.Instance().CacheCall("CheckShowEntyPanel");
                        }

                        if (WorldBattleFightInfoPanel.Instance != null)
                        {
                            // The panel's old bossTime is compared before it is overwritten. A
                            // positive time arriving while the stored time is 0 or less calls
                            // BoosDie: stored 0 and new 300 triggers it, stored 120 and new 300
                            // does not.
                            if (time > 0 && WorldBattleFightInfoPanel.Instance.bossTime <= 0)
                            {
                                WorldBattleFightInfoPanel.Instance.BoosDie();
                            }
                            WorldBattleFightInfoPanel.Instance.bossTime = time;
                        }
                        else if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.bossTime = time;
                        }
                    }
                    break;
                case WB_ACTION_CMD.WB_CMD_MY_DAMAGE:
                    {
                        int myDmg = ParseInt();
                        int rank = ParseInt();//排名
 
                          
                           if (WorldBattleFightInfoPanel.Instance != null)
                           {
                               WorldBattleFightInfoPanel.Instance.myDmg = myDmg;
                               WorldBattleFightInfoPanel.Instance.myRank = rank;
                           }
                           else if (ControllerPKBattle.Instance != null)
                            {
                                 ControllerPKBattle.Instance.myDmg = myDmg;
                                 ControllerPKBattle.Instance.myRank = rank;
                            }
                    }
                    break;
          
                case WB_ACTION_CMD.WB_CMD_ENEMY:
                    {
                        // num is cast to ushort, and num pairs of scaled x and z follow it.
                        ushort num = (ushort)ParseShort();
                        // The pairs are read only when ArrowEffectManager exists; with no manager
                        // the list is left unread and no enemies are set.
                        if (ArrowEffectManager.Instance != null)
                        {
                            Vector3[] vecs = new Vector3[num];
                            for (int i = 0; i < num; i++)
                            {
                                // x and z are divided by 10000 and y is fixed at 0, so a raw
                                // 123456 becomes 12.3456 on a flat plane.
                                vecs[i].x = 1.0f * ParseInt() / 10000;
                                vecs[i].y = 0;
                                vecs[i].z = 1.0f * ParseInt() / 10000;
                            }

                            if (ControllerPKBattle.Instance != null)
                            {
                                ControllerPKBattle.Instance.SetEnemyList(vecs);
                            }
                    
                        }
                    }
                    break;
                case WB_ACTION_CMD.WB_CMD_FRIEND:
                    {
                        ushort num = (ushort)ParseShort();
                        if (ControllerPKBattle.Instance != null)
                        {
                            List<Vector3> list = new List<Vector3>();
                            for (int i = 0; i < num; i++)
                            {
                                Vector3 pos;
                                pos.x = 1.0f * ParseInt() / 10000;
                                pos.y = 0;
                                pos.z = 1.0f * ParseInt() / 10000;
                                // Points within 0.1 of the origin, such as a raw pair of 0 and 0,
                                // are skipped after both ints are read, so the reads stay aligned.
                                if (pos.magnitude < 0.1f)
                                    continue;
                                list.Add(pos);
                            }
                            ControllerPKBattle.Instance.SetFriendList(list.ToArray());
                        }
                    }
                    break;
                case WB_ACTION_CMD.WB_CMD_DIE:
                    {
                        // A death clears camp damage, own damage and rank, with the panel taking
                        // precedence over the controller.
                        if (WorldBattleFightInfoPanel.Instance != null)
                        {
                            WorldBattleFightInfoPanel.Instance.camp1Dmg = 0;
                            WorldBattleFightInfoPanel.Instance.camp2Dmg = 0;
                            WorldBattleFightInfoPanel.Instance.myDmg = 0;
                            WorldBattleFightInfoPanel.Instance.myRank = 0;
                        }
                        else if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.camp1Dmg= 0;
                            ControllerPKBattle.Instance.camp2Dmg = 0;
                            ControllerPKBattle.Instance.myDmg = 0;
                            ControllerPKBattle.Instance.myRank = 0;
                        }
                        
                    }
                    break;
                case WB_ACTION_CMD.WB_MONSTER_HP:
                    {
                        long userid = ParseInt64();
                        long hp = ParseInt64();
                        long maxhp = ParseInt64();
                        int lv = ParseInt();
                        // The unit is looked up first. If it exists, its max hp is set before its
                        // hp; only when it is missing does the controller's boss hp take the
                        // values.
                        GameUnit unit = FightMgr.Instance.GetUnit(userid);
                        if (unit != null)
                        {
                            unit.SetMaxHp(maxhp);
                            unit.hp = hp;
                        }
                        else if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.bossMaxHp = maxhp;
                            ControllerPKBattle.Instance.bossHp = hp;
                        }
                        // Level follows the panel-first rule, independently of where hp went.
                        if (WorldBattleFightInfoPanel.Instance != null)
                        {
                            WorldBattleFightInfoPanel.Instance.bossLv = lv;
                        }
                        else if (ControllerPKBattle.Instance != null)
                        {
                            ControllerPKBattle.Instance.bossLv = lv;
                        }
                        // A boss at hp 0 or below resets the damage and rank totals, just as
                        // WB_CMD_DIE does.
                        if (hp <= 0)
                        {
                            if (WorldBattleFightInfoPanel.Instance != null)
                            {
                                WorldBattleFightInfoPanel.Instance.camp1Dmg = 0;
                                WorldBattleFightInfoPanel.Instance.camp2Dmg = 0;
                                WorldBattleFightInfoPanel.Instance.myDmg = 0;
                                WorldBattleFightInfoPanel.Instance.myRank = 0;
                            }
                            else if (ControllerPKBattle.Instance != null)
                            {
                                ControllerPKBattle.Instance.camp1Dmg = 0;
                                ControllerPKBattle.Instance.camp2Dmg = 0;
                                ControllerPKBattle.Instance.myDmg = 0;
                                ControllerPKBattle.Instance.myRank = 0;
                            }
                        }
                    }
                    break;
                case WB_ACTION_CMD.WB_CMD_HOLD:
                    {
                        byte holdSwitch = ParseByte();
                        if (ControllerPKBattle.Instance != null)
                        {
                            // A switch value of 1 turns auto on; 0 or any other value turns it
                            // off.
                            ControllerPKBattle.Instance.OnMsgAutoFunc(holdSwitch == 1);
                        }
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_ACTIVITY:
                    {
                        byte isStart = ParseByte();
                        // Sets the main player's activity flag from a value of 1, then asks Lua to
                        // recheck the entry panel when in the city.
                        Player.mainPlayer.isWBAcOpen = isStart == 1;

                        if (Scene.entry == Scene.CITY_ID) {
                            LuaSystem.Instance().CacheCall("CheckShowEntyPanel");
                        }
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_MINE_LIST:
                    {
                        // Without a controller the branch returns before reading the count.
                        if (ControllerPKBattle.Instance == null)
                        {
                            return;
                        }

                        ushort num = (ushort)ParseShort();

                        // Each entry is an id and a camp id, passed to SetMine in order.
                        for (int i = 0; i < num; ++i)
                        {
                            int id = ParseInt();
                            int campID = ParseInt();

                            ControllerPKBattle.Instance.SetMine(id, campID);
                        }
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_MINE:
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
                case WB_ACTION_CMD.WMINE_CMD_OCCUPY:
                    {
                        int id = ParseInt();
                        byte ret = ParseByte();
                        
                        // ret 1 starts the occupy flow in Lua; ret 2 shows the
                        // other-player-occupying message; any other value does nothing.
                        if (ret == 1)
                        {
                            LuaSystem.Instance().CacheCall("CWorldBattleMgr.OccpuMimeBegin");
                        }
                        else if (ret == 2)
                        {
                            string strOccupying = TemplateLuaData.GetMessageFromLua("WB_MimeOtherOccupying");
                            MessageBoxPanel.ShowMessage(strOccupying);
                        }
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_OCCUPY_BREAK:
                    {
                        int id = ParseInt();
                        int data = ParseInt();
                        LuaSystem.Instance().CacheCall("CWorldBattleMgr.BreakOccupyMime");
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_OCCUPY_SUCCESS:
                    {
                        int id = ParseInt();
                        int leftBuildingCount = ParseInt();
                        LuaSystem.Instance().CacheCall("CWorldBattleMgr.OccupyMimeSucc");
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_SCORE:
                    {
                        int id = ParseInt();
                        int score = ParseInt();
                    }
                    break;
                case WB_ACTION_CMD.WMINE_CMD_OVER:
                    break;
                case WB_ACTION_CMD.WMINE_CMD_CLEAR:
                    {
                        // A clear leaves the fight only when the controller exists and reports
                        // being in a mine war.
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
