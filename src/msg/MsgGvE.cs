// Team stage (GvE) messages.
using System;
using System.Runtime.InteropServices;

namespace msg
{
    /// <summary>
    /// Sends and handles team-stage messages. Ready, start and quit requests go out. Ready, start,
    /// quit, finish, stage and leader updates come in and are applied to ControllerGvE, FightMgr or
    /// the current level, each only when it exists.
    /// </summary>
    public class MsgGvE : CMsg
    {
        /// <summary>
        /// Ready carries no pid, only the head and action in MSG_INFO.
        /// </summary>
        public bool CreateGvEReady()
        {
            MSG_INFO ready = new MSG_INFO();
            ready.msgHead.usType = (ushort)MsgType.GVE_BATTLE;
            ready.msgHead.usSize = (ushort)Marshal.SizeOf(ready);
            ready.usAction = (ushort)GVE_CMD.READY;

            return ConvertStruct(ready);
        }

        /// <summary>
        /// Start reuses the PK_START layout under the GvE type, sending pid and creature id.
        /// </summary>
        public bool CreateGvEStart(long pid, long creatureID)
        {
            PK_START start = new PK_START();
            start.msgHead.usType = (ushort)MsgType.GVE_BATTLE;
            start.msgHead.usSize = (ushort)Marshal.SizeOf(start);
            start.usAction = (ushort)GVE_CMD.START;
            start.userID = pid;
            start.creatureID = creatureID;

            return ConvertStruct(start);
        }

        public bool CreateGvEQuit(long pid)
        {
            GVE_QUIT quit = new GVE_QUIT();
            quit.msgHead.usType = (ushort)MsgType.GVE_BATTLE;
            quit.msgHead.usSize = (ushort)Marshal.SizeOf(quit);
            quit.usAction = (ushort)GVE_CMD.QUIT;
            quit.userID = pid;

            return ConvertStruct(quit);
        }

        public override void Process()
        {
            ParseShort();
            ParseShort();
            // An unknown command reads nothing past the action.
            GVE_CMD cmd = (GVE_CMD)ParseShort();

            switch (cmd)
            {
                case GVE_CMD.READY:
                {
                    // Ready and start each arrive with the pid they concern, which is passed with
                    // true to the controller's start or run wait update.
                    Int64 pid = ParseInt64();
                    if (ControllerGvE.Instance != null)
                    {
                        ControllerGvE.Instance.UpdateStartWait(pid, true);
                    }
                    break;
                }
                case GVE_CMD.START:
                {
                    Int64 pid = ParseInt64();
                    if (ControllerGvE.Instance != null)
                    {
                        ControllerGvE.Instance.UpdateRunWait(pid, true);
                    }
                    break;
                }
                case GVE_CMD.QUIT:
                {
                    Int64 pid = ParseInt64();
                    // Leadership moves to the main player only when the quitting pid is the
                    // current leader and that leader is not the main player already; then both
                    // IsLeader and leaderId are set.
                    if (FightMgr.Instance != null && ControllerGvE.Instance != null && FightMgr.Instance.leaderId == pid && FightMgr.Instance.leaderId != Player.mainPlayer.pid)
                    {
                        FightMgr.Instance.IsLeader = true;
                        FightMgr.Instance.leaderId = Player.mainPlayer.pid;
                    }
                    break;
                }
                case GVE_CMD.FINISH:
                {
                    // The result is a short where 1 means a win; any other value is a loss.
                    bool isWin = ParseShort() == 1;
                    if (ControllerGvE.Instance != null)
                    {
                        ControllerGvE.Instance.OnGVEFinish(isWin);
                    }
                    break;
                }
                case GVE_CMD.GOGOGO:
                {
                    GVE_GOGOGO stage = new GVE_GOGOGO();
                    stage.nCurStage = ParseInt();
                    stage.nMaxStage = ParseInt();
                    stage.nTimeLimit = ParseInt();
                    // Stage info is applied only when the current level is a LevelGvEGoScript;
                    // otherwise it is read and dropped.
                    LevelGvEGoScript level = LevelScript.Instance as LevelGvEGoScript;
                    if (level != null)
                    {
                        level.OnWhichStage(stage);
                    }
                    break;
                }
                case GVE_CMD.SETLEADER:
                {
                    // Sets IsLeader without reading a pid or changing leaderId.
                    if (FightMgr.Instance != null)
                    {
                        FightMgr.Instance.IsLeader = true;
                    }
                    break;
                }
            }
        }
    }
}
