// Stand-in for the game's servers: the online battles by scene; skill hits judged by unit id from the hp it keeps,
// PK finishes answered from it, the club stage's boss and the world battle's camps.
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

        // the server's data: "combat" (hp, damage), "clubStage" (its scene, the boss's unit id, creature and position)
        // and "worldBattle" (its scene and each camp's spawn position)
        public static JsonNode BattleData;

        // the camp of each player in the world battle
        readonly Dictionary<long, int> camps = new Dictionary<long, int>();

        // the hp of each unit by scene, and the players who started a PK in each scene
        readonly Dictionary<int, Dictionary<long, long>> unitHp = new Dictionary<int, Dictionary<long, long>>();
        readonly Dictionary<int, HashSet<long>> pkPlayers = new Dictionary<int, HashSet<long>>();

        bool HandleBattle(Session session, ushort type, ushort action, byte[] frame)
        {
            if (type == TYPE_SKILL && action == SKILL_HIT && frame.Length >= SKILL_HIT_SIZE)
            {
                Hit(session, frame);
                return true;
            }
            if (type == TYPE_WALK && action == WALK_CHANGE_SCENE && frame.Length >= 18 && BitConverter.ToInt32(frame, 14) == (int)BattleData["clubStage"]["scene"])
            {
                SendClubBoss(session);
                return false;
            }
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
                    if (!hp.TryGetValue(unit, out before))
                        before = (long)BattleData["combat"]["hp"];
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
        }

        // the club's boss as a monster of the scene: unit id, creature, position (x10000), facing, combat prop, aggro range
        void SendClubBoss(Session session)
        {
            JsonNode club = BattleData["clubStage"];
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
