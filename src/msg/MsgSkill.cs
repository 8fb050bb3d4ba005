/*
 * Builds outgoing skill-command messages and dispatches incoming ones for the fight system. Each
 * Create method fills one fixed-layout struct: it sets the header type to SKILL_CMD, the header
 * size to the struct's marshalled size and an action code, scales float vectors by 10000 into
 * ints, and passes the struct to ConvertStruct from CMsg. The static Send helpers build on a fresh
 * instance and then call SendMsg. Process reads the header and action code, then calls a handler
 * that reads the remaining fields in wire order and acts on units looked up through
 * FightMgr.Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msg
{
	public class MsgSkill : CMsg
	{
        /// <summary>
        /// Per-instance damage batch; CreateSkillDamageList resets it and allocates its array, and
        /// AppendSkillDamage adds to it, so CreateSkillDamageList has to run first on the same
        /// instance.
        /// </summary>
        SkillDamageList listSkillDamage = new SkillDamageList();

        public MsgSkill()
		{

		}

        /// <summary>
        /// Resets the batch to zero entries with a new 20-slot array, so a second call discards
        /// earlier entries. It always returns true.
        /// </summary>
        public bool CreateSkillDamageList(long pid, int idxskill)
        {
            listSkillDamage.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            listSkillDamage.msgHead.usSize = (ushort)Marshal.SizeOf(listSkillDamage);
            listSkillDamage.usAction = (ushort)SKILL_CMD.DAMAGE;
            listSkillDamage.idskillcaster = pid;
            listSkillDamage.idxskill = idxskill;
            listSkillDamage.nNum = 0;
            listSkillDamage.vecSkillDamage = new SkillDamage[20];
            return true;
        }

        //////////////////////////////////////////////////////////////////
        // 获得隐身Buff属性
        public bool CreateAcquireInvisible(long pid, int idxskill, int time)
        {
            // Requests a transparent-type special buff lasting time for the given skill. Returns
            // false only when ConvertStruct rejects the struct.
            SPECIAL_BUFF_DATA req;
            req = new SPECIAL_BUFF_DATA();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            // The header size is the marshalled byte length of the whole struct, cast to ushort to
            // fit the header field.
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.SPECIAL_BUFF;
            req.pid = pid;
            req.idSkill = idxskill;
            req.nTime = time;
            req.type = (byte)BuffTypes.transparent;
            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Build and send on a throwaway instance. SendMsg is called whatever
        /// CreateAcquireInvisible returned.
        /// </summary>
        public static void SendAcquireInvisible(long pid, int idxskill, int time)
        {
            MsgSkill temp;
            temp = new MsgSkill();
            temp.CreateAcquireInvisible(pid, idxskill, time);
            temp.SendMsg();
        }


        //------------------------------
        //skill damage
        //------------------------------
        public bool AppendSkillDamage(long idBeattack, long creatureID, int hp, int damage, Int16 hitresult)
        {
            // Capacity is 20, the size allocated in CreateSkillDamageList. For example, with nNum
            // at 19 the entry goes to slot 19 and nNum becomes 20, and the next call returns false
            // without changing anything.
            if (listSkillDamage.nNum >= 20)
            {
                return false;
            }
            // Writes into the first free slot, index nNum; the count only advances after all
            // fields are set.
            listSkillDamage.vecSkillDamage[listSkillDamage.nNum].idbeattack = idBeattack;
            listSkillDamage.vecSkillDamage[listSkillDamage.nNum].nDamage = damage;
            listSkillDamage.vecSkillDamage[listSkillDamage.nNum].hp = hp;
            listSkillDamage.nNum++;
            return true;
        }
        public void SendSkillDamageMsg()
        {
        }

        /// <summary>
        /// Reports the ids of living objects held by FightMgr, capped at 30. With 45 alive, nLen is
        /// 30 and only the first 30 are copied. With 12 alive, nLen is 12 and slots 12 to 29 stay
        /// 0.
        /// </summary>
        public void CreateAliveObj()
        {
            ALIVE_OBJ_ID aliveObj = new ALIVE_OBJ_ID();
            aliveObj.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            aliveObj.msgHead.usSize = (ushort)Marshal.SizeOf(aliveObj);
            aliveObj.usAction = (ushort)SKILL_CMD.ALIVE_OBJ;
            List<long> vec = FightMgr.Instance.GetAliveObj();
            aliveObj.nLen = (ushort)((vec.Count <= 30) ? vec.Count : 30);
            // The id array is always 30 long, whatever nLen is.
            aliveObj.ids = new long[30];

            for (int i = 0; i < aliveObj.nLen; i++)
            {
                aliveObj.ids[i] = vec[i];
            }

            // Returns void, so a conversion failure cannot be seen by SendAliveObj.
            if (!ConvertStruct(aliveObj))
            {
                return;
            }
        }
        /// <summary>
        /// Always returns true, even if building failed.
        /// </summary>
        public static bool SendAliveObj()
        {
            MsgSkill temp = new MsgSkill();
            temp.CreateAliveObj();
            temp.SendMsg();
            return true;
        }

        /// <summary>
        /// Build and send on a fresh instance. Returns true whatever CreateEffectBuff returned.
        /// </summary>
        public static bool SendEffectBuff(long pid, int idxskill, int idSpelleffect, int[] vecHits, int num)
        {
            MsgSkill temp = new MsgSkill();
            temp.CreateEffectBuff(pid, idxskill, idSpelleffect, vecHits, num);
            temp.SendMsg();
            return true;
        }

        /// <summary>
        /// Copies the first num hit ids into a fixed 20-slot array. num must be at most 20 and at
        /// most vecHits.Length, or the copy throws IndexOutOfRangeException.
        /// </summary>
        public bool CreateEffectBuff(long pid, int idxskill, int idSpelleffect, int[] vecHits, int num)
        {
            SKILLEFFECTBUFF_HIT req = new SKILLEFFECTBUFF_HIT();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.EFFECTBUFF;
            req.idUser = pid;
            req.idSkill = idxskill;
            req.idSpellEffect = idSpelleffect;
            req.numHit = num;
            req.vecHits = new int[20];

            for (int i = 0; i < num; ++i)
            {
                req.vecHits[i] = vecHits[i];
            }

            if (!ConvertStruct(req))
            {
                return false;
            }

            return true;
        }


        //------------------------------
        //放技能
        //------------------------------
        public bool CreateSKillCast(long pid, long creatureID, int idxskill, Vector3 vPos, Vector3 vForward, long pidTarget, byte isSubSpell = 0)
        {
            // Announces a skill cast with the caster's position and facing. Each float is
            // multiplied by 10000 and truncated toward zero, so x = 1.23456 is sent as 12345.
            // isSubSpell defaults to 0.
            SKILL_CAST req = new SKILL_CAST();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.CAST;
            req.userID = pid;
            req.creatureID = creatureID;
            req.idxskill = (int)idxskill;
            req.vRotX = (int)(vForward.x * 10000);
            req.vRotY = (int)(vForward.y * 10000);
            req.vRotZ = (int)(vForward.z * 10000);
            req.vPosX = (int)(vPos.x * 10000);
            req.vPosY = (int)(vPos.y * 10000);
            req.vPosZ = (int)(vPos.z * 10000);
            req.pidTarget = pidTarget;
            req.isSubSpell = isSubSpell;

            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        public bool CreateSKillHit(long pid, Vector3 vPos, int idxskill, int[] vecHits, int num,
                                  short hitmode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
        {
            // Reports a hit with up to 20 target ids. The 20-slot limit and the vecHits length
            // bound num, as in CreateEffectBuff. hitmode and the four params default to 0.
            SKILL_HIT req = new SKILL_HIT();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.HIT;
            req.idUser = pid;
            req.idSkill = idxskill;
            req.param1 = param1; //觉醒技能连击其实的帧数
            req.param2 = param2; //预留
            req.param3 = param3; //预留
            req.param4 = param4; //预留
            req.vPosX = (int)(vPos.x * 10000);
            req.vPosY = (int)(vPos.y * 10000);
            req.vPosZ = (int)(vPos.z * 10000);
            req.hitMode = hitmode;
            req.numHit = num;
            req.vecHits = new int[20];

            // The loop bound is req.numHit, which was just set to num.
            for (int i = 0; i < req.numHit; i++)
            {
                req.vecHits[i] = vecHits[i];
            }

            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        public bool CreateSKillHitBack(long pid, Vector3 vPos, Vector3 vForward, float time, float dis)
        {
            // Knock-back request. time and dis use the same 10000 scaling as the vectors, so time
            // 0.5 becomes 5000, and ProcessHitBack divides by 10000 to restore it.
            SKILL_HIT_BACK req = new SKILL_HIT_BACK();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.HITBACK;
            req.idUser = pid;
            req.time = (int)(time * 10000);
            req.dis = (int)(dis * 10000);
            req.vRotX = (int)(vForward.x * 10000);
            req.vRotY = (int)(vForward.y * 10000);
            req.vRotZ = (int)(vForward.z * 10000);
            req.vPosX = (int)(vPos.x * 10000);
            req.vPosY = (int)(vPos.y * 10000);
            req.vPosZ = (int)(vPos.z * 10000);

            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        // technique break response
        public bool CreateSkillBreak(long creatureID, int skillID)
        {
            // Carries only the creature id and skill id of the broken buff.
            SKILL_BUFF_BREAK req = new SKILL_BUFF_BREAK();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.BUFF_BREAK;
            req.creatureID = creatureID;
            req.skillID = skillID;

            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        public bool CreateSkillCDOrRemainChange(long pid, int skillID, int remain, int CD)
        {
            // remain and CD are sent as given, without the 10000 scaling.
            SKILL_CD_DATA req = new SKILL_CD_DATA();
            req.msgHead.usType = (ushort)MsgType.SKILL_CMD;
            req.msgHead.usSize = (ushort)Marshal.SizeOf(req);
            req.usAction = (ushort)SKILL_CMD.SKIL_CD;
            req.pid = pid;
            req.idSkill = skillID;
            req.CD = CD;
            req.remain = remain;

            if (!ConvertStruct(req))
            {
                return false;
            }
            return true;
        }

        //////////////////////////////////////////////
        // process messages

        public override void Process()
        {
            // skip msg head
            ParseShort();
            // The two shorts before the action are the header type and size, read only to move the
            // parse position forward.
            ParseShort();
            // Every handler after this reads its fields in a fixed order, so a case that reads the
            // wrong width shifts every later value.
            short nAction = ParseShort();


            // An action that matches no case does nothing. HIT and SKILL_BUFF are matched but
            // ignored. Nothing follows the switch, so the return in some cases and the break in
            // others have the same effect.
            switch ((SKILL_CMD)nAction)
            {
                case SKILL_CMD.CAST:		    // 施放
                    ProcessCastSkill();
                    break;
                case SKILL_CMD.HIT:                 //击中
                    break;
                case SKILL_CMD.HITBACK:    //击中后退
                    ProcessHitBack();
                    break;
                case SKILL_CMD.DAMAGE:                // 伤害
                    ProcessDamage();
                    break;
				case SKILL_CMD.ALIVE_OBJ:			// 存活对象
                    ProcessAliveObj();
					break;
                case SKILL_CMD.BUFF_BREAK:			// buff break (被打断)
                    ProcessBuffBreak();
                    break;
                case SKILL_CMD.MONSTER_HP_VALUE: // 怪物HP
                {
                    long pid1 = ParseInt64();
                    long value = ParseInt64();
                    GameUnit unit = FightMgr.Instance.GetUnit(pid1);
                    if(unit == null)
                        return;
                    unit.ShowFloatingText(value);
                }
                    break;
                case SKILL_CMD.ADD_HP:
                {
                    long pid1 = ParseInt64();
                    long value = ParseInt64();
                    GameUnit unit = FightMgr.Instance.GetUnit(pid1);
                    if(unit == null)
                        return;
                    unit.ShowHealText(value);
                }
                    break;
                case SKILL_CMD.ABSORB_DAMAGE:
                {
                    long pid1 = ParseInt64();
                    int value = ParseInt();
                    GameUnit unit = FightMgr.Instance.GetUnit(pid1);
                    if(unit == null)
                        return;
                    HudTarget hudTarget = unit.hudTarget;
                    // The text is added only when the unit has both a HUD target and a HUD panel.
                    // It is the localized absorb label followed by the value, in the Heal style.
                    if(hudTarget != null && hudTarget.hudPanel != null)
                        hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Absorb") + value, (int)GameUnitFloatingTextStyles.Heal);
                }
                    break;
                case SKILL_CMD.SKILL_BUFF:
                    break;
                case SKILL_CMD.COMBO_DATA:
                {
                    // pid
                    long pid1 = ParseInt64();
                    int hitNum = ParseInt();
                    if (FightMgr.Instance == null)
                        return ;
                    FightMgr.Instance.serverHitNum = hitNum;
                }
                    break;
                case SKILL_CMD.BUFF_DATA_NEW:
                    ProcessBuffDataNew();
                    return;
                case SKILL_CMD.CAST_NEW:
                    ProcessCastNew();
                    return ;
                case SKILL_CMD.CMD_FUNNEL:
                    ProcessCmdFunel();
                    return;
                case SKILL_CMD.CMD_DIE_FLAY:
                    // Sets FightMgr's stopOtherFlag; the message carries no further fields.
                    if (FightMgr.Instance != null)
                        FightMgr.Instance.stopOtherFlag = true;
                    break;
                case SKILL_CMD.SPECIAL_DAMAGE:
                    ProcessSpecialDamage();
                    break;
            }
        }

		/// <summary>
		/// 对方被击退
		/// </summary>
        private void ProcessHitBack()
        {
            // Reads the fields in the order CreateSKillHitBack writes them and divides each by
            // 10000. For example, a raw time of 5000 becomes 0.5.
            long pid = ParseInt64();
            float time = (float)ParseInt()/10000;
            float dis = (float)ParseInt() / 10000;
            Vector3 vForward = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);
            Vector3 vPos = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);

            GameUnit unitTarget = FightMgr.Instance.GetUnit(pid);

            if (unitTarget != null)
            {
                // The closure captures the parsed values and hands the turn and throw-back to
                // YieldExcute on the target instead of running them here.
                Action exeHitBack = () =>
                {
                    unitTarget.transform.forward = vForward;
                    unitTarget.ThrowBackSyn(vPos, vForward, time, dis);
                };
                unitTarget.YieldExcute(exeHitBack);
            }
        }
        
		/// <summary>
		/// 有人施放技能
		/// </summary>
        private void ProcessCastSkill()
        {
            // Field order is user id, creature id, skill, rotation, position and target; the
            // creature id is read but not used. isSubSpell, which CreateSKillCast writes after the
            // target, is not read here.
            long userId = ParseInt64();
            long createId = ParseInt64();
            int idSkill = ParseInt();
            Vector3 vRot = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);
            Vector3 vPos = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);
            long pidTarget = ParseInt64();

            // Casts from the local player are skipped, and so are all casts in robot PK mode.
            GameUnit unitCaster = FightMgr.Instance.GetUnit(userId);

            // caster
            if (unitCaster != null)
            {
                // 排除自己
                if (unitCaster.IsSelf())
                    return;

                if (ControllerPK.Instance != null && ControllerPK.Instance.isRobot)
                    return;

                // pkbattle assistMode monster confront skill;
                if (ControllerPKBattle.Instance != null || ControllerPK.Instance != null)
                {
                    // In either PK mode, if the caster's ultimate is a RepeatSpell whose end
                    // sub-spell matches this skill, the ultimate's coroutines are stopped. If that
                    // sub-spell is still processing, the cast is dropped.
                    if (unitCaster.spellFilter != null)
                    {
                        var ultimate = unitCaster.spellFilter.ultimateSpell as RepeatSpell;
                        if (ultimate != null && ultimate.subEndSpell != null && ultimate.subEndSpell.skillentry == idSkill)
                        {
                            ultimate.StopAllCoroutines();
                            if (ultimate.subEndSpell.isProcessing)
                                return;
                        }
                    }
                }


                // A unit with a command manager gets the cast queued as a command. Other units
                // snap to the rotation and cast at once.
                if (unitCaster.cmdMgr != null)
                {
                    SkillCastCmds cmd = new SkillCastCmds();
                    cmd.targetRotation = Quaternion.LookRotation(vRot);
                    cmd.vTargetPos = vPos;
                    cmd.idSkill = idSkill;
                    cmd.pidTarget = pidTarget;

                    unitCaster.cmdMgr.AddCmd(cmd);
                }
                else
                {
                    unitCaster.RunImmediate(unitCaster.transform.position, Quaternion.LookRotation(vRot));

                    // in pkbattle mode, confront another monster
					if (ControllerPKBattle.Instance != null)
					{
						// In PK battle mode the cast is aimed at the target unit when it exists.
						// Otherwise it falls through to an untargeted cast.
						GameUnit targetUnit = FightMgr.Instance.GetUnit(pidTarget);
						if (targetUnit != null)
						{
							unitCaster.CastSyn(idSkill,targetUnit);
							return ;
						}
					}

                    unitCaster.CastSyn(idSkill,null);
                }
            }
        }


        private void ProcessDamage()
        {
            // The header is caster, skill, knock-back mode, direction, time and count. Each entry
            // then holds a target id, damage, hp and hit result, with widths long, int, long and
            // int.
            long pidCaster = ParseInt64();
            int idSkill = (int)ParseInt();
            Int16 nKnockBack = ParseShort();
            int nDirX = ParseInt();
            int nDirY = ParseInt();
            int nDirZ = ParseInt();
            int nTime = ParseInt();
            int num = ParseShort();
            GameUnit unitCaster = FightMgr.Instance.GetUnit(pidCaster);            
            SkillDamage[] skillDamage = new SkillDamage[num];
            // All entries are parsed before any unit lookup, so the stream is fully consumed even
            // when the caster is unknown.
            for (int i = 0; i < num; ++i)
            {
                skillDamage[i].idbeattack = ParseInt64();
                skillDamage[i].nDamage = ParseInt();
                skillDamage[i].hp = ParseInt64();
                skillDamage[i].hitresult = ParseInt();
            }

            // An unknown caster hands the whole batch to FightMgr.
            if (unitCaster == null)
            {
                FightMgr.Instance.GetDamageFromServer(skillDamage);
                return;
            }

            NormalSpellBase spell = unitCaster.GetSpellByID(idSkill);
            // Without a matching spell, each known target takes the damage directly. Targets are
            // launched only when the knock-back mode is FLY, with the direction and time divided
            // by 10000; for example, a raw time of 2500 becomes 0.25.
            if (spell == null)
            {
                for (int i = 0; i < skillDamage.Length; ++i)
                {
                    GameUnit unitTarget = FightMgr.Instance.GetUnit(skillDamage[i].idbeattack);
                    if (unitTarget == null)
                    {
                        continue;
                    }
                    unitTarget.GetDamageByServer(unitCaster, skillDamage[i].nDamage, skillDamage[i].hitresult, skillDamage[i].hp);

                    if (nKnockBack != (short)HIT_MODE.FLY)
                        continue;
                    
                    float dirX = (float)nDirX / 10000;
                    float dirY = (float)nDirY / 10000;
                    float dirZ = (float)nDirZ / 10000;
                    float time = (float)nTime / 10000;

                    unitTarget.PlayHitFly(unitCaster, dirX, dirY, dirZ, time);

                }
            }
            else
            {
                // The spell receives the raw scaled direction ints, not the divided floats.
                spell.HitTargetFromServer(skillDamage, nKnockBack, nDirX, nDirY, nDirZ);

            }
        }
        private void ProcessAliveObj()
        {
            // A short count is followed by that many 64-bit ids, and the full list goes to
            // FightMgr for comparison.
            int nLen = ParseShort();
            List<long> ids = new List<long>();
            for (int i = 0; i < nLen; i++)
            {
                long id = ParseInt64();
                ids.Add(id);
            }
            FightMgr.Instance.CheckAliveObj(ids);
        }

        private void ProcessBuffBreak()
        {
            // creatore id
            long pidUnit = ParseInt64();
            // skill id 
            int idSkill = ParseInt();

            GameUnit unitCaster = FightMgr.Instance.GetUnit(pidUnit);
            if (unitCaster == null)
                return;
            unitCaster.InterruptCurrentSpell();
        }
        private void ProcessBuffDataNew()
        {
            // userId
            long userId = ParseInt64();
            // caster id
            long casterId = ParseInt64();
            // skill id 
            int skillId = ParseInt();
            // buff style id
            int buffId = ParseInt();
            // is_attack
            byte is_attack = ParseByte();
            // is_disappear
            byte is_disappear = ParseByte();

            GameUnit userUnit = FightMgr.Instance.GetUnit(userId);
            GameUnit casterUnit = FightMgr.Instance.GetUnit(casterId);
            // Only the caster must exist; the user unit may be null when passed on.
            if (casterUnit == null)
                return ;
            // The buff id is passed as a float divided by 1000, so 2500 becomes 2.5.
            FightMgr.Instance.ProcessFromTarget(userUnit, casterUnit,
                (float)buffId * 1 / 1000, skillId, is_attack);

        }

        private void ProcessCastNew()
        {
            // Same layout as ProcessCastSkill. After skipping self-casts, this path has no robot
            // or ultimate check and no command queue: the caster faces a known target and casts at
            // it, or casts with no target.
            long userId = ParseInt64();
            long createId = ParseInt64();
            int idSkill = ParseInt();
            Vector3 vRot = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);
            Vector3 vPos = new Vector3(((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000, ((float)ParseInt()) / 10000);
            long pidTarget = ParseInt64();

            GameUnit unitCaster = FightMgr.Instance.GetUnit(userId);

            // caster
            if (unitCaster != null)
            {
                // 排除自己
                if (unitCaster.IsSelf())
                    return;

                GameUnit unitTarget = FightMgr.Instance.GetUnit(pidTarget);

                if (unitTarget != null)
                {
                    unitCaster.FaceToImmediate(unitTarget.transform.position);

                    unitCaster.CastSyn(idSkill,unitTarget);
                }
                else
                {
                    unitCaster.CastSyn(idSkill);
                }
            }
        }

        private void ProcessSpecialDamage()
        {
            // The count is read as a short and reinterpreted as ushort, so it ranges from 0 to
            // 65535, and a raw -1 loops 65535 times.
            long pidCaster = ParseInt64();
            int idSkill = ParseInt();
            ushort num = (ushort)ParseShort();
            for (int i = 0; i < num; ++i)
            {
                // Each entry is parsed before the null check, so skipped units still consume their
                // bytes. hp is overwritten directly on known units before the text is shown.
                long pidTarget = ParseInt64();
                int dmg = ParseInt();
                long hp = ParseInt64();
                GameUnit unitTarget = FightMgr.Instance.GetUnit(pidTarget);
                if (unitTarget == null)
                    continue;
                unitTarget.hp = hp;
                unitTarget.ShowSpecifiedFloatingText(dmg, idSkill);
            }

        }

        private void ProcessCmdFunel()
        {
            //owner id
            long ownerId = ParseInt64();
            // skill id 
            int idSkill = ParseInt();
            
            // Each guard must pass in turn: the owner is a Warrior, it has a pet, the pet has a
            // PetBuffSpell, and the pet has a controller. Then the pet casts that buff spell's
            // skill with the warrior as target.
            GameUnit unit = FightMgr.Instance.GetUnit(ownerId);
            if(unit == null || !(unit is Warrior))
                return;
            Warrior warrior = unit as Warrior;
            if(warrior.pet == null)
                return;
            PetBuffSpell petBuffSpell = warrior.pet.GetComponent<PetBuffSpell>();
            if(petBuffSpell == null)
                return;
            WarriorController controller = warrior.pet.GetWarriorController();
            if(controller == null)
                return;

            warrior.pet.CastSyn(petBuffSpell.skillentry, warrior);
        }
        
	}
}
