// Part of the stand-in for the notes service (see Program.cs): accounts, sign-in, tokens, user info, settings and the Wi-Fi list.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NotesServer
{
    /// <summary>
    /// Accounts and sign-in (a userKey per sign-in, an accessToken to refresh it), the profile, the
    /// settings, the Wi-Fi list, and the service paths that need no account.
    /// </summary>
    public partial class Server
    {
        private List<Account> m_accounts = new List<Account>();
        private Dictionary<string, Account> m_keys = new Dictionary<string, Account>();
        private Dictionary<string, Account> m_tokens = new Dictionary<string, Account>();
        private Dictionary<string, string> m_vCodes = new Dictionary<string, string>();
        private Dictionary<string, string> m_oauthTempIds = new Dictionary<string, string>();
        private JObject m_notice = new JObject { ["notice"] = string.Empty, ["noticeUrl"] = string.Empty };
        private List<JObject> m_feedback = new List<JObject>();
        private Random m_random = new Random();

        private static readonly string[] s_infoModifiable = { "nick", "lockScreenPassword", "isDefaultLockScreen",
            "lockScreenType", "isOpenWeChatReminder", "syncSettings", "closeWarningBoxTime" };

        private Account findAccount(string userName)
        {
            return m_accounts.Find(m => m.userName == userName);
        }

        private Account addAccount(string userName, string pwd)
        {
            var acc = new Account { userId = m_accounts.Count + 1, userName = userName, pwd = pwd };
            acc.info.userId = acc.userId.ToString();
            acc.info.account = userName;
            acc.info.nick = userName;
            // An account made with a phone number has its phone bound, one made with an e-mail
            // address its e-mail; one made by the third-party sign-in (no password) neither.
            if (pwd != null && userName.Contains("@"))
            {
                acc.info.email = userName;
                acc.info.emailBindStatus = 1;
            }
            else if (pwd != null && userName.All(char.IsDigit))
            {
                acc.info.mobile = userName;
                acc.info.mobileBindStatus = 1;
            }
            m_accounts.Add(acc);
            return acc;
        }

        private object signIn(Account acc)
        {
            var login = new { accessToken = newKey(), userKey = newKey() };
            m_keys[login.userKey] = acc;
            m_tokens[login.accessToken] = acc;
            return login;
        }

        /// <summary>
        /// The version the change gets; the account's version grows by one per changing request.
        /// </summary>
        private static object changed(Account acc)
        {
            acc.version++;
            return new { result = true, version = acc.version.ToString() };
        }

        private object login(Req r)
        {
            var acc = findAccount(str(r.p, "userName"));
            if (acc == null || acc.pwd == null || acc.pwd != str(r.p, "pwd"))
            {
                throw new Fail(400, "账号或密码错误");
            }
            return signIn(acc);
        }

        private object register(Req r)
        {
            string userName = str(r.p, "userName"), pwd = str(r.p, "pwd"), vCode;
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pwd))
            {
                throw new Fail(400, "账号和密码不能为空");
            }
            if (findAccount(userName) != null)
            {
                throw new Fail(400, "账号已存在");
            }
            if (!m_vCodes.TryGetValue(userName, out vCode) || vCode != str(r.p, "vCode"))
            {
                throw new Fail(400, "验证码错误");
            }
            m_vCodes.Remove(userName);
            return signIn(addAccount(userName, pwd));
        }

        private object refreshAccessToken(Req r)
        {
            Account acc;
            if (string.IsNullOrEmpty(r.token) || !m_tokens.TryGetValue(r.token, out acc))
            {
                throw new Fail(401, "登录已过期");
            }
            m_tokens.Remove(r.token);
            if (!string.IsNullOrEmpty(r.key))
            {
                m_keys.Remove(r.key);
            }
            return signIn(acc);
        }

        /// <summary>
        /// Stand-in: a real service sends the code by text message or mail; this one prints it on the
        /// server's console. Type 1 (registration) is refused for an account that exists.
        /// </summary>
        private object sendVCode(Req r)
        {
            string account = str(r.p, "account");
            if (string.IsNullOrEmpty(account))
            {
                throw new Fail(400, "账号不能为空");
            }
            if (num(r.p, "type") == 1 && findAccount(account) != null)
            {
                throw new Fail(400, "账号已存在");
            }
            m_vCodes[account] = m_random.Next(100000, 1000000).ToString();
            Console.WriteLine("vCode for " + account + ": " + m_vCodes[account]);
            return new { result = true };
        }

        /// <summary>
        /// Stand-in for the third-party sign-in (QQ, WeChat): there is no third party to ask, so
        /// every temporary id is approved at once, for one stand-in user per source. The paths:
        /// /tool/oauthTempId, /tool/checkOAuthState, /user/login/oauth and the bind paths.
        /// </summary>
        private object oauthTempId(Req r)
        {
            var tempId = newKey();
            m_oauthTempIds[tempId] = str(r.p, "source");
            return tempId;
        }

        private object checkOAuthState(Req r)
        {
            string source;
            if (!m_oauthTempIds.TryGetValue(str(r.p, "client_id") ?? string.Empty, out source))
            {
                throw new Fail(400, "临时id无效");
            }
            return new { openId = "openid-" + source, status = "ok" };
        }

        /// <summary>
        /// The account bound to that sign-in; the first sign-in makes one, with no password.
        /// </summary>
        private object loginOAuth(Req r)
        {
            int type = num(r.p, "type");
            string oauthId = str(r.p, "oauthId");
            if (string.IsNullOrEmpty(oauthId))
            {
                throw new Fail(400, "oauthId不能为空");
            }
            var acc = m_accounts.Find(m => m.oauth.ContainsKey(type) && m.oauth[type] == oauthId);
            if (acc == null)
            {
                acc = addAccount(oauthId, null);
                setOAuth(acc, type, oauthId);
            }
            return signIn(acc);
        }

        private object bindOAuth(Req r)
        {
            var acc = r.signedIn();
            int type = num(r.p, "type");
            string oauthId = str(r.p, "oauthId");
            if (m_accounts.Exists(m => m != acc && m.oauth.ContainsKey(type) && m.oauth[type] == oauthId))
            {
                throw new Fail(400, "已绑定其他账号");
            }
            setOAuth(acc, type, oauthId);
            changed(acc);
            acc.infoVersion = acc.version;
            return new { result = true };
        }

        private object clearBindOAuth(Req r)
        {
            var acc = r.signedIn();
            setOAuth(acc, num(r.p, "clearBindType"), null);
            changed(acc);
            acc.infoVersion = acc.version;
            return new { result = true };
        }

        /// <summary>
        /// Types as the client's getOauthName: 1 QQ, 2 WeChat.
        /// </summary>
        private static void setOAuth(Account acc, int type, string oauthId)
        {
            if (oauthId == null)
            {
                acc.oauth.Remove(type);
            }
            else
            {
                acc.oauth[type] = oauthId;
            }
            acc.info.isOAuthQQ = acc.oauth.ContainsKey(1);
            acc.info.isOAuthWeChat = acc.oauth.ContainsKey(2);
        }

        private object userInfo(Req r)
        {
            var acc = r.signedIn();
            acc.info.version = acc.version.ToString();
            acc.info.isEmptyPassword = string.IsNullOrEmpty(acc.info.lockScreenPassword);
            return acc.info;
        }

        private object userInfoModify(Req r)
        {
            var acc = r.signedIn();
            var info = JObject.FromObject(acc.info);
            foreach (var name in s_infoModifiable.Where(m => r.p[m] != null))
            {
                info[name] = r.p[name];
            }
            acc.info = info.ToObject<UserInfo>();
            var ret = changed(acc);
            acc.infoVersion = acc.version;
            return ret;
        }

        private object versionNums(Req r)
        {
            var acc = r.signedIn();
            return new
            {
                userVersion = acc.version.ToString(),
                teamVersions = teamsOf(acc).Select(m => new
                {
                    teamId = m.detail.teamId,
                    teamVersion = m.version.ToString(),
                    userOnLineCount = onLineCount(m)
                }).ToList()
            };
        }

        /// <summary>
        /// Kept and shown on the console; needs no sign-in.
        /// </summary>
        private object feedback(Req r)
        {
            Console.WriteLine("feedback from " + str(r.p, "email") + ": " + str(r.p, "content"));
            m_feedback.Add(r.p);
            return new { result = true };
        }

        /// <summary>
        /// The CSetting fields the client sends; a sync hands them to the user's other copies.
        /// </summary>
        private object sysSetModify(Req r)
        {
            var acc = r.signedIn();
            acc.setting = (JObject)r.p.DeepClone();
            acc.setting.Remove("version");
            var ret = changed(acc);
            acc.settingVersion = acc.version;
            return ret;
        }

        /// <summary>
        /// Kept with the account; sending the timed pushes is beyond this stand-in.
        /// </summary>
        private object timePushModify(Req r)
        {
            var acc = r.signedIn();
            acc.timePush = (JObject)r.p.DeepClone();
            acc.timePush.Remove("version");
            return changed(acc);
        }

        private object wifiList(Req r)
        {
            return r.signedIn().wifis.Where(m => !m.deleted).ToList();
        }

        /// <summary>
        /// The client's temporary wifiId is replaced by a server id, which the reply gives back.
        /// </summary>
        private object wifiAdd(Req r)
        {
            var acc = r.signedIn();
            var wifi = new Wifi { wifiId = newId() };
            setWifi(wifi, r.p);
            acc.wifis.Add(wifi);
            changed(acc);
            wifi.touch(acc.version);
            return new { wifiId = wifi.wifiId };
        }

        private object wifiModify(Req r)
        {
            var acc = r.signedIn();
            var wifi = acc.wifis.Find(m => !m.deleted && m.wifiId == str(r.p, "wifiId"));
            if (wifi == null)
            {
                throw new Fail(400, "Wi-Fi不存在");
            }
            setWifi(wifi, r.p);
            changed(acc);
            wifi.touch(acc.version);
            return new { result = true };
        }

        /// <summary>
        /// Deletes by name, as the client sends it; a name no longer there is already deleted.
        /// </summary>
        private object wifiDelete(Req r)
        {
            var acc = r.signedIn();
            var dels = acc.wifis.FindAll(m => !m.deleted && m.name == str(r.p, "name"));
            if (dels.Count > 0)
            {
                changed(acc);
                dels.ForEach(m => { m.deleted = true; m.touch(acc.version); });
            }
            return new { result = true };
        }

        private static void setWifi(Wifi wifi, JObject p)
        {
            wifi.name = str(p, "name") ?? wifi.name;
            wifi.alias = str(p, "alias") ?? wifi.alias;
            wifi.property = str(p, "property") ?? wifi.property;
        }

        /// <summary>
        /// Stand-in: the notice comes from the seed file; without one it is empty.
        /// </summary>
        private object sysNotice(Req r)
        {
            return m_notice;
        }

        /// <summary>
        /// The kinds of client; this server knows the PC client only (terminalId 1 in the logs).
        /// </summary>
        private object terminalList(Req r)
        {
            return new[] { new { id = "1", name = s_terminal, version = string.Empty, linkUrl = string.Empty } };
        }
        private const string s_terminal = "PC软件";
    }

    /// <summary>
    /// One account with everything it owns. version grows by one on every request that changes
    /// something; infoVersion and settingVersion are the versions of the last change of the profile
    /// and the settings.
    /// </summary>
    public class Account
    {
        public int userId;
        public string userName;
        public string pwd;
        public int version;
        public UserInfo info = new UserInfo();
        public int infoVersion;
        public JObject setting;
        public int settingVersion;
        public JObject timePush;
        public Dictionary<int, string> oauth = new Dictionary<int, string>();
        public List<Wifi> wifis = new List<Wifi>();
        public List<NoteClass> classes = new List<NoteClass>();
        public List<NoteLine> lines = new List<NoteLine>();
        /// <summary>
        /// The client's temporary ids and the server ids given for them, so a resent upload finds
        /// what it made before.
        /// </summary>
        public Dictionary<string, string> ids = new Dictionary<string, string>();
        public List<CompleteItem> completes = new List<CompleteItem>();
        public List<AxisItem> timeAxis = new List<AxisItem>();
    }

    /// <summary>
    /// The client's CRetUserInfo.
    /// </summary>
    public class UserInfo
    {
        public string userId = string.Empty;
        public string account = string.Empty;
        public string nick = string.Empty;
        public string avatar = string.Empty;
        public string mobile = string.Empty;
        public int mobileBindStatus;
        public string email = string.Empty;
        public int emailBindStatus;
        public string weChat = string.Empty;
        public int weChatBindStatus = 1;
        public bool isOpenWeChatReminder;
        public string lockScreenPassword = string.Empty;
        public bool isDefaultLockScreen;
        public bool isOAuthQQ;
        public bool isOAuthWeChat;
        public string syncSettings = string.Empty;
        public string closeWarningBoxTime = string.Empty;
        public string version = "0";
        public int lockScreenType;
        public bool isEmptyPassword = true;
    }

    /// <summary>
    /// The client's CWifiData.
    /// </summary>
    public class Wifi : Versioned
    {
        public string wifiId;
        public string name = string.Empty;
        public string alias = string.Empty;
        public string property = string.Empty;
    }
}
