// Stand-in for the game's servers: the binary TCP protocol ([u16 size][u16 type][u16 action], packed fields) and,
// on the same port, the JSON gateway (messages ending with "\www", answered gzip'd).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public partial class TcpServer
    {
        const ushort TYPE_LOGIN = 1, TYPE_PLAYER_INFO = 2, TYPE_WALK = 3, TYPE_CHAT = 10, TYPE_SKILL = 15, TYPE_GVE = 16, TYPE_PK = 18, TYPE_KEEPLIFE = 19, TYPE_WBOSS = 20, TYPE_WBATTLE = 21, TYPE_LUA = 14;
        const ushort LOGIN_LOGIN = 1, LOGIN_RELOGIN = 2, LOGIN_CLASH = 11, KEEPLIFE_PING = 2, CHAT_PRIVATE = 2, WALK_CHANGE_SCENE = 4, LUA_TCPJSON = 11;
        const ushort LOGIN_READY = 10, WALK_PLAYER = 2, WALK_LOGOUT = 3, INFO_DATA = 1, INFO_AVATAR = 6;
        const int CITY_ID = 400001;
        const int JSON_SIZE = 8192, JSON_PING = 1000;
        const string JSON_END = "\\www";
        const byte LOGIN_SUCCESS = 0, LOGIN_FULL = 1, LOGIN_ILLEGAL = 2;

        class Session
        {
            public NetworkStream stream;
            public string account;
            public long pid;
            public int scene;
            public byte[] position = new byte[12];
        }

        readonly TcpListener listener;
        readonly int maxPlayers;
        readonly int level, vipLevel, card;
        readonly List<Session> players = new List<Session>();

        public TcpServer(string host, int port, int maxPlayers, JsonNode player)
        {
            listener = new TcpListener(IPAddress.Parse(host), port);
            this.maxPlayers = maxPlayers;
            level = (int)player["level"];
            vipLevel = (int)player["vipLevel"];
            card = (int)player["card"];
            listener.Start();
        }

        public async Task Run()
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }

        async Task Serve(TcpClient client)
        {
            Session session = new Session { stream = client.GetStream() };
            try
            {
                byte[] size = new byte[2];
                while (true)
                {
                    await session.stream.ReadExactlyAsync(size, 0, 2);
                    int len = BitConverter.ToUInt16(size, 0);
                    if (len >= JSON_SIZE)
                    {
                        await ServeJson(session, size);
                        break;
                    }
                    if (len < 6)
                        break;
                    byte[] frame = new byte[len];
                    size.CopyTo(frame, 0);
                    await session.stream.ReadExactlyAsync(frame, 2, len - 2);
                    Handle(session, frame);
                }
            }
            catch (IOException)
            {
            }
            bool left;
            lock (players)
            {
                left = players.Remove(session);
            }
            if (left && session.scene != 0)
                Relay(session, TYPE_WALK, WALK_LOGOUT, Frame(TYPE_WALK, WALK_LOGOUT, BitConverter.GetBytes(session.pid)));
            client.Close();
        }

        // the JSON gateway: the text read so far begins with the first bytes
        async Task ServeJson(Session session, byte[] first)
        {
            List<byte> text = new List<byte>(first);
            byte[] chunk = new byte[4096];
            int read;
            while ((read = await session.stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
            {
                text.AddRange(new ArraySegment<byte>(chunk, 0, read));
                string all = Encoding.UTF8.GetString(text.ToArray());
                int end;
                while ((end = all.IndexOf(JSON_END)) >= 0)
                {
                    string message = HttpUtility.UrlDecode(all.Substring(0, end));
                    all = all.Substring(end + JSON_END.Length);
                    JsonNode json = JsonNode.Parse(message);
                    if ((int)json["MsgType"] == JSON_PING)
                        continue;
                    byte[] reply = Encoding.UTF8.GetBytes(message);
                    List<byte> zipped = new List<byte>(Gzip(reply, 0, reply.Length));
                    zipped.AddRange(Encoding.UTF8.GetBytes(JSON_END));
                    Send(session, zipped.ToArray());
                }
                text = new List<byte>(Encoding.UTF8.GetBytes(all));
            }
        }

        void Handle(Session session, byte[] frame)
        {
            ushort type = BitConverter.ToUInt16(frame, 2);
            ushort action = BitConverter.ToUInt16(frame, 4);
            if (type == TYPE_LOGIN && (action == LOGIN_LOGIN || action == LOGIN_RELOGIN) && frame.Length >= 142)
            {
                Login(session, Text(frame, 6, 64), Text(frame, 70, 64), BitConverter.ToInt32(frame, 134));
            }
            else if (type == TYPE_LOGIN && action == LOGIN_READY && session.account != null)
            {
                EnterScene(session, CITY_ID);
            }
            else if (type == TYPE_KEEPLIFE && action == KEEPLIFE_PING)
            {
                Send(session, frame);
            }
            else if (type == TYPE_CHAT && session.account != null && frame.Length >= 57)
            {
                long target = BitConverter.ToInt64(frame, 6);
                BitConverter.GetBytes(session.pid).CopyTo(frame, 6);
                foreach (Session player in Players())
                {
                    if (action != CHAT_PRIVATE || player == session || player.pid == target)
                        Send(player, frame);
                }
            }
            else if (session.account != null && HandleBattle(session, type, action, frame))
            {
            }
            else if (session.account != null && (type == TYPE_WALK || type == TYPE_SKILL))
            {
                Relay(session, type, action, frame);
            }
            else if (session.account != null && (type == TYPE_WBOSS || type == TYPE_WBATTLE))
            {
                Send(session, frame);
            }
            else if (type == TYPE_LUA && frame.Length >= 8)
            {
                int len = Math.Min(BitConverter.ToUInt16(frame, 6), frame.Length - 8);
                byte[] content = Gzip(frame, 8, len);
                byte[] body = new byte[2 + content.Length];
                BitConverter.GetBytes((ushort)content.Length).CopyTo(body, 0);
                content.CopyTo(body, 2);
                Send(session, Frame(TYPE_LUA, LUA_TCPJSON, body));
            }
        }

        // a scene's move or fight step: the others of the scene see it
        void Relay(Session session, ushort type, ushort action, byte[] frame)
        {
            foreach (Session player in Players())
            {
                if (player.scene == session.scene && player != session)
                    Send(player, frame);
            }
            if (type == TYPE_WALK && action == WALK_CHANGE_SCENE && frame.Length >= 18)
                EnterScene(session, BitConverter.ToInt32(frame, 14));
            if (type == TYPE_WALK && action == WALK_PLAYER && frame.Length >= 26)
                Array.Copy(frame, 14, session.position, 0, 12);
        }

        // the newcomer and the others of the scene see each other
        void EnterScene(Session session, int scene)
        {
            session.scene = scene;
            if (scene != CITY_ID)
                return;
            foreach (Session player in Players())
            {
                if (player == session || player.scene != scene)
                    continue;
                Send(session, Info(player));
                Send(player, Info(session));
            }
        }

        // the player's data and look, one frame after the other
        byte[] Info(Session player)
        {
            byte[] data = new byte[8 + 32 + 4 + 12];
            BitConverter.GetBytes(player.pid).CopyTo(data, 0);
            byte[] name = Encoding.UTF8.GetBytes(player.account);
            Array.Copy(name, 0, data, 8, Math.Min(name.Length, 31));
            BitConverter.GetBytes((ushort)level).CopyTo(data, 40);
            BitConverter.GetBytes((ushort)vipLevel).CopyTo(data, 42);
            player.position.CopyTo(data, 44);
            byte[] look = new byte[8 + 4 + 4 + 12 + 2 + 16];
            BitConverter.GetBytes(player.pid).CopyTo(look, 0);
            BitConverter.GetBytes(card).CopyTo(look, 8);
            List<byte> frames = new List<byte>(Frame(TYPE_PLAYER_INFO, INFO_DATA, data));
            frames.AddRange(Frame(TYPE_PLAYER_INFO, INFO_AVATAR, look));
            return frames.ToArray();
        }

        void Login(Session session, string account, string verify, int scene)
        {
            string token;
            lock (Program.Tokens)
            {
                Program.Tokens.TryGetValue(account, out token);
            }
            byte ret = LOGIN_SUCCESS;
            Session old = null;
            lock (players)
            {
                old = players.Find(p => p.account == account && p != session);
                if (token == null || token != verify)
                    ret = LOGIN_ILLEGAL;
                else if (old == null && !players.Contains(session) && players.Count >= maxPlayers)
                    ret = LOGIN_FULL;
                else
                {
                    players.Remove(old);
                    if (!players.Contains(session))
                        players.Add(session);
                    session.account = account;
                    session.pid = Program.PidOf(account);
                }
            }
            if (ret == LOGIN_SUCCESS && old != null)
            {
                Send(old, Frame(TYPE_LOGIN, LOGIN_CLASH, new byte[0]));
            }
            byte[] body = new byte[9];
            body[0] = ret;
            BitConverter.GetBytes(ret == LOGIN_SUCCESS ? session.pid : 0L).CopyTo(body, 1);
            Send(session, Frame(TYPE_LOGIN, LOGIN_LOGIN, body));
            if (ret == LOGIN_SUCCESS)
                EnterScene(session, scene);
        }

        List<Session> Players()
        {
            lock (players)
            {
                return new List<Session>(players);
            }
        }

        static string Text(byte[] frame, int offset, int len)
        {
            int end = Array.IndexOf(frame, (byte)0, offset, len);
            return Encoding.UTF8.GetString(frame, offset, (end < 0 ? offset + len : end) - offset);
        }

        public static byte[] Gzip(byte[] data, int offset, int len)
        {
            MemoryStream zipped = new MemoryStream();
            using (GZipStream gzip = new GZipStream(zipped, CompressionLevel.Optimal))
            {
                gzip.Write(data, offset, len);
            }
            return zipped.ToArray();
        }

        static byte[] Frame(ushort type, ushort action, byte[] body)
        {
            byte[] frame = new byte[6 + body.Length];
            BitConverter.GetBytes((ushort)frame.Length).CopyTo(frame, 0);
            BitConverter.GetBytes(type).CopyTo(frame, 2);
            BitConverter.GetBytes(action).CopyTo(frame, 4);
            body.CopyTo(frame, 6);
            return frame;
        }

        static void Send(Session session, byte[] frame)
        {
            try
            {
                lock (session)
                {
                    session.stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }
    }
}
