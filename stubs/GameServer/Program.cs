// Stand-in for the game's servers, on this machine only: the HTTP config, server list, login, notice, /v1/ API,
// voice and asset routes, and the TCP server. Settings: see the README. Prints "GameServer ready" once it listens.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public static class Program
    {
        static string host = "127.0.0.1";
        static int httpPort = 18080;
        static int tcpPort = 18081;
        static JsonNode data;
        static string dataPath;
        static string assetsFolder;

        static readonly object sync = new object();
        static readonly Dictionary<string, long> pids = new Dictionary<string, long>();
        static readonly Dictionary<string, long> httpSessions = new Dictionary<string, long>();
        static readonly Dictionary<string, byte[]> voices = new Dictionary<string, byte[]>();
        static readonly Dictionary<string, JsonObject> roles = new Dictionary<string, JsonObject>();
        static long lastPid = 10000;

        // the token the last login gave each account; the TCP login must show it
        public static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();

        public static int Main(string[] args)
        {
            dataPath = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--host": host = args[i + 1]; break;
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--tcp-port": tcpPort = int.Parse(args[i + 1]); break;
                    case "--data": dataPath = args[i + 1]; break;
                    case "--assets": assetsFolder = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown setting " + args[i]); return 1;
                }
            }
            data = JsonNode.Parse(File.ReadAllText(dataPath));
            TcpServer.BattleData = data;

            HttpListener http = new HttpListener();
            http.Prefixes.Add(string.Format("http://{0}:{1}/", host, httpPort));
            http.Start();
            TcpServer tcp = new TcpServer(host, tcpPort, (int)data["maxPlayers"], data["player"]);
            Task tcpTask = tcp.Run();
            Console.WriteLine("GameServer ready http://{0}:{1}/ tcp {0}:{2}", host, httpPort, tcpPort);

            while (http.IsListening)
            {
                HttpListenerContext context = http.GetContext();
                Task.Run(() => Serve(context));
            }
            return 0;
        }

        public static long PidOf(string account)
        {
            lock (sync)
            {
                long pid;
                if (!pids.TryGetValue(account, out pid))
                    pids[account] = pid = ++lastPid;
                return pid;
            }
        }

        static void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            int status = 200;
            byte[] body;
            try
            {
                body = Answer(request.Url.AbsolutePath, request.QueryString, request.HttpMethod == "POST" ? ReadForm(request) : null, ref status);
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }

        static byte[] Answer(string path, NameValueCollection query, NameValueCollection form, ref int status)
        {
            string http = string.Format("http://{0}:{1}", host, httpPort);
            if (path == "/gameconfig.php")
            {
                JsonNode config = JsonNode.Parse(File.ReadAllText(dataPath))["config"];
                JsonObject appVersion = new JsonObject { ["version"] = (string)config["appVersion"], ["url"] = http + "/app/{0}.apk" };
                return Json(new JsonObject
                {
                    ["channelId"] = "0",
                    ["appVersion"] = new JsonObject { ["Android"] = appVersion.DeepClone(), ["IPhonePlayer"] = appVersion },
                    ["assetVersion"] = new JsonObject { ["version"] = (string)config["assetVersion"], ["url"] = http + "/assets" },
                    ["noticeServer"] = http + "/notice.php",
                    ["serverList"] = http + "/serverlist.php",
                    ["login"] = http + "/login.php",
                    ["itunesFlag"] = "1",
                    ["minAssetVersion"] = (string)config["minAssetVersion"],
                });
            }
            if (path.StartsWith("/assets/") && assetsFolder != null)
            {
                string file = Path.Combine(assetsFolder, path.Substring("/assets/".Length));
                if (File.Exists(file))
                    return File.ReadAllBytes(file);
            }
            if (path == "/serverlist.php")
            {
                JsonArray list = new JsonArray();
                // a game type that plays over the JSON gateway (HANGHAI, GUAJI_*) reads the gateway's address from url
                string game = query["game"] ?? string.Empty;
                bool jsonGateway = game == "HANGHAI" || game.StartsWith("GUAJI_");
                foreach (JsonNode server in data["servers"].AsArray())
                {
                    JsonNode entry = server.DeepClone();
                    entry["url"] = string.Format("{0}:{1}", host, jsonGateway ? tcpPort : httpPort);
                    entry["chatServer"] = string.Format("{0}:{1}", host, tcpPort);
                    entry["uploadServer"] = string.Format("{0}:{1}", host, httpPort);
                    entry["version"] = "1.0";
                    if ((string)entry["id"] == query["id"])
                        return Json(entry);
                    list.Add(entry);
                }
                if (query["id"] != "-1")
                {
                    status = 404;
                    return new byte[0];
                }
                return Json(new JsonObject { ["recommond"] = data["recommond"].DeepClone(), ["list"] = list });
            }
            if (path == "/login.php")
            {
                string uid = query["uid"];
                if (string.IsNullOrEmpty(uid))
                    return Json(new JsonObject { ["code"] = 1, ["token"] = "" });
                string token = Guid.NewGuid().ToString("N");
                lock (sync)
                {
                    Tokens[uid] = token;
                }
                return Json(new JsonObject { ["code"] = 0, ["token"] = token, ["account"] = new JsonObject { ["name"] = uid, ["pid"] = PidOf(uid) } });
            }
            if (path == "/notice.php")
                return Json(data["notice"].DeepClone());
            if (path == "/v1/ProcessHttpRequest.php" && query["d"] != null)
            {
                byte[] lua = Encoding.UTF8.GetBytes(ProcessLuaRequest(HttpUtility.ParseQueryString(query["d"])));
                return TcpServer.Gzip(lua, 0, lua.Length);
            }
            if (path == "/v1/ProcessHttpRequest.php")
                return Encoding.UTF8.GetBytes(ProcessHttpRequest(query));
            if (path.StartsWith("/voice/"))
            {
                string name = path.Substring("/voice/".Length);
                lock (sync)
                {
                    if (form != null && form["d"] != null)
                    {
                        voices[name] = Convert.FromBase64String(form["d"]);
                        return Encoding.UTF8.GetBytes("0-ok-");
                    }
                    byte[] voice;
                    if (voices.TryGetValue(name, out voice))
                        return voice;
                }
            }
            status = 404;
            return new byte[0];
        }

        // the replies are "code-message-data"; a request with a session carries msgsign, the md5 of
        // its lower-cased key+value pairs with sessionid and uid, sorted and joined
        static string ProcessHttpRequest(NameValueCollection query)
        {
            string session = query["sessionid"];
            if (!string.IsNullOrEmpty(session))
            {
                List<string> values = new List<string>();
                foreach (string key in query.AllKeys)
                {
                    if (key != "sessionid" && key != "uid" && key != "msgsign")
                        values.Add(key.ToLower() + query[key]);
                }
                values.Add("sessionid" + session);
                values.Add("uid" + query["uid"]);
                values.Sort();
                string sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values)))).ToLower();
                lock (sync)
                {
                    long pid;
                    if (!httpSessions.TryGetValue(session, out pid) || pid.ToString() != query["uid"])
                        return "2-unknown session-";
                }
                if (sign != query["msgsign"])
                    return "3-bad sign-";
            }

            int msgType, action;
            int.TryParse(query["MsgType"], out msgType);
            int.TryParse(query["Action"], out action);
            JsonObject reply = new JsonObject { ["MsgType"] = msgType, ["Action"] = action };
            if (msgType == 1 && action == 1)
            {
                string account = query["account"];
                if (string.IsNullOrEmpty(account))
                    return "1-no account-";
                long pid = PidOf(account);
                string sessionId = Guid.NewGuid().ToString("N");
                string token;
                lock (sync)
                {
                    httpSessions[sessionId] = pid;
                    if (!Tokens.TryGetValue(account, out token))
                        Tokens[account] = token = Guid.NewGuid().ToString("N");
                }
                reply["sessionid"] = sessionId;
                reply["id"] = pid.ToString();
                reply["pid"] = pid;
                reply["token"] = token;
                reply["nickname"] = account;
            }
            return "0-ok-" + reply.ToJsonString();
        }

        // The Lua form: d holds the request as a query; the reply is a Lua chunk that returns the message. The login
        // (1, 1) with the login server's token gives the player's data and the game server's address; the data has no
        // name until the account's role is made (1, 21: name, role); its level, vip level and hero card are the data's "player".
        static string ProcessLuaRequest(NameValueCollection query)
        {
            int msgType, action, icon, server;
            int.TryParse(query["MsgType"], out msgType);
            int.TryParse(query["Action"], out action);
            int.TryParse(query["role"], out icon);
            int.TryParse(query["serverid"], out server);
            string account = query["account"] ?? string.Empty;
            string token;
            JsonObject reply = new JsonObject { ["MsgType"] = msgType, ["Action"] = action };
            lock (sync)
            {
                if (msgType != 1 || (action != 1 && action != 21))
                    return Lua(new JsonObject { ["code"] = 1 });
                if (!Tokens.TryGetValue(account, out token) || token != query["token"])
                    return Lua(new JsonObject { ["code"] = 2 });
                JsonObject role;
                if (action == 21)
                    roles[account] = new JsonObject { ["name"] = query["name"], ["icon"] = icon, ["createTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                if (!roles.TryGetValue(account, out role))
                    role = new JsonObject { ["name"] = "", ["icon"] = 0, ["createTime"] = "" };
                foreach (var field in role)
                    reply[field.Key] = field.Value.DeepClone();
            }
            reply["uid"] = PidOf(account);
            reply["token"] = token;
            reply["idservice"] = server;
            reply["wbid"] = server;
            reply["title"] = 0;
            reply["level"] = (int)data["player"]["level"];
            reply["exp"] = 0;
            reply["viplv"] = (int)data["player"]["vipLevel"];
            reply["card"] = (int)data["player"]["card"];
            reply["diamond"] = 0;
            reply["gold"] = 0;
            reply["clubname"] = "";
            reply["ip"] = host;
            reply["port"] = tcpPort;
            return Lua(reply);
        }

        static string Lua(JsonObject message)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            List<string> fields = new List<string>();
            foreach (var field in message)
                fields.Add(field.Key + " = " + field.Value.ToJsonString(options));
            return "return { " + string.Join(", ", fields) + " }";
        }

        static byte[] Json(JsonNode node)
        {
            return Encoding.UTF8.GetBytes(node.ToJsonString());
        }
    }
}
