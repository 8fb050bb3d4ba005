/*
 * Applies server broadcasts about other players, monsters and world-battle participants to the
 * client's walk and fight state. Process skips the header, reads a command code and hands the rest
 * of the buffer to one handler, which reads its fields in wire order. City walk data and avatar
 * data merge into PlayerWalkManager entries, while battle handlers look units up in FightMgr by
 * pid. World-battle players arrive in two steps: first a ROLE_BATTLE_INFO record is stored in
 * FightMgr. Then a ROLE_BATTLE_AVATAR message loads the warrior asynchronously, guarded by a
 * loading-pid set and per-camp player caps.
 */
using System;
using UnityEngine;
using msg;

namespace msg
{
    public class MsgPlayerInfo : CMsg
    {
        public MsgPlayerInfo()
        {

        }

        void ProceePlayerInfosData()
        {
            // Fields are read in fixed wire order, and the name takes a fixed 32-length slot
            // whatever its actual length.
            Int64 userID = ParseInt64();
            string name = ParseString(32);
            UInt16 level = (UInt16)ParseShort();
            UInt16 vipLevel = (UInt16)ParseShort();
            int posX = ParseInt();
            int posY = ParseInt();
            int posZ = ParseInt();

            PlayerWalkObject info = new PlayerWalkObject();

            // GetPlayerWalkObject fills info by ref; when no entry exists, its walkInfo stays null
            // and a fresh record is used.
            PlayerWalkManager.Instance().GetPlayerWalkObject(userID, ref info);

            PlayerWalkInfo wInfo = new PlayerWalkInfo();
            // Copying the existing walk info keeps the avatar fields set by the avatar message.
            // Data and avatar updates can therefore arrive in either order without erasing each
            // other.
            if (info.walkInfo != null)
            {
                wInfo = new PlayerWalkInfo(info.walkInfo);
            }
            wInfo.userID = userID;
            wInfo.name = name;
            wInfo.usLv = level;
            wInfo.usVipLv = vipLevel;
            wInfo.posX = posX;
            wInfo.posY = posY;
            wInfo.posZ = posZ;

            PlayerWalkManager.Instance().AddPlayerWalkInfo(wInfo);
        }
        void ProcessPlayerInfosAvatar()
        {
            // Avatar payload: card, star and cosmetic values, followed by eight equipment slot ids
            // of 16 bits each.
            Int64 userID = ParseInt64();
            int cardIndex = ParseInt();
            UInt16 starLv = (UInt16)ParseShort();
            UInt16 itemStarLv = (UInt16)ParseShort();
            int title = ParseInt();
            int wing = ParseInt();
            int funnel = ParseInt();
            UInt16 awaken = (UInt16)ParseShort();
            UInt16 usHelm = (UInt16)ParseShort();
            UInt16 usArmor = (UInt16)ParseShort();
            UInt16 usGlove = (UInt16)ParseShort();
            UInt16 usBoot = (UInt16)ParseShort();
            UInt16 usRWeapon = (UInt16)ParseShort();
            UInt16 usLWeapon = (UInt16)ParseShort();
            UInt16 usBelt = (UInt16)ParseShort();
            UInt16 usCloak = (UInt16)ParseShort();

            PlayerWalkObject info = new PlayerWalkObject();

            PlayerWalkManager.Instance().GetPlayerWalkObject(userID, ref info);

            PlayerWalkInfo wInfo = new PlayerWalkInfo();
            if (info.walkInfo != null)
            {
                wInfo = new PlayerWalkInfo(info.walkInfo);
            }
            wInfo.userID = userID;
            wInfo.cardIndex = cardIndex;
            wInfo.starLv = starLv;
            wInfo.itemStarLv = itemStarLv;
            wInfo.title = title;
            wInfo.wing = wing;
            wInfo.funnel = funnel;
            wInfo.awaken = awaken;

            // Only these fields are overwritten; name, level and position from the data message
            // survive through the copy above.
            wInfo.avatarIDs.usHelm = usHelm;
            wInfo.avatarIDs.usArmor = usArmor;
            wInfo.avatarIDs.usGlove = usGlove;
            wInfo.avatarIDs.usBoot = usBoot;
            wInfo.avatarIDs.usRweapon = usRWeapon;
            wInfo.avatarIDs.usLweapon = usLWeapon;
            wInfo.avatarIDs.usbelt = usBelt;
            wInfo.avatarIDs.uscloak = usCloak;
            

            PlayerWalkManager.Instance().AddPlayerWalkInfo(wInfo);
        }
        
        void ProcessMonsterInfoData()
        {
            // In the city the message is dropped before its fields are read.
            if (Scene.IsInCity())
            {
                return;
            }
            long userId = ParseInt64();
            int creatureId = ParseInt();
            int posX = ParseInt();
            int posY = ParseInt();
            int posZ = ParseInt();
            int face = ParseInt();
            int force = ParseInt();
            int range = ParseInt();

            // A unit already registered under this id is not created twice.
            if (FightMgr.Instance.GetUnit(userId) != null)
            {
                return;
            }
            
            // face is used directly as an angle in degrees around the vertical axis.
            Quaternion rotation = Quaternion.AngleAxis(face, Vector3.up);

            // Positions are sent as fixed-point integers scaled by 10000, so 125000 becomes 12.5.
            // range uses the same scale.
            Vector3 pos = new Vector3(posX/10000.0f, posY/10000.0f, posZ/10000.0f);

            // In a club stage the boss data is handed to the level to spawn later, instead of
            // loading the creature now.
            if (LevelClubStage.current != null)
            {
                LevelClubStage.current.SetTmpBossInfo(creatureId, pos, rotation, userId, force, range / 10000.0f);
            }
            else
            {
                CreatureLoader.LoadCreatureFromServer(creatureId, pos, rotation, userId, force, range / 10000.0f);
            }
        }

        // 广播角色血量属性更改
        void ProcssHpAttr()
        {
            // Ignored in the city, like the other fight broadcasts in this class.
            if (Scene.IsInCity())
            {
                return;
            }
            
            Int64 pid = ParseInt64();
            
            GameUnit unit = FightMgr.Instance.GetUnit(pid);
            if (unit != null)
            {
                unit.hp = ParseInt64();
            }
        }
        
        // 角色复活
        void ProcessRoleCmdRevive()
        {
            if (Scene.IsInCity())
            {
                return;
            }
            
            // hp is the new current value and, for warriors handled below, also the new maximum.
            Int64 pid = ParseInt64();
            Int64 hp = ParseInt64();

            GameUnit unit = FightMgr.Instance.GetUnit(pid);
            if (unit == null)
            {
                return;
            }
            
            unit.hp = hp;

            // The GvE revive and the PK battle handling below are independent; without a PK battle
            // the method ends after ReviveUnit.
            if (ControllerGvE.Instance != null)
            {
                ControllerGvE.Instance.ReviveUnit(unit);
            }

            if (ControllerPKBattle.Instance == null)
            {
                return;
            }
            
            // The locally controlled warrior only gets its hp restored, with no repositioning or
            // reset.
            if (FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.pid == pid)
            {
                FightMgr.Instance.activeWarrior.SetMaxHp(hp);
                FightMgr.Instance.activeWarrior.hp = hp;
                return;
            }
            
            if (!(unit is Warrior))
            {
                return;
            }
            
            Warrior warrior = unit as Warrior;

            WarriorCard card = warrior.warriorCard;
            Vector3 revivePos = new Vector3();
            // The revive point uses the same 10000 fixed-point scale as other positions; 52000
            // gives 5.2.
            revivePos.x = 1.0f*ParseInt()/10000.0f;
            revivePos.y = 1.0f*ParseInt()/10000.0f;
            revivePos.z = 1.0f*ParseInt()/10000.0f;
            
            Vector3 pos = unit.transform.position;
            Quaternion rot = unit.transform.rotation;

            var doodadMask = 1 << LayerMask.NameToLayer("Doodad");
            var delta = revivePos - pos;
            bool inDoodad = Physics.Raycast(pos, delta, doodadMask);

            bool isInSafeZone = warrior.warriorCard.player.worldBattleCard.isInSafeZone;
            
            // The warrior is restored with hp as both max and current, stripped of buffs and
            // reactivated. RunImmediate then moves it to the revive point while it keeps its
            // current rotation.
            warrior.SetMaxHp(hp);
            warrior.hp = hp;
            warrior.DelAllBuff();
            warrior.ReActivate();
            
            warrior.SetMovementType(MovementTypes.NetNormal);
            warrior.RunImmediate(revivePos, rot);
            warrior.PlayAnimation("Idle");
            if (warrior == FightMgr.Instance.activeWarrior)
            {
                warrior.GetWarriorController().Reactive();
            }
            // Spell cooldowns and dodge points are refilled so the revived warrior starts fresh.
            warrior.ClearAllSpellCD();
            warrior.dodgePoint = Warrior.MAX_DODGE_POINT;
        }

        // 战场角色形象信息
        void ProcessRoleBattleAvatar()
        {
            // Nothing is read or loaded outside a PK battle.
            if (Scene.IsInCity() || ControllerPKBattle.Instance == null)
            {
                return;
            }
            
            long pid = ParseInt64();

            int entry = ParseInt();
            
            ushort level = (ushort)ParseShort();
            ushort itemStar = (ushort)ParseShort();
            int title = ParseInt();
            int wing = ParseInt();
            int funneltype = ParseInt();
            ushort awaken = (ushort)ParseShort();

            // The matching ROLE_BATTLE_INFO must already be stored; without it the avatar is
            // ignored.
            WorldBattleInfo userInfo = FightMgr.Instance.GetWorldBattleInfo(pid);
            if (userInfo == null)
            {
                return;
            }
            
            // A pid that is already loading is skipped, so repeated avatar messages during one
            // async load do not spawn two warriors.
            if (FightMgr.Instance.CheckLoadingPid(pid))
            {
                return;
            }

            // The pid is marked as loading before the cap check and the async load; each early
            // exit below removes the mark again.
            FightMgr.Instance.AddLodingPid(pid);
            
            // 己方人数超过上限 直接滚粗
            if (ControllerPKBattle.Instance != null)
            {
                if (userInfo.camp == ControllerPKBattle.Instance.camp)
                {
                    // A cap applies only when the maximum is above 1. With a max of 5 and 5
                    // own-side warriors already counted, this one is rejected; a max of 0 or 1
                    // never blocks.
                    if (ControllerPKBattle.Instance.maxSelfPlayerNum > 1 && ControllerPKBattle.Instance.curSelfPlayerNum >= ControllerPKBattle.Instance.maxSelfPlayerNum)
                    {
                        FightMgr.Instance.RemoveLoadingPid(pid);
                        return;
                    }
                }
                else
                {
                    if (ControllerPKBattle.Instance.maxEnemyPlayerNum > 1 && ControllerPKBattle.Instance.curEnemyPlayerNum >= ControllerPKBattle.Instance.maxEnemyPlayerNum)
                    {
                        FightMgr.Instance.RemoveLoadingPid(pid);
                        return;
                    }
                }   
            }
            
            WarriorCard wCard = new WarriorCard();
            wCard.entry = entry;
            wCard.stars = level;
            wCard.itemStars = itemStar;
            wCard.awaken = awaken;
            wCard.funneltype = funneltype;
            
            Player player = new Player();
            player.level = userInfo.userLev;
            player.vipLevel = userInfo.userVip;
            player.nickname = userInfo.userName;
            player.pid = (int) pid;
            
            player.title.level = title;
            player.wingCard = new WingCard();
            // wing packs rank and level as rank*100+level, so 1205 gives rank 12 and level 5.
            player.wingCard.rank = wing/100;
            player.wingCard.level = wing%100;
            
            wCard.player = player;
            player.worldBattleCard = new WorldBattleCard();
            player.worldBattleCard.camp = userInfo.camp;
            player.worldBattleCard.crystal = userInfo.crystal;
            player.worldBattleCard.isInSafeZone = false;
            
            WarriorLoader.LoadWarriorAsync(wCard, new Vector3(userInfo.posX / 10000.0f, userInfo.posY / 10000.0f, userInfo.posZ / 10000.0f), Quaternion.identity, (Warrior warrior) => 
            {
                // The loading mark acts as a claim. If it is still present, the load proceeds and
                // the mark is cleared; if it was removed meanwhile, the loaded warrior and its pet
                // are destroyed.
                if (FightMgr.Instance.CheckLoadingPid(pid))
                {
                    FightMgr.Instance.RemoveLoadingPid(pid);
                }
                else if (warrior != null)
                {
                    if (warrior.pet != null)
                    {
                        UnityEngine.Object.Destroy(warrior.pet.gameObject);
                    }
                    UnityEngine.Object.Destroy(warrior.gameObject);
                    return;
                }
                else
                {
                    return;
                }

                if (warrior == null)
                {
                   return;
                }
                
                // The scene may have changed during the async load, so the battle is checked again
                // and the warrior is discarded if it has ended.
                if (Scene.IsInCity() || ControllerPKBattle.Instance == null)
                {
                    if (warrior.pet != null)
                    {
                        UnityEngine.Object.Destroy(warrior.pet.gameObject);
                    }
                    UnityEngine.Object.Destroy(warrior.gameObject);
                    return;
                }
                
                TransformEx.AttachTo(warrior.transform, ControllerPKBattle.Instance.warriorRoot.transform);
                
                // 战区活动需求，不显示角色动作
                if (ControllerPKBattle.Instance.isHideWarriors && warrior.animator  != null)
                {
                    NGUITools.SetActiveChildren(warrior.animator.gameObject, false);
                }

                warrior.warriorCard.pid = (int) pid;
                FightPlayer fightPlayer = new FightPlayer();
                warrior.warriorCard.fightplayer = fightPlayer;
                // 设置属性。这里每次进来的属性不一样，因为buff是不断变化的
                warrior.SetMaxHp(userInfo.userMaxHp);
                warrior.hp = userInfo.userHp;
                
                warrior.SetMovementType(MovementTypes.NetNormal);
                // Camps map to team numbers starting at 31, so camp 1 is team 31 and camp 2 is
                // team 32.
                warrior.team = userInfo.camp - 1 + 31;
                // The HP bar style depends on whether the warrior shares the local player's camp.
                warrior.friendlyHpBar = userInfo.camp == ControllerPKBattle.Instance.camp;

                HudTarget hud = warrior.hudTarget;
                if (hud != null)
                {
                    hud.CreateHudPanel("WorldBattleHudPanel", 3, null, null);
                    hud.enabled = true;
                }

                // An existing unit for this user is swapped out and its object destroyed, so
                // FightMgr keeps one unit per user id.
                GameUnit oldUnit = FightMgr.Instance.GetUnit(userInfo.userId);
                if (oldUnit != null)
                {
                    FightMgr.Instance.SwitchUnit(userInfo.userId, warrior);
                    UnityEngine.Object.Destroy(oldUnit.gameObject);
                }
                else
                {
                    FightMgr.Instance.AddUnit(userInfo.userId, warrior);
                }

                // These counters feed the caps checked before loading, and only camps above 0 are
                // counted.
                if (userInfo != null && userInfo.camp > 0)
                {
                    if (ControllerPKBattle.Instance != null)
                    {
                        if (userInfo.camp == ControllerPKBattle.Instance.camp)
                        {
                            ControllerPKBattle.Instance.curSelfPlayerNum++;
                        }
                        else
                        {
                            ControllerPKBattle.Instance.curEnemyPlayerNum++;
                        }
                    }
                }  
            });
        }
        
        // 战区玩家的信息
        void ProcessRoleBattleInfo()
        {
            if (ControllerPKBattle.Instance == null)
            {
                return;
            }
            
            // The whole payload is read before deciding between updating a unit and storing new
            // info.
            long userId = ParseInt64();
            string userName = ParseString(32);
            UInt16 userLevel = (UInt16)ParseShort();
            UInt16 userVip = (UInt16)ParseShort();
            long userHp = ParseInt64();
            long userMaxHp = ParseInt64();
            int userPosX = ParseInt();
            int userPosY = ParseInt();
            int userPosZ = ParseInt();
            int forceId = ParseInt();
            int crystal = ParseInt();

            // A known warrior is updated in place and a known non-warrior is left as is; in both
            // cases no new info is stored.
            GameUnit oldUnit = FightMgr.Instance.GetUnit(userId);
            if (oldUnit != null)
            {
                if (oldUnit is Warrior)
                {
                    Warrior oldWarrior = oldUnit as Warrior;
                    oldWarrior.SetMaxHp(userMaxHp);
                    oldWarrior.hp = userHp;
                    if (oldWarrior.warriorCard != null)
                    {
                        oldWarrior.warriorCard.level = userLevel;
                    }

                    if (oldWarrior == FightMgr.Instance.activeWarrior)
                    {
                        // For the local warrior, the crystal value is applied after a 1.4 delay
                        // through ExecuteAfter, and the chain of references is checked again at
                        // that time.
                        oldWarrior.ExecuteAfter(() =>
                        {
                            if (oldWarrior != null && oldWarrior.warriorCard != null && 
                                oldWarrior.warriorCard.player != null && 
                                oldWarrior.warriorCard.player.worldBattleCard != null)
                            {
                                oldWarrior.warriorCard.player.worldBattleCard.crystal = crystal;
                            }
                        }, 1.4f);
                    }
                    else
                    {
                        oldWarrior.warriorCard.player.worldBattleCard.crystal = crystal;
                    }
                }
                return;
            }
            
            WorldBattleInfo userInfo = new WorldBattleInfo();
            userInfo.posY = userPosY;
            userInfo.posX = userPosX;
            userInfo.posZ = userPosZ;
            userInfo.userId = userId;
            userInfo.userName = userName;
            userInfo.userLev = userLevel;
            userInfo.userVip = userVip;
            userInfo.userHp = userHp;
            userInfo.userMaxHp = userMaxHp;
            userInfo.camp = forceId;
            userInfo.crystal = crystal;
            // Stored for the avatar message, which needs this record to build the warrior.
            FightMgr.Instance.AddWorldBattleInfo(userId, userInfo);
        }
     
        void ProcessRoleCmdReviveNew()
        {
            // Unlike the other revive handler, this one has no city check and reads the position
            // for any known unit.
            Int64 pid = ParseInt64();
            Int64 hp = ParseInt64();

            GameUnit unit = FightMgr.Instance.GetUnit(pid);
            if (unit == null)
            {
                return;
            }

            Vector3 revivePos = new Vector3();
            revivePos.x = 1.0f * ParseInt() / 10000.0f;
            revivePos.y = 1.0f * ParseInt() / 10000.0f;
            revivePos.z = 1.0f * ParseInt() / 10000.0f;

            // Both controllers may act on the same unit; the GvE path revives it after a 1.5 delay
            // instead of at once.
            if (ControllerPKBattle.Instance != null)
            {
                ControllerPKBattle.Instance.ReliveUnit(unit, revivePos, hp);
            }

            // 新剧情情况下走佣兵复活，延迟复活
            if (ControllerGvE.Instance != null)
            {
                ControllerGvE.Instance.DelayReviveUnit(hp, unit, 1.5f);
            }
        }

        // 角色hp最大值
        void ProcessCmdMaxHp()
        {
            Int64 pid = ParseInt64();
            Int64 hp = ParseInt64();
            Int64 maxHp = ParseInt64();

            GameUnit unit = FightMgr.Instance.GetUnit(pid);
            if (unit != null)
            {
                // The maximum is applied before the current value, the same order as the revive
                // and battle-info paths.
                unit.SetMaxHp(maxHp);
                unit.hp = hp;
            }
        }
                
        public override void Process()
        {
            ParseShort();
            ParseShort();

            PLAYER_INFO_CMD usCmd = (PLAYER_INFO_CMD)ParseShort();

            // Unknown commands are ignored and their payload is left unread.
            switch(usCmd)
            {
                case PLAYER_INFO_CMD.PLAYER_INFOS_DATA:
                    ProceePlayerInfosData();
                    break;
                case PLAYER_INFO_CMD.PLAYER_INFOS_AVATAR:
                    ProcessPlayerInfosAvatar();
                    break;
                case PLAYER_INFO_CMD.MONSTER_INFO_DATA:
                    ProcessMonsterInfoData();
                    break;
                case PLAYER_INFO_CMD.HP_ATTR:
                    ProcssHpAttr();
                    break;
                case PLAYER_INFO_CMD.ROLE_CMD_RELIVE:
                    ProcessRoleCmdRevive();
                    break;
                case PLAYER_INFO_CMD.ROLE_BATTLE_AVATAR:
                    ProcessRoleBattleAvatar();
                    break;
                case PLAYER_INFO_CMD.ROLE_BATTLE_INFO:
                    ProcessRoleBattleInfo();
                    break;
                case PLAYER_INFO_CMD.ROLE_CMD_RELIVE_NEW:
                    ProcessRoleCmdReviveNew();
                    break;
                case PLAYER_INFO_CMD.ROLE_CMD_MAX_HP:
                    ProcessCmdMaxHp();
                    break;
            }
        }
    }
}
