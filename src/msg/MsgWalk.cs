/*
 * Builds and sends the client's movement messages, and applies the server's movement messages to
 * game units and to other players' walk records. Each static Send method returns at once unless
 * GameClient.isLogin is set. Otherwise it makes a fresh MsgWalk, calls the matching Create method
 * to fill a packed struct, and calls SendMsg. Every Create method stamps MsgType.WALK, the
 * marshalled size of its struct and a WALK_CMD action, and stores positions and times as ints
 * scaled by 10000. Process reads the same header, dispatches on the action and decodes the scaled
 * ints back to floats for FightMgr units or PlayerWalkManager.
 */
using System;
using System.Net.Sockets;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace msg
{
    public class MsgWalk : CMsg
    {


        public MsgWalk() { }


        /// <summary>
        /// Asks for a move of the logged-in user to scene entry, building the message on a new
        /// instance per call and then sending it.
        /// </summary>
        static public void SendChangeScene(int entry)
        {
            // Nothing is built or sent before login; every Send method in this class opens with
            // the same guard.
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateChangeScene(entry);
            msg.SendMsg();
        }

        /// <summary>
        /// Fills a change-scene request for the local user taken from GameProcedure.GetUserID().
        /// Returns false only when ConvertStruct fails.
        /// </summary>
        public bool CreateChangeScene(int entry)
        {
            MSG_ACTION_WALK_CHANGE_SCENE send = new MSG_ACTION_WALK_CHANGE_SCENE();
            send.msgHead.usType = (ushort)MsgType.WALK;
            // usSize is the marshalled byte size of the whole struct, and msgHead is one of its
            // fields, so the size covers the header as well as the action fields.
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.WALK_CMD_WALK_CHANGE_SCENE;
            send.userID = GameProcedure.GetUserID();
            send.entry = entry;

            if (!ConvertStruct(send))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports the local player's own position; it takes no id because CreateWalk fills in the
        /// current user itself.
        /// </summary>
        static public void SendWalk(Vector3 pos)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateWalk(pos);
            msg.SendMsg();
        }

        /// <summary>
        /// Sends a walk-to target for unit creatureID under pid. CreateRoleWalk scales stop by
        /// 10000, and the ROLE_WALKTO branch of Process decodes the same field as a face time.
        /// </summary>
        static public void SendRoleWalk(long pid, long creatureID, Vector3 pos,float stop)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateRoleWalk(pid, creatureID, pos, stop);
            msg.SendMsg();
        }

        /// <summary>
        /// Sends a position sync for pid under the same login guard; no creature id is involved.
        /// </summary>
        static public void SendRoleSynPos(long pid, Vector3 pos)
        {
            if (!GameClient.isLogin)
            {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateRoleSynPos(pid, pos);
            msg.SendMsg();

        }

        /// <summary>
        /// Uses the SYN_POS_TOSERVER action and sets only userID and the position; creatureID and
        /// stop are left unset here.
        /// </summary>
        public void CreateRoleSynPos(long pid, Vector3 pos)
        {
            MSG_ACTION_WALK_POS send = new MSG_ACTION_WALK_POS();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.SYN_POS_TOSERVER;

            send.userID = pid;

            // Fixed point with four decimals: pos.x = 1.23456 gives 12345.6, and the int cast
            // truncates toward zero to 12345. Coordinates beyond about ±214748 units do not fit in
            // an int.
            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            ConvertStruct(send);
        }
        /// <summary>
        /// Sends a skill translate position for unit creatureID through CreateRoleSkillPos.
        /// </summary>
        static public void SendRoleSkillTranslatePos(long pid, long creatureID, Vector3 pos)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateRoleSkillPos(pid, creatureID, pos);
            msg.SendMsg();
        }

        /// <summary>
        /// Same layout as CreateRoleWalk under the TANSLATE_POS action, but without the stop field.
        /// </summary>
        public void CreateRoleSkillPos(long pid, long creatureID, Vector3 pos)
        {
            MSG_ACTION_WALK_POS send = new MSG_ACTION_WALK_POS();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.TANSLATE_POS;

            send.userID = pid;
            send.creatureID = creatureID;

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            ConvertStruct(send);
        }

        /// <summary>
        /// Fills ROLE_WALKTO. The matching branch of Process reads the same six values in the same
        /// order: userid, creatureid, x, y, z, stop.
        /// </summary>
        public void CreateRoleWalk(long pid, long creatureID, Vector3 pos, float stop)
        {
            MSG_ACTION_WALK_POS send = new MSG_ACTION_WALK_POS();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.ROLE_WALKTO;

            send.userID = pid;
            send.creatureID = creatureID;

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            // stop uses the same 10000 scale: 0.5 becomes 5000, which Process turns back into a
            // 0.5 face time.
            send.stop = (int)(stop * 10000.0f);


            ConvertStruct(send);
        }

        /// <summary>
        /// The default stop of 0.5 travels as 5000.
        /// </summary>
        static public void SendSkillMove(long pid, long creatureID, Vector3 pos, float stop = 0.5f)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateSkillMove(pid, creatureID, pos, stop);
            msg.SendMsg();
        }

        /// <summary>
        /// Fills WALK_CMD_SKILL_MOVE with the same fields as a role walk. On receipt, Process
        /// applies this action only to units that are mid-spell.
        /// </summary>
        public void CreateSkillMove(long pid, long creatureID, Vector3 pos, float stop)
        {
            MSG_ACTION_WALK_POS send = new MSG_ACTION_WALK_POS();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.WALK_CMD_SKILL_MOVE;

            send.userID = pid;
            send.creatureID = creatureID;

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            send.stop = (int)(stop * 10000.0f);

            ConvertStruct(send);
        }

        /// <summary>
        /// Sends the WALK_CMD_SKILL_STOP_IMMEDIATLY action in the extended struct, which adds a
        /// scaled rotation after the position.
        /// </summary>
        public void CreateSkillFace(long pid, long creatureID, Vector3 pos, Vector3 rot)
        {
            MSG_ACTION_WALK_POS_EX send = new MSG_ACTION_WALK_POS_EX();
            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.WALK_CMD_SKILL_STOP_IMMEDIATLY;

            send.userID = pid;
            send.creatureID = creatureID;

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            // Rotation components are scaled like positions. The receiving branch rebuilds them
            // with Quaternion.Euler, which reads them as degrees, so a 90 degree yaw travels as
            // 900000.
            send.rotX = (int)(rot.x * 10000.0f);
            send.rotY = (int)(rot.y * 10000.0f);
            send.rotZ = (int)(rot.z * 10000.0f);

            ConvertStruct(send);
        }

        /// <summary>
        /// Sends the skill face message built by CreateSkillFace, under the login guard.
        /// </summary>
        static public void SendSkillFace(long pid, long creatureID, Vector3 pos, Vector3 rot)
        {
            if (!GameClient.isLogin) {
                return;
            }


            MsgWalk msg = new MsgWalk();
            msg.CreateSkillFace(pid, creatureID, pos, rot);
            msg.SendMsg();
        }

        static public void SendRoleStopWalk(long pid, long creatureID, Vector3 pos, Vector3 rot)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateRoleStopWalk(pid, creatureID, pos);
            msg.SendMsg();
        }

        /// <summary>
        /// Private builder for ROLE_STOP, carrying ids and position in the plain
        /// MSG_ACTION_WALK_POS layout. The receiving branch eases the unit to this point over 0.2
        /// instead of snapping it.
        /// </summary>
        void CreateRoleStopWalk(long pid, long creatureID, Vector3 pos)
        {
            MSG_ACTION_WALK_POS send = new MSG_ACTION_WALK_POS();


            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.ROLE_STOP;

            send.userID = pid;
            send.creatureID = creatureID;
            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            ConvertStruct(send);
        }

        /// <summary>
        /// Sends the immediate stop built by CreateRoleStopWalkImmediatly.
        /// </summary>
        static public void SendRoleStopWalkImmediatly(long pid, long creatureID, Vector3 pos, Vector3 rot)
        {
            if (!GameClient.isLogin) {
                return;
            }

            MsgWalk msg = new MsgWalk();
            msg.CreateRoleStopWalkImmediatly(pid, creatureID, pos, rot);
            msg.SendMsg();
        }

        /// <summary>
        /// Builds ROLE_STOP_IMMEDIATLY in the extended struct so the receiver can snap both
        /// position and facing.
        /// </summary>
        void CreateRoleStopWalkImmediatly(long pid, long creatureID, Vector3 pos, Vector3 rot)
        {
            MSG_ACTION_WALK_POS_EX send = new MSG_ACTION_WALK_POS_EX();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.ROLE_STOP_IMMEDIATLY;

            send.userID = pid;
            send.creatureID = creatureID;

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            send.rotX = (int)(rot.x * 10000.0f);
            send.rotY = (int)(rot.y * 10000.0f);
            send.rotZ = (int)(rot.z * 10000.0f);

            ConvertStruct(send);
        }

        /// <summary>
        /// Reports the local player's position under WALK_CMD_WALK_PLAYER, setting only userID and
        /// the position. Returns false only when ConvertStruct fails.
        /// </summary>
        public bool CreateWalk(Vector3 pos)
        {
            MSG_ACTION_WALK_POS_PLAYER send = new MSG_ACTION_WALK_POS_PLAYER();

            send.msgHead.usType = (ushort)MsgType.WALK;
            send.msgHead.usSize = (ushort)Marshal.SizeOf(send);

            send.usAction = (ushort)WALK_CMD.WALK_CMD_WALK_PLAYER;

            send.userID = GameProcedure.GetUserID();

            send.posX = (int)(pos.x * 10000.0f);
            send.posY = (int)(pos.y * 10000.0f);
            send.posZ = (int)(pos.z * 10000.0f);

            if (!ConvertStruct(send))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Decodes one incoming walk message. Reads must follow the wire layout exactly, because
        /// each Parse call moves on to the next field. That is why every field of a branch is read
        /// even when the branch does not use it.
        /// </summary>
        public override void Process()
        {
            short action;

            // Type and size are read and dropped to get past the header to the action code.
            ParseShort();  //usType
            ParseShort();  //usSize
            action = ParseShort(); //usAction

            // An action with no case here falls through without reading anything further.
            switch ((WALK_CMD)action)
            {
                case WALK_CMD.WALK_CMD_WALK_PLAYER:
                    {
                        // pid and the raw scaled ints go straight to PlayerWalkManager, so it
                        // receives fixed-point values, not world units.
                        long pid = ParseInt64();

                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();

                        PlayerWalkManager.Instance().UpdatePlayerWalkInfo(pid, x, y, z);
                    }
                    break;
                case WALK_CMD.ROLE_WALKTO:
                    {
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                        int stop = ParseInt();

                        // Units are looked up by user id; creatureid is read only to keep the
                        // following reads aligned.
                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {
                           
                            // The local unit never takes a walk-to from the server: the message is
                            // logged as an error and the rest of it is dropped.
                            if (unit.IsSelf())
                            {
                                Debug.LogError("walkto should not happen in self");
                                return;
                            }
                            // A unit that is mid-spell keeps its spell movement, and the walk is
                            // dropped rather than queued.
                            if (unit.isSpellProcessing)
                                return;
                            Vector3 walkPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            // stop arrives scaled by 10000, so 5000 gives a 0.5 face time for
                            // RunTo.
                            float faceTime = stop / 10000.0f;
                            unit.RunTo(walkPos, faceTime);
                        }
                    }
                    break;
                case WALK_CMD.ROLE_STOP:
                    {
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                       

                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {
                            if (unit.IsSelf())
                            {
                                Debug.LogError("ROLE_STOP should not happen in self");
                                return;
                            }
                            Vector3 stopPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            // A stop is an eased move to stopPos with a fixed 0.2 face time rather
                            // than a snap. It also passes the true flag that ROLE_WALKTONEW uses.
                            unit.RunTo(stopPos, 0.2f,true);
                          
                        }
                    }
                    break;
                case WALK_CMD.ROLE_STOP_IMMEDIATLY:
                    {
                      
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                        int rx = ParseInt();
                        int ry = ParseInt();
                        int rz = ParseInt();

                        // There is no self check here, so even the local unit is snapped; this
                        // branch is also the path that restarts auto play for the active warrior.
                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {
                            Vector3 stopPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            // Rotation travels as scaled Euler degrees: ry = 900000 rebuilds as a
                            // 90 degree yaw.
                            Quaternion stopRot = Quaternion.Euler(new Vector3(rx / 10000.0f, ry / 10000.0f, rz / 10000.0f));
                            unit.RunImmediate(stopPos, stopRot);
                            unit.Stop();
                            // Auto play restarts only when a ControllerGvE exists and the stopped
                            // unit is FightMgr's activeWarrior.
                            if (ControllerGvE.Instance != null && FightMgr.Instance !=null && unit == FightMgr.Instance.activeWarrior)
                            ControllerGvE.Instance.RestartAuto(); 
                        }
                    }
                    break;
                case WALK_CMD.WALK_CMD_WALK_LOGOUT:
                    {
                        // A logout removes the player's walk record by pid.
                        long pid = ParseInt64();
                        PlayerWalkManager.Instance().DeletePlayerWalkInfo(pid);
                    }
                    break;
                case WALK_CMD.WALK_CMD_WALK_CHANGE_SCENE:
                    {
                        long pid = ParseInt64();
                        int entry = ParseInt();
                        // Leaving for any scene other than the city removes the player's walk
                        // record; a move into the city keeps it.
                        if (entry != Scene.CITY_ID) {
                            PlayerWalkManager.Instance().DeletePlayerWalkInfo(pid);
                        }
                    }
                    break;
                case WALK_CMD.WALK_REMOVE:
                    {
                        // The count is read as a short and cast to ushort, so raw values above
                        // 32767 count as up to 65535 entries. Each entry is one Int64 user id.
                        ushort count = (ushort)ParseShort();
                        for (Int32 i = 0; i < count; i++)
                        {
                            long userid = ParseInt64();

                            GameUnit unit = FightMgr.Instance.GetUnit(userid);

                            {
                                if (unit != null)
                                {
                                    // Creatures are kept while a PK battle controller exists. Any
                                    // other unit, and creatures outside such a battle, are
                                    // destroyed together with a warrior's pet and removed from
                                    // FightMgr.
                                    if (!(unit is Creature && ControllerPKBattle.Instance != null)) {
                                        Warrior att = unit as Warrior;
                                        if (att != null && att.pet != null) {
                                            UnityEngine.GameObject.Destroy(att.pet.gameObject);
                                        }
                                        UnityEngine.GameObject.Destroy(unit.gameObject);
                                        FightMgr.Instance.DelUnit(userid);
                                    }
                                }

                                // Pending-load and world battle records are cleared for every id,
                                // even when no unit was found or the unit was kept.
                                if (FightMgr.Instance.CheckLoadingPid(userid))
                                {
                                    FightMgr.Instance.RemoveLoadingPid(userid);
                                }

                                FightMgr.Instance.RemoveWorldBattleInfo(userid);
                            }


                        }
                    }
                    break;
                case WALK_CMD.WALK_FLY:
                    {
                        long userid = ParseInt64();
                        long masterid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();


                        // Returns when there is no FightMgr or no unit; nothing follows the
                        // switch, so returning skips only the rest of this action.
                        if (FightMgr.Instance == null) {
                            return;
                        }
                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit == null) {
                            return;
                        }
                        // Snaps to the sent point while keeping the unit's current rotation.
                        unit.RunImmediate(new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f), unit.transform.rotation);
                    }
                    break;
                // Same layout and guards as ROLE_WALKTO; the only difference is the true third
                // argument to RunTo.
                case WALK_CMD.ROLE_WALKTONEW:
                    {
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                        int stop = ParseInt();

                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {

                          
                            if (unit.IsSelf())
                            {
                                Debug.LogError("walkto should not happen in self");
                                return;
                            }
                            if (unit.isSpellProcessing)
                                return;
                            Vector3 walkPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            float faceTime = stop / 10000.0f;
                            unit.RunTo(walkPos, faceTime,true);


                        }
                    }
                    break;
                case WALK_CMD.WALK_CMD_SKILL_MOVE:
                    {
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                        int stop = ParseInt();

                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {
                            if (unit.IsSelf())
                            {
                                Debug.LogError("skillMote should not happen in self");
                                return;
                            }
                            // The reverse of the walk-to guard: a skill move applies only while
                            // the unit is processing a spell, and it uses MoveTo rather than
                            // RunTo.
                            if (!unit.isSpellProcessing) {
                                return;
                            }
                            Vector3 walkPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            float faceTime = stop / 10000.0f;
                            unit.MoveTo(walkPos, faceTime);

                        }
                    }
                    break;
                case WALK_CMD.WALK_CMD_SKILL_STOP_IMMEDIATLY:
                    {
                        long userid = ParseInt64();
                        long creatureid = ParseInt64();
                        int x = ParseInt();
                        int y = ParseInt();
                        int z = ParseInt();
                        int rx = ParseInt();
                        int ry = ParseInt();
                        int rz = ParseInt();

                        GameUnit unit = FightMgr.Instance.GetUnit(userid);

                        if (unit != null)
                        {
                            Vector3 stopPos = new Vector3(x / 10000.0f, y / 10000.0f, z / 10000.0f);
                            Quaternion stopRot = Quaternion.Euler(new Vector3(rx / 10000.0f, ry / 10000.0f, rz / 10000.0f));
                            // Sets position and rotation directly, with no Stop call and no self
                            // check, matching the fields CreateSkillFace sends.
                            unit.SetPosition(stopPos);
                            unit.SetRotationImmediate(stopRot);
                        }
                    }
                    break;
            }

        }


    }
}
