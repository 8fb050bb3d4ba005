// Club boss stage messages.
using System;
using System.Runtime.InteropServices;

namespace msg
{
    public class MsgClubStage : CMsg
    {
        /// <summary>
        /// Builds a leave request for the club boss stage in a PK_QUIT layout, carrying the leaving
        /// player's pid.
        /// </summary>
        public bool CreateClubStageQuit(long pid)
        {
            PK_QUIT quit = new PK_QUIT();
            quit.msgHead.usType = (ushort)MsgType.MSG_CLUB_STAGE;
            quit.msgHead.usSize = (ushort)Marshal.SizeOf(quit);
            quit.usAction = (ushort)CLUB_CMD.CLUB_BOSS_STAGE_CMD_BOSS_LEAVE;
            quit.userID = pid;

            return ConvertStruct(quit);
        }

        public override void Process()
        {
            ParseShort();
            ParseShort();
            CLUB_CMD cmd = (CLUB_CMD)ParseShort();

            switch (cmd)
            {
                // The hp goes to the boss held by LevelClubStageScript if there is one; otherwise
                // it is dropped.
                case CLUB_CMD.CLUB_BOSS_STAGE_CMD_HP:
                {
                    Int64 hp = ParseInt64();
                    if (LevelClubStageScript.clubBoss != null)
                    {
                        LevelClubStageScript.clubBoss.hp = hp;
                    }
                    break;
                }
                case CLUB_CMD.CLUB_BOSS_STAGE_CMD_BOSS_LEAVE:
                {
                    Int64 pid = ParseInt64();
                    // A leave ends the level only when it is for the main player and the club
                    // stage controller exists; other players leaving change nothing here.
                    if (pid == Player.mainPlayer.pid && ControllerClubStage.Instance != null)
                    {
                        LevelLoader.Instance.EndLevel();
                    }
                    break;
                }
            }
        }
    }
}
