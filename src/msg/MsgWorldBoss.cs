/*
 * Builds world boss requests and applies world boss replies to the main player's state and the
 * boss level scripts. CreateFight fills a struct header with type, marshalled size and action and
 * converts it into the message buffer. The static senders build a message that way and send it.
 * Process skips two header shorts, reads the action and parses the rest of the packet according to
 * it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace msg
{

    public class MsgWorldBoss : CMsg
    {
        /// <summary>
        /// Damage arrives as a short scaled by 100, so a raw 1234 becomes 12.34.
        /// </summary>
        private static float DMG_Precision = 100.0f;

        public bool CreateFight(UInt16 usAction)
        {
            WBOSS_HP msg = new WBOSS_HP();
            msg.msgHead.usType = (UInt16)MsgType.MSG_WORLD_BOSS;
            // The size sent in the header is the marshalled size of the struct, so it follows the
            // struct's field layout.
            msg.msgHead.usSize = (UInt16)Marshal.SizeOf(msg);
            msg.usAction = usAction;
            if (!ConvertStruct(msg)) return false;
            return true;
        }

        public static void SendBeginFight()
        {
            MsgWorldBoss msg = new MsgWorldBoss();
            msg.CreateFight((UInt16)WBOSS_CMD.BEGIN_FIGHT);
            msg.SendMsg();
        }

        public static void SendReEnterFight()
        {
            MsgWorldBoss msg = new MsgWorldBoss();
            msg.CreateFight((UInt16)WBOSS_CMD.REENTER);
            msg.SendMsg();
        }

        public override void Process()
        {
            // These two reads pass over the size and type shorts that come before the action in
            // every packet.
            ParseShort();
            ParseShort();
            short action = ParseShort();
            switch ((WBOSS_CMD)action)
            {
                case WBOSS_CMD.SWITCH:
                    // Only a value of 1 marks the boss as open; the Lua panel check runs only in
                    // the city scene.
                    byte b = ParseByte();
                    Player.mainPlayer.isWBOpen = (b == 1);

                    if (Scene.entry == Scene.CITY_ID)
                        LuaSystem.Instance().CacheCall("CheckShowEntyPanel");
                    break;
                case WBOSS_CMD.HP:
                    Player.mainPlayer.WBMaxHP = ParseInt64();
                    Player.mainPlayer.WBHP = ParseInt64();
                    // The HP values are stored on the player even when no boss object exists yet,
                    // so it can pick them up later.
                    if (LevelWorldBossScript.worldBoss != null)
                    {
                        LevelWorldBossScript.worldBoss.hp = Player.mainPlayer.WBHP;
                    }
                    break;
                case WBOSS_CMD.MY_RANK:
                    Player.mainPlayer.WBRank = ParseShort();
                    Player.mainPlayer.WBDmg = ParseShort() / DMG_Precision;
                    break;
                case WBOSS_CMD.BOSS_LV:
                    Player.mainPlayer.WBBOSSLV = ParseInt();
                    break;
                case WBOSS_CMD.OTHER_RANK:
                    // All six rank slots are cleared first so that entries from an earlier, longer
                    // list do not remain.
                    short count = ParseShort();
                    for (int i = 0; i < 6; ++i)
                    {
                        Player.mainPlayer.vecWBRank[i].usDemage = 0;
                        Player.mainPlayer.vecWBRank[i].name = string.Empty;
                    }
                    // Entries beyond the sixth are not read; each one takes a 2-byte damage and a
                    // 32-byte name.
                    for (int i = 0; i < count && i < 6; ++i)
                    {
                        Player.mainPlayer.vecWBRank[i].usDemage = ParseShort() / DMG_Precision;
                        Player.mainPlayer.vecWBRank[i].name = ParseString(32);
                    }
                    break;

                // This case reads the player's own rank and damage first, then the same list
                // layout as OTHER_RANK.
                case WBOSS_CMD.RANK:
                    {
                        Player.mainPlayer.WBRank = ParseShort();
                        Player.mainPlayer.WBDmg = ParseShort() / DMG_Precision;
                        int mycount = ParseShort();
                        for (int i = 0; i < 6; ++i)
                        {
                            Player.mainPlayer.vecWBRank[i].usDemage = 0;
                            Player.mainPlayer.vecWBRank[i].name = string.Empty;
                        }
                        for (int i = 0; i < mycount && i < 6; ++i)
                        {
                            Player.mainPlayer.vecWBRank[i].usDemage = ParseShort() / DMG_Precision;
                            Player.mainPlayer.vecWBRank[i].name = ParseString(32);
                        }
                    }
                    break;

                case WBOSS_CMD.BEGIN_FIGHT:
                    {
                        LevelWorldBossScript.Instance.OnBeginFight();
                    }
                    break;
                case WBOSS_CMD.FIGHT_TIMELEFT:
                    {
                        // The repair time comes before the total time left in the packet, and the
                        // level's start time is reset whenever a level is current.
                        int repairTimeLeft = ParseInt();
                        int timeLeft = ParseInt();
                        Player.mainPlayer.WBrepaireTimeLeft = repairTimeLeft;
                        Player.mainPlayer.WBtimeLeft = timeLeft;
                        if(LevelWorldBoss.current != null)
                        {
                            LevelWorldBoss.current.ResetStartTime();
                        }
                    }
                    break;
                case WBOSS_CMD.ENTER_SCENE:
                    {
                        LuaHelp.EnterWorldBoss();
                    }
                    break;
                case WBOSS_CMD.INSPIRE:
                    {
                        Player.mainPlayer.WBAddDmgPercent = ParseInt();
                    }
                    break;

                case WBOSS_CMD.REVIVE_CD:
                    {
                        // The cooldown is stored even when no level script exists, so it is not
                        // lost when the script is missing.
                        Player.mainPlayer.WBReviveCD = ParseInt();
                        if (LevelWorldBossScript.Instance != null)
                        {
                            LevelWorldBossScript.Instance.SetReviveCD(Player.mainPlayer.WBReviveCD);
                        }
                    }
                    break;
            }
        }
    }
}
