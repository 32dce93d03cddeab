// Part of the stand-in for the notes service (see Program.cs): HTTP, routing, the reply envelope, the seed file and log paging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NotesServer
{
    /// <summary>
    /// The HTTP side: every reply is the envelope {code, msg, data} that the client's CRetData.getData
    /// reads, code 200 on success, data plain JSON. Requests are answered one at a time on one thread,
    /// so the data needs no locks. A request's parameters are its query string and its body (JSON, or
    /// key=value&amp;... pairs), merged.
    /// </summary>
    public partial class Server
    {
        private HttpListener m_listener = new HttpListener();
        private Dictionary<string, Func<Req, object>> m_routes;
        private long m_lastId = 1000;

        public Server(int port, string seedPath)
        {
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_routes = new Dictionary<string, Func<Req, object>>
            {
                { "/user/login", login },
                { "/user/register", register },
                { "/user/refreshAccessToken", refreshAccessToken },
                { "/user/login/oauth", loginOAuth },
                { "/user/safe/oauth/bind", bindOAuth },
                { "/user/safe/oauth/clearBind", clearBindOAuth },
                { "/tool/sendVCode", sendVCode },
                { "/tool/oauthTempId", oauthTempId },
                { "/tool/checkOAuthState", checkOAuthState },
                { "/user/userInfo", userInfo },
                { "/user/userInfo/modify", userInfoModify },
                { "/user/versionNums", versionNums },
                { "/user/feedback", feedback },
                { "/user/sysSet/modify", sysSetModify },
                { "/user/sysSet/timePush/modify", timePushModify },
                { "/user/wifi/list", wifiList },
                { "/user/wifi/add", wifiAdd },
                { "/user/wifi/modify", wifiModify },
                { "/user/wifi/delete", wifiDelete },
                { "/sys/notice", sysNotice },
                { "/sys/terminal/list", terminalList },
                { "/user/data/sync", dataSync },
                { "/user/data/upload", dataUpload },
                { "/user/data/push/content", pushContent },
                { "/note/content/search", search },
                { "/note/log/completed", logCompleted },
                { "/note/log/timeAxis", logTimeAxis },
                { "/team/myTeams", myTeams },
                { "/team/teamSync", teamSync },
                { "/team/teamUsers", teamUsers },
                { "/team/modifyMyInfo", teamModifyMyInfo },
                { "/team/noteSave", teamNoteSave },
                { "/team/noteCompleted", teamNoteCompleted },
                { "/team/noteLog", teamNoteLog },
            };
            if (!string.IsNullOrEmpty(seedPath))
            {
                loadSeed(JObject.Parse(File.ReadAllText(seedPath)));
            }
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        private void listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_listener.GetContext();
                }
                catch
                {
                    break;
                }
                answer(ctx);
            }
        }

        private void answer(HttpListenerContext ctx)
        {
            object reply;
            try
            {
                var req = new Req
                {
                    p = readParams(ctx.Request),
                    key = ctx.Request.Headers["userKey"],
                    token = ctx.Request.Headers["accessToken"]
                };
                if (!string.IsNullOrEmpty(req.key))
                {
                    m_keys.TryGetValue(req.key, out req.user);
                }
                Func<Req, object> route;
                if (!m_routes.TryGetValue(ctx.Request.Url.AbsolutePath, out route))
                {
                    throw new Fail(404, "接口不存在");
                }
                reply = new { code = 200, msg = "success", data = route(req) };
            }
            catch (Fail f)
            {
                reply = new { code = f.code, msg = f.Message, data = (object)null };
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                reply = new { code = 500, msg = e.Message, data = (object)null };
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        private static JObject readParams(HttpListenerRequest request)
        {
            var p = new JObject();
            addPairs(p, request.Url.Query.TrimStart('?'));
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd().Trim();
            }
            if (body.StartsWith("{"))
            {
                p.Merge(JObject.Parse(body));
            }
            else
            {
                addPairs(p, body);
            }
            return p;
        }

        private static void addPairs(JObject p, string pairs)
        {
            foreach (var pair in pairs.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                p[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
            }
        }

        /// <summary>
        /// Server ids are plain increasing numbers, shared by classes, lines, Wi-Fi entries, team notes
        /// and log entries; log entries are paged by them (see page).
        /// </summary>
        private string newId()
        {
            return (++m_lastId).ToString();
        }

        private static string newKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static string now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static string str(JToken p, string name)
        {
            return p[name] == null || p[name].Type == JTokenType.Null ? null : (string)p[name];
        }

        private static int num(JToken p, string name)
        {
            int n;
            return int.TryParse(str(p, name), out n) ? n : 0;
        }

        /// <summary>
        /// A log page after indexId (the newest entry the client holds): the next pageSize entries,
        /// newest first, and in count how many entries there are after indexId, so that the client
        /// asks again while count is more than it got.
        /// </summary>
        private static object page<T>(List<T> log, string indexId, int pageSize, Func<T, bool> filter = null) where T : LogItem
        {
            long after;
            long.TryParse(indexId, out after);
            var newer = log.Where(m => long.Parse(m.tId) > after && (filter == null || filter(m))).ToList();
            var datas = newer.Take(pageSize > 0 ? pageSize : newer.Count).Reverse().ToList();
            return new { count = newer.Count, datas = datas };
        }

        /// <summary>
        /// Marks the changed part of a text for the history views: one run over newContent (diffType
        /// 1) between the unchanged head and tail.
        /// </summary>
        private static Diff diff(string oldContent, string newContent)
        {
            oldContent = oldContent ?? string.Empty;
            newContent = newContent ?? string.Empty;
            int head = 0, tail = 0;
            while (head < oldContent.Length && head < newContent.Length && oldContent[head] == newContent[head]) head++;
            while (tail < oldContent.Length - head && tail < newContent.Length - head
                && oldContent[oldContent.Length - 1 - tail] == newContent[newContent.Length - 1 - tail]) tail++;
            var res = new Diff { oldContent = oldContent, newContent = newContent, newContentLength = newContent.Length };
            if (newContent.Length - head - tail > 0)
            {
                res.diffItems.Add(new DiffItem { diffStartIndex = head, diffLength = newContent.Length - head - tail, diffType = 1 });
            }
            return res;
        }

        /// <summary>
        /// The seed file: {"notice": {"notice", "noticeUrl"}, "accounts": [{"userName", "pwd",
        /// "nick"}], "teams": [{"teamId", "name", "shortName", "describe", "logo", ... the other
        /// CRetTeamDetail fields, "members": [{"userName", "roleType" ("team" or "employee"),
        /// "roleName", "userRealName", "userJob"}]}]}. Every part may be left out; a member's
        /// userName must be one of the accounts.
        /// </summary>
        private void loadSeed(JObject seed)
        {
            if (seed["notice"] != null)
            {
                m_notice = (JObject)seed["notice"];
            }
            foreach (var a in seed["accounts"] ?? new JArray())
            {
                var acc = addAccount(str(a, "userName"), str(a, "pwd"));
                acc.info.nick = str(a, "nick") ?? acc.info.nick;
            }
            foreach (var t in seed["teams"] ?? new JArray())
            {
                addTeam((JObject)t);
            }
        }
    }

    public class Req
    {
        public JObject p;
        public string key;
        public string token;
        public Account user;

        public Account signedIn()
        {
            if (user == null)
            {
                throw new Fail(401, "请先登录");
            }
            return user;
        }
    }

    public class Fail : Exception
    {
        public int code;

        public Fail(int code, string msg) : base(msg)
        {
            this.code = code;
        }
    }

    /// <summary>
    /// Something a sync hands on: the version of its last change (and of its making), and whether
    /// it is deleted; deleted items stay so that a later sync can tell the client.
    /// </summary>
    public class Versioned
    {
        [JsonIgnore] public int createVersion;
        [JsonIgnore] public int version;
        [JsonIgnore] public bool deleted;
        [JsonIgnore] public string changeTime;

        public void touch(int v)
        {
            if (createVersion == 0)
            {
                createVersion = v;
            }
            version = v;
            changeTime = Server.now();
        }

        /// <summary>
        /// The sync's actionType: 1 made, 2 changed, 3 deleted since that version.
        /// </summary>
        public int actionSince(int since)
        {
            return deleted ? 3 : createVersion > since ? 1 : 2;
        }

        /// <summary>
        /// What changed since that version; version 0 asks for everything there is.
        /// </summary>
        public static List<T> since<T>(IEnumerable<T> items, int since) where T : Versioned
        {
            return items.Where(m => since == 0 ? !m.deleted : m.version > since).ToList();
        }
    }

    public class LogItem
    {
        public string tId;
    }

    public class Diff
    {
        public string oldContent;
        public string newContent;
        public int newContentLength;
        public List<DiffItem> diffItems = new List<DiffItem>();
    }

    public class DiffItem
    {
        public int diffStartIndex;
        public int diffLength;
        public int diffType;
    }
}
