/*
 * Builds the PK match messages the client sends and applies the match updates the server sends
 * back. Each Create method fills a fixed struct tagged MSG_PK with its action code and a header
 * size from Marshal.SizeOf. It then serializes the struct through ConvertStruct and returns false
 * if that fails. Process skips the header and reads the action code. For start, quit, finish and
 * leader commands, it updates ControllerPK, which may be absent, and FightMgr.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using msg;

namespace msg
{
    public class MsgPK : CMsg
    {
        public bool CreatePKStart(long pid,long creatureID)
        {
            PK_START start;

            start = new PK_START();
            start.msgHead.usType = (ushort)MsgType.MSG_PK;
            start.msgHead.usSize = (ushort)Marshal.SizeOf(start);
            start.usAction = (ushort)PK_CMD.START;
            start.userID = pid;
            start.creatureID = creatureID;

            if (!base.ConvertStruct(start))
                return false;

            return true;
        }

        public bool CreatePKQuit(long pid)
        {
            PK_QUIT pk;

            pk = new PK_QUIT();
            pk.msgHead.usType = (ushort)MsgType.MSG_PK;
            pk.msgHead.usSize = (ushort)Marshal.SizeOf(pk);
            pk.usAction = (ushort)PK_CMD.QUIT;
            pk.userID = pid;

            if (!base.ConvertStruct(pk))
                return false;

            return true;
        }

        public bool CreatePKReady()
        {
            // The ready request reuses the PK_FINISH layout and differs only in its action code.
            PK_FINISH finish;

            finish = new PK_FINISH();
            finish.msgHead.usType = (ushort)MsgType.MSG_PK;
            finish.msgHead.usSize = (ushort)Marshal.SizeOf(finish);
            finish.usAction = (ushort)PK_CMD.READY;
            
            if (!base.ConvertStruct(finish))
                return false;

            return true;
        }

        public bool CreatePKFinish(long pid, long creatureID)
        {
            PK_FINISH finish;

            finish = new PK_FINISH();
            finish.msgHead.usType = (ushort)MsgType.MSG_PK;
            finish.msgHead.usSize = (ushort)Marshal.SizeOf(finish);
            finish.usAction = (ushort)PK_CMD.FINISH;
            
            if (!base.ConvertStruct(finish))
                return false;

            return true;
        }

        public bool CreateRun(long pid, long creatureID,int run_id)
        {
            PK_RUN run;

            run = new PK_RUN();
            run.msgHead.usType = (ushort)MsgType.MSG_PK;
            run.msgHead.usSize = (ushort)Marshal.SizeOf(run);
            run.usAction = (ushort)PK_CMD.RUN;
            run.userID = pid;
            run.creatureID = creatureID;
            run.run_id = run_id;
            
            if (!base.ConvertStruct(run))
                return false;

            return true;
        }
        
        public bool CreatePKSwitch(long pid, long warriorID)
        {
            PK_SWITCH pkSwitch = new PK_SWITCH();
            pkSwitch.msgHead.usType = (ushort)MsgType.MSG_PK;
            pkSwitch.msgHead.usSize = (ushort)Marshal.SizeOf(pkSwitch);
            pkSwitch.usAction = (ushort)PK_CMD.SWITCH;
            pkSwitch.userID = pid;
            pkSwitch.warriorID = warriorID;
            
            if (!base.ConvertStruct(pkSwitch))
                return false;

            return true;
        }
        
        public override void Process()
        {
            // Consumes the two header shorts so the cursor reaches the action code.
            ParseShort();
            ParseShort();
            PK_CMD pkCmd = (PK_CMD)ParseShort();

            switch (pkCmd)
            {
                case PK_CMD.START:
                {
                    // Both ids are read regardless of whether a PK controller exists.
                    Int64 pid = ParseInt64();
                    Int64 creatureID = ParseInt64();

                    // UpdateStartWait runs only in a live PK scene, but the static AddHasStart
                    // record below is kept even when no controller exists yet.
                    if (ControllerPK.Instance != null)
                    {
                        ControllerPK.Instance.UpdateStartWait(pid, true);
                    }

                    // 把已经PK准备的人员记录一下
                    ControllerPK.AddHasStart(pid);

                    break;
                }
                case PK_CMD.QUIT:
                {
                    Int64 pid = ParseInt64();
                    
                    if (ControllerPK.Instance != null)
                    {
                        // Any quit switches the controller to robot mode, whichever pid quit.
                        ControllerPK.Instance.isRobot = true;
                    }
                    
                    // Leadership passes to the local player only when the quitter held it and was
                    // someone else. For example, leaderId 7, quit pid 7 and main player 9 set
                    // leaderId to 9.
                    if (FightMgr.Instance != null && ControllerPK.Instance != null && FightMgr.Instance.leaderId == pid && FightMgr.Instance.leaderId != Player.mainPlayer.pid)
                    {
                        FightMgr.Instance.IsLeader = true;
                        FightMgr.Instance.leaderId = Player.mainPlayer.pid;
                    }
                    break;
                }
                case PK_CMD.FINISH:
                {
                    Int16 result = ParseShort();
                    // Only a result of exactly 1 counts as a win; 0, 2 or any other value is a
                    // loss.
                    bool isWin = result == 1;

                    if (ControllerPK.Instance != null)
                    {
                        ControllerPK.Instance.OnPKFinish(isWin);
                    }
                    break;
                }
                case PK_CMD.RUN:
                {
                    long pid = ParseInt64();
                    long creatureID = ParseInt64();
                    int run_id = ParseInt();
                    break;
                }
                case PK_CMD.SETLEADER:
                {
                    // The set-leader command carries no pid and grants leadership to the local
                    // player.
                    FightMgr.Instance.IsLeader = true;
                    break;
                }
                case PK_CMD.SWITCH:
                {
                    Int64 pid = ParseInt64();
                    Int64 warrior = ParseInt64();
                    
                    break;
                }
            }
        }
    }
}
