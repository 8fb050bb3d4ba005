// Stand-in for the game's servers: the online battles by scene; skill hits judged by unit id from the hp it keeps,
// PK finishes answered from it, the club stage's boss, the world battle's camps and the world boss's hp and ranks.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class TcpServer
    {
        const ushort SKILL_HIT = 2, SKILL_DAMAGE = 5, PK_START = 1, PK_FINISH = 3;
        const int SKILL_HIT_SIZE = 132, MAX_HITS = 20;

        const ushort TYPE_CLUB = 24, CLUB_HP = 2, INFO_MONSTER = 8, INFO_BATTLE = 12;
        const ushort WB_SWITCH = 1, WB_HP = 2, WB_RANK = 3, WB_TIMELEFT = 4, WB_BEGIN = 5, WB_REVIVE_CD = 10, WB_REENTER = 12;

        // the server's data: "combat" (hp, damage), "clubStage" (its scene, the boss's unit id, creature and position)
        // "worldBattle" (its scene and each camp's spawn position) and "worldBoss" (as the club's boss, with its hp, the
        // fight's time and the revive protection time)
        public static JsonNode BattleData;

        // the camp of each player in the world battle
        readonly Dictionary<long, int> camps = new Dictionary<long, int>();

        // the hp of each unit by scene, and the players who started a PK in each scene
        readonly Dictionary<int, Dictionary<long, long>> unitHp = new Dictionary<int, Dictionary<long, long>>();
        readonly Dictionary<int, HashSet<long>> pkPlayers = new Dictionary<int, HashSet<long>>();

        // each player's damage to the world boss
        readonly Dictionary<long, long> bossDamage = new Dictionary<long, long>();

        bool HandleBattle(Session session, ushort type, ushort action, byte[] frame)
        {
            if (type == TYPE_SKILL && action == SKILL_HIT && frame.Length >= SKILL_HIT_SIZE)
            {
                Hit(session, frame);
                return true;
            }
            if (type == TYPE_WALK && action == WALK_CHANGE_SCENE && frame.Length >= 18 && BitConverter.ToInt32(frame, 14) == (int)BattleData["clubStage"]["scene"])
            {
                SendBoss(session, BattleData["clubStage"]);
                return false;
            }
            if (type == TYPE_WALK && action == WALK_CHANGE_SCENE && frame.Length >= 18 && BitConverter.ToInt32(frame, 14) == (int)BattleData["worldBoss"]["scene"])
            {
                EnterWorldBoss(session);
                return false;
            }
            if (type == TYPE_WBOSS)
                return WorldBossRequest(session, action);
            if (type == TYPE_WALK && action == WALK_CHANGE_SCENE && frame.Length >= 18)
                ChangeWorldBattleScene(session, BitConverter.ToInt32(frame, 14));
            if (type == TYPE_PK && action == PK_FINISH)
            {
                FinishPK(session);
                return true;
            }
            if (type == TYPE_PK && action == PK_START)
            {
                lock (pkPlayers)
                {
                    if (!pkPlayers.ContainsKey(session.scene))
                        pkPlayers[session.scene] = new HashSet<long>();
                    pkPlayers[session.scene].Add(session.pid);
                }
            }
            if ((type == TYPE_PK || type == TYPE_GVE) && frame.Length <= 6)
            {
                byte[] body = BitConverter.GetBytes(session.pid);
                frame = Frame(type, action, body);
            }
            if (type == TYPE_PK || type == TYPE_GVE)
            {
                ToScene(session.scene, frame);
                return true;
            }
            return false;
        }

        void Hit(Session session, byte[] frame)
        {
            long caster = BitConverter.ToInt64(frame, 6);
            bool owned = Players().Exists(p => p.pid == caster);
            if (owned ? caster != session.pid : Players().Find(p => p.scene == session.scene) != session)
                return;
            int num = Math.Min(BitConverter.ToInt32(frame, 48), MAX_HITS);
            long damage = (long)BattleData["combat"]["damage"];
            List<byte> body = new List<byte>();
            body.AddRange(BitConverter.GetBytes(caster));
            body.AddRange(BitConverter.GetBytes(BitConverter.ToInt32(frame, 14)));
            body.AddRange(new byte[2 + 4 * 4]);
            body.AddRange(BitConverter.GetBytes((short)num));
            long clubHp = -1;
            lock (unitHp)
            {
                if (!unitHp.ContainsKey(session.scene))
                    unitHp[session.scene] = new Dictionary<long, long>();
                Dictionary<long, long> hp = unitHp[session.scene];
                for (int i = 0; i < num; i++)
                {
                    long unit = BitConverter.ToInt32(frame, 52 + 4 * i);
                    long before;
                    bool boss = unit == (long)BattleData["worldBoss"]["boss"];
                    if (!hp.TryGetValue(unit, out before))
                        before = (long)BattleData[boss ? "worldBoss" : "combat"]["hp"];
                    if (boss)
                        lock (bossDamage)
                            bossDamage[caster] = (bossDamage.TryGetValue(caster, out long done) ? done : 0) + Math.Min(before, damage);
                    hp[unit] = Math.Max(0, before - damage);
                    body.AddRange(BitConverter.GetBytes(unit));
                    body.AddRange(BitConverter.GetBytes((int)damage));
                    body.AddRange(BitConverter.GetBytes(before));
                    body.AddRange(BitConverter.GetBytes(0));
                    if (unit == (long)BattleData["clubStage"]["boss"])
                        clubHp = hp[unit];
                }
            }
            ToScene(session.scene, Frame(TYPE_SKILL, SKILL_DAMAGE, body.ToArray()));
            if (clubHp >= 0)
                ToScene(session.scene, Frame(TYPE_CLUB, CLUB_HP, BitConverter.GetBytes(clubHp)));
            if (session.scene == (int)BattleData["worldBoss"]["scene"])
                TellWorldBoss(session.scene);
        }

        long BossHp()
        {
            long hp;
            lock (unitHp)
            {
                Dictionary<long, long> scene;
                if (unitHp.TryGetValue((int)BattleData["worldBoss"]["scene"], out scene) && scene.TryGetValue((long)BattleData["worldBoss"]["boss"], out hp))
                    return hp;
            }
            return (long)BattleData["worldBoss"]["hp"];
        }

        // the world boss is open: the boss, the fight's time left (no preparation), its hp
        void EnterWorldBoss(Session session)
        {
            JsonNode boss = BattleData["worldBoss"];
            SendBoss(session, boss);
            Send(session, Frame(TYPE_WBOSS, WB_SWITCH, new byte[] { 1 }));
            List<byte> time = new List<byte>(BitConverter.GetBytes(0));
            time.AddRange(BitConverter.GetBytes((int)boss["time"]));
            Send(session, Frame(TYPE_WBOSS, WB_TIMELEFT, time.ToArray()));
            Send(session, BossHpFrame());
        }

        byte[] BossHpFrame()
        {
            List<byte> body = new List<byte>(BitConverter.GetBytes((long)BattleData["worldBoss"]["hp"]));
            body.AddRange(BitConverter.GetBytes(BossHp()));
            return Frame(TYPE_WBOSS, WB_HP, body.ToArray());
        }

        bool WorldBossRequest(Session session, ushort action)
        {
            if (action == WB_BEGIN && BossHp() > 0)
                Send(session, Frame(TYPE_WBOSS, WB_BEGIN, new byte[0]));
            // a re-entry (the client takes the boss away) brings the boss back with its hp, and the protection time
            if (action == WB_REENTER)
            {
                SendBoss(session, BattleData["worldBoss"]);
                Send(session, BossHpFrame());
                Send(session, Frame(TYPE_WBOSS, WB_REVIVE_CD, BitConverter.GetBytes((int)BattleData["worldBoss"]["reviveTime"])));
            }
            return true;
        }

        // the boss's hp to the scene, and to each player there its rank and share of the boss's hp (x100) with the
        // best six players' shares and names
        void TellWorldBoss(int scene)
        {
            long max = (long)BattleData["worldBoss"]["hp"];
            List<KeyValuePair<long, long>> ranks;
            lock (bossDamage)
                ranks = new List<KeyValuePair<long, long>>(bossDamage);
            ranks.Sort((a, b) => b.Value.CompareTo(a.Value));
            List<Session> all = Players();
            ToScene(scene, BossHpFrame());
            foreach (Session player in all)
            {
                if (player.scene != scene)
                    continue;
                int rank = ranks.FindIndex(r => r.Key == player.pid);
                List<byte> body = new List<byte>(BitConverter.GetBytes((short)(rank + 1)));
                body.AddRange(BitConverter.GetBytes((short)(rank < 0 ? 0 : ranks[rank].Value * 10000 / max)));
                int count = Math.Min(ranks.Count, 6);
                body.AddRange(BitConverter.GetBytes((short)count));
                for (int i = 0; i < count; i++)
                {
                    body.AddRange(BitConverter.GetBytes((short)(ranks[i].Value * 10000 / max)));
                    byte[] name = new byte[32];
                    Session who = all.Find(p => p.pid == ranks[i].Key);
                    if (who != null)
                        Encoding.UTF8.GetBytes(who.account).CopyTo(name, 0);
                    body.AddRange(name);
                }
                Send(player, Frame(TYPE_WBOSS, WB_RANK, body.ToArray()));
            }
        }

        // a boss as a monster of the scene: unit id, creature, position (x10000), facing, combat prop, aggro range
        void SendBoss(Session session, JsonNode club)
        {
            List<byte> body = new List<byte>(BitConverter.GetBytes((long)club["boss"]));
            body.AddRange(BitConverter.GetBytes((int)club["creature"]));
            foreach (JsonNode axis in club["position"].AsArray())
                body.AddRange(BitConverter.GetBytes((int)((double)axis * 10000)));
            body.AddRange(new byte[4 * 3]);
            Send(session, Frame(TYPE_PLAYER_INFO, INFO_MONSTER, body.ToArray()));
        }

        // who comes into the world battle joins the camp with fewer players (camp 1 on a tie) at its spawn position; it
        // and the others there are told of each other's battle info (player info 2, action 12), its own telling it its camp
        void ChangeWorldBattleScene(Session session, int scene)
        {
            JsonNode battle = BattleData["worldBattle"];
            if (scene != (int)battle["scene"])
            {
                lock (camps)
                {
                    camps.Remove(session.pid);
                }
                return;
            }
            List<Session> others = Players().FindAll(p => p != session && p.scene == scene);
            int camp;
            lock (camps)
            {
                int first = others.FindAll(p => camps.ContainsKey(p.pid) && camps[p.pid] == 1).Count;
                camp = first <= others.Count - first ? 1 : 2;
                camps[session.pid] = camp;
            }
            JsonArray spawn = battle["spawns"][camp - 1].AsArray();
            byte[] position = new byte[12];
            for (int i = 0; i < 3; i++)
                BitConverter.GetBytes((int)((double)spawn[i] * 10000)).CopyTo(position, 4 * i);
            position.CopyTo(session.position, 0);
            Send(session, BattleInfo(session, camp));
            foreach (Session other in others)
            {
                int otherCamp;
                lock (camps)
                {
                    if (!camps.TryGetValue(other.pid, out otherCamp))
                        continue;
                }
                Send(session, BattleInfo(other, otherCamp));
                Send(other, BattleInfo(session, camp));
            }
        }

        // a player's battle info: pid, name, level, vip, hp, max hp, position (x10000), camp, crystals
        byte[] BattleInfo(Session player, int camp)
        {
            long hp = (long)BattleData["combat"]["hp"];
            List<byte> body = new List<byte>(BitConverter.GetBytes(player.pid));
            byte[] name = new byte[32];
            Encoding.UTF8.GetBytes(player.account).CopyTo(name, 0);
            body.AddRange(name);
            body.AddRange(BitConverter.GetBytes((ushort)level));
            body.AddRange(BitConverter.GetBytes((ushort)vipLevel));
            body.AddRange(BitConverter.GetBytes(hp));
            body.AddRange(BitConverter.GetBytes(hp));
            body.AddRange(player.position);
            body.AddRange(BitConverter.GetBytes(camp));
            body.AddRange(BitConverter.GetBytes(0));
            return Frame(TYPE_PLAYER_INFO, INFO_BATTLE, body.ToArray());
        }

        void FinishPK(Session session)
        {
            List<long> started;
            lock (pkPlayers)
            {
                HashSet<long> set;
                started = pkPlayers.TryGetValue(session.scene, out set) ? new List<long>(set) : new List<long> { session.pid };
            }
            foreach (Session player in Players())
            {
                if (player.scene != session.scene || !started.Contains(player.pid))
                    continue;
                long hp;
                bool standing;
                lock (unitHp)
                {
                    Dictionary<long, long> scene;
                    standing = !unitHp.TryGetValue(session.scene, out scene) || !scene.TryGetValue(player.pid, out hp) || hp > 0;
                }
                Send(player, Frame(TYPE_PK, PK_FINISH, BitConverter.GetBytes((ushort)(standing ? 1 : 0))));
            }
        }

        void ToScene(int scene, byte[] frame)
        {
            foreach (Session player in Players())
            {
                if (player.scene == scene)
                    Send(player, frame);
            }
        }
    }
}
