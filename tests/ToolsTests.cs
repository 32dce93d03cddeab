/*
 * Exercises the client's tools layer with xUnit: reminder dates on the solar and lunar calendars,
 * lunar date texts, colour and password storage, encrypted replies, HTTP calls, paged time-axis
 * files, config file locations and logging. The HTTP tests run the client against the nested
 * Server class, an in-process HttpListener that records each request and answers through a lambda.
 * Most tests depend on static state: CSerialize.s_dataRoot, ModelData.appConf and CHttp.s_servUrl.
 * signInToFreshFolder or the test itself sets that state before calling the client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// A fresh data folder with user u1 signed in.
        /// </summary>
        static void signInToFreshFolder()
        {
            // A new GUID per call gives each test its own data root, so no test reads files that
            // another test wrote.
            CSerialize.s_dataRoot = Path.Combine(Path.GetTempPath(), "jyq-tools-" + Guid.NewGuid().ToString("N"));
            ModelData.userConf = new CUserConf();
            // userId "u1" names the per-user subfolder, as the config test checks. userKey and
            // accessToken are the values the request-header test expects.
            ModelData.appConf = new CAppConf() { userId = "u1", userKey = "key1", accessToken = "token1" };
            // No team data, so that the team uploader sends nothing to a test's server.
            ModelData.modelGroupData = null;
        }

        /// <summary>
        /// The reply encryption the client expects: AES-256-CBC, key SHA-256 of the key text, IV in front, Base64.
        /// </summary>
        static string encrypt(string strPlain, string strKey)
        {
            using (var aes = Aes.Create())
            using (var sha = SHA256.Create())
            {
                // SHA-256 yields 32 bytes, so the key is AES-256. Aes.Create uses CBC with PKCS7
                // padding and a random IV by default.
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                var plain = Encoding.UTF8.GetBytes(strPlain);
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // The 16-byte IV goes in front of the ciphertext so the reader can split it off
                // before decrypting.
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        static DateTime at8(int year, int month, int day)
        {
            // A fixed 08:00 start lets expected alarms be compared exactly, which also checks that
            // the next alarm keeps the start's time of day.
            return new DateTime(year, month, day, 8, 0, 0);
        }

        [Fact]
        public void NewLinesGetTemporaryIdsAndUploadAsNew()
        {
            var dic = new Dictionary<string, List<CUCompleteItem>>();
            var line = new DataLine();
            // Each new DataLine gets its own id.
            Assert.NotEqual(line.id, new DataLine().id);

            var upNew = new CMainUParamContent(ref line, new ModelTag().id, "0", 0, ref dic);
            // A line built with a fresh id is sent with actionType 1 and its id as clientId.
            Assert.Equal(1, upNew.actionType);
            Assert.Equal(line.id, upNew.clientId);
            Assert.NotNull(upNew.clientClassId);

            var lineServ = new DataLine() { id = "888888888888888888" };
            var upAlter = new CMainUParamContent(ref lineServ, "77", "0", 0, ref dic);
            // A line given an explicit numeric id is sent with actionType 2, and both client ids
            // stay null.
            Assert.Equal(2, upAlter.actionType);
            Assert.Null(upAlter.clientId);
            Assert.Null(upAlter.clientClassId);
        }

        [Fact]
        public void LunarDateTextsNameTheYearMonthAndLeapMonth()
        {
            Assert.Equal("癸卯年闰二月初一08:00(农历)", DataLine.initDtStr(at8(2023, 3, 22), true));
            // 2023-01-21 falls in the 壬寅 year, so the lunar year is named by when it began, not by
            // the Gregorian year.
            Assert.Equal("壬寅年腊月三十08:00(农历)", DataLine.initDtStr(at8(2023, 1, 21), true));

            // remindDateType 1 marks a lunar date, and remindCycleType 3 with interval 1 repeats
            // monthly. The chosen days 1, 15, 21 and 30 are printed as lunar day names.
            var line = new DataLine()
            {
                remindSetting = new CRetMainContentTimer()
                {
                    remindDateType = 1, remindRealDateTime = "2023-04-20 08:00:00",
                    remindCycleType = 3, remindCycleInterval = 1, remindCycleSpecific = "1,15,21,30"
                }
            };
            line.initRemindStr();
            Assert.Equal("癸卯年三月初一08:00(农历) 每1月 初一,十五,廿一,三十", line.strTimer);

            // Type 5 repeats yearly. Chosen months 1, 11 and 12 print as 正月, 冬月 and 腊月.
            line.remindSetting.remindCycleType = 5;
            line.remindSetting.remindCycleSpecific = "1,11,12";
            line.initRemindStr();
            Assert.EndsWith(" 每1年 正月,冬月,腊月", line.strTimer);

            // The calendar shows the month on the first day, the day otherwise.
            Assert.Equal("闰二月", CDateTime.getMonOrDay(new DateTime(2023, 3, 22)));
            Assert.Equal("初二", CDateTime.getMonOrDay(new DateTime(2023, 3, 23)));
        }

        [Fact]
        public void LunarRemindersStepThroughTheLeapMonth()
        {
            // 2023 has a leap second month: 二月初一 2023-02-20, 闰二月初一 2023-03-22, 三月初一 2023-04-20.
            Assert.Equal(at8(2023, 3, 22), CAlarm.getNextAlarmNoCheckValid(at8(2023, 2, 20), 1, 3, 1, "", ""));
            // The monthly cycle counts the leap month as a month of its own, so 闰二月初一 steps to
            // 三月初一.
            Assert.Equal(at8(2023, 4, 20), CAlarm.getNextAlarmNoCheckValid(at8(2023, 3, 22), 1, 3, 1, "", ""));

            // Yearly: the month before the leap month repeats in the leap month, the leap month next year in its own month.
            Assert.Equal(at8(2023, 3, 22), CAlarm.getNextAlarmNoCheckValid(at8(2023, 2, 20), 1, 5, 1, "", ""));
            Assert.Equal(at8(2024, 3, 10), CAlarm.getNextAlarmNoCheckValid(at8(2023, 3, 22), 1, 5, 1, "", ""));

            // Chosen months are months of the year, counted past the leap month: 八月初一 2023-09-15.
            Assert.Equal(at8(2023, 9, 15), CAlarm.getNextAlarmNoCheckValid(at8(2023, 2, 20), 1, 5, 1, "2,8", ""));
        }

        [Fact]
        public void MonthlyLunarRemindersWithoutChosenDaysKeepTheLunarDay()
        {
            // 二月初五 2031-02-25 repeats on 三月初五 2031-03-27, not on the 25th of the lunar month.
            Assert.Equal(at8(2031, 3, 27), CAlarm.getNextAlarm(at8(2031, 2, 25), 1, 3, 1, "", ""));
        }

        [Fact]
        public void RemindersOnADayAMonthLacksGoToTheNextMonthThatHasIt()
        {
            // Solar: no 31 February 2023, so the next chosen day is 15 March.
            Assert.Equal(at8(2023, 3, 15), CAlarm.getNextAlarmNoCheckValid(at8(2023, 2, 20), 0, 3, 1, "15,31", ""));
            // Lunar: 四月 2024 has 29 days; 五月三十 is 2024-07-05.
            Assert.Equal(at8(2024, 7, 5), CAlarm.getNextAlarmNoCheckValid(at8(2024, 5, 17), 1, 3, 1, "30", ""));
        }

        [Fact]
        public void ColoursRoundTripThroughStringsAndSavedData()
        {
            // A hex colour reads back as the same lowercase text.
            Assert.Equal("#ec6401", CSerialize.colorToString(CSerialize.strToColor("#ec6401")));
            var translucent = Color.FromArgb(20, 20, 20, 20);
            // A colour with alpha 20 keeps its alpha through the string form.
            Assert.Equal(translucent.ToArgb(), CSerialize.strToColor(CSerialize.colorToString(translucent)).ToArgb());

            var tag = new ModelTag() { id = "1", bgColor = translucent, foreColor = Color.White };
            // A tag serialized to text and parsed back keeps both colours.
            var back = CSaveData<ModelTag>.getDataOnly(CSaveData<ModelTag>.stringifyOnly(tag));
            Assert.Equal(translucent.ToArgb(), back.bgColor.ToArgb());
            Assert.Equal(Color.White.ToArgb(), back.foreColor.ToArgb());
        }

        [Fact]
        public void SavedPasswordsAreEncryptedAndReadBack()
        {
            var info = new CAppConf.CInfoNoLogin();
            info.setPwd("pa55 密码");
            // The stored field never holds the plaintext. getPwd decrypts it back.
            Assert.DoesNotContain("pa55", info.pwd);
            Assert.Equal("pa55 密码", info.getPwd());

            info.setPwd("");
            Assert.Equal(string.Empty, info.getPwd());
            // Empty input decrypts to empty rather than failing.
            Assert.Equal(string.Empty, CSecret.pwdDecrypt(string.Empty));
        }

        [Fact]
        public void AnEncryptedReplyIsReadWithTheKeyItCameWith()
        {
            var data = encrypt("{\"accessToken\":\"t1\",\"userKey\":\"k1\"}", "reply-key");
            var reply = "{\"code\":200,\"msg\":\"ok\",\"data\":\"" + data + "\"}";

            // getData takes the body and the key as a list. The data field is Base64 ciphertext,
            // decrypted with the second item.
            var ret = CRetData<CRetLogin>.getData(new List<string> { reply, "reply-key" });

            Assert.True(ret.isSucc());
            Assert.Equal("t1", ret.data.accessToken);
            Assert.Equal("k1", ret.data.userKey);
        }

        /// <summary>
        /// Answers each request with handle's reply, on a free loopback port, and records the requests.
        /// </summary>
        class Server : IDisposable
        {
            /// <summary>
            /// bodies[i] is the body of requests[i]. Both lists are filled under the lock on
            /// requests.
            /// </summary>
            public readonly List<HttpListenerRequest> requests = new List<HttpListenerRequest>();
            public readonly List<string> bodies = new List<string>();
            public readonly string url;
            readonly HttpListener m_listener = new HttpListener();

            public Server(Action<HttpListenerContext> handle)
            {
                // Port 0 makes the OS pick a free port. The probe is stopped so HttpListener can
                // bind that port, and the trailing slash is required for an HttpListener prefix.
                var tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
                tcp.Stop();
                m_listener.Prefixes.Add(url);
                m_listener.Start();
                // A background thread does not keep the test process alive after Dispose.
                new Thread(() =>
                {
                    while (m_listener.IsListening)
                    {
                        HttpListenerContext ctx;
                        // GetContext throws once the listener stops, which ends the thread.
                        try { ctx = m_listener.GetContext(); } catch { return; }
                        lock (requests)
                        {
                            requests.Add(ctx.Request);
                            bodies.Add(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                        }
                        // The request is recorded before the reply is sent, so it is already in
                        // the list when the client's call returns.
                        handle(ctx);
                        // Closing the response after handle writes its body is what sends the
                        // reply.
                        ctx.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // Stopping the listener makes the pending GetContext throw, ending the loop.
                m_listener.Stop();
            }
        }

        static void write(HttpListenerContext ctx, byte[] body)
        {
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        [Fact]
        public void ServerCallsCarryTheUserAndReadTheReplyKey()
        {
            signInToFreshFolder();
            using (var server = new Server(ctx =>
            {
                // Paths ending in .png get raw bytes, to serve the avatar download.
                if (ctx.Request.Url.AbsolutePath.EndsWith(".png"))
                {
                    write(ctx, new byte[] { 1, 2, 3 });
                    return;
                }
                // The avatar address points back at this same server.
                var data = ctx.Request.Url.AbsolutePath == "/user/userInfo"
                    ? "{\"userId\":\"u1\",\"avatar\":\"" + ctx.Request.Url.GetLeftPart(UriPartial.Authority) + "/img/me.png\"}"
                    : "{\"userVersion\":\"7\"}";
                // Each path gets its own key in the aesKey header. A reply decrypts only if the
                // client uses that reply's header value.
                ctx.Response.Headers["aesKey"] = "k-" + ctx.Request.Url.AbsolutePath;
                write(ctx, Encoding.UTF8.GetBytes("{\"code\":200,\"msg\":\"ok\",\"data\":\"" + encrypt(data, "k-" + ctx.Request.Url.AbsolutePath) + "\"}"));
            }))
            {
                CHttp.s_servUrl = server.url;

                Assert.Equal("7", CRetVer.getServData().data.userVersion);
                var post = server.requests[0];
                Assert.Equal("POST", post.HttpMethod);
                Assert.StartsWith("application/json", post.ContentType);
                Assert.Equal("key1", post.Headers["userKey"]);
                Assert.Equal("token1", post.Headers["accessToken"]);

                // The space and ampersand in the key check that the query value is encoded and
                // reads back intact.
                CServFun.searchContent("a b&c", 2);
                var get = server.requests[1];
                Assert.Equal("GET", get.HttpMethod);
                Assert.Equal("a b&c", get.QueryString["key"]);
                Assert.Equal("2", get.QueryString["type"]);
                Assert.Equal("500", get.QueryString["pageSize"]);

                // The avatar is saved as "avatar" plus the extension of its address.
                Assert.True(CServFun.getUserInfo().isSucc());
                // The avatar address ends in /img/me.png, so the file is saved as avatar.png in
                // the user folder.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(CSerialize.getPath(), "avatar.png")));
            }
        }

        [Fact]
        public void AnUnreachableServerIsALocalErrorAndMarksTheConnectionLost()
        {
            signInToFreshFolder();
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            // The port is freed right away, so the request finds nothing listening.
            CHttp.s_servUrl = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();

            var ret = CRetVer.getServData();

            Assert.True(ret.isLocalErr());
            Assert.False(ModelData.appConf.getConn());

            // A server that answers, even with an error, means the connection is back.
            using (var server = new Server(ctx =>
            {
                // The reply carries status 500 with a JSON body, and the client still reads code
                // and msg from it.
                ctx.Response.StatusCode = 500;
                write(ctx, Encoding.UTF8.GetBytes("{\"code\":500,\"msg\":\"busy\"}"));
            }))
            {
                CHttp.s_servUrl = server.url;
                var busy = CRetVer.getServData();
                Assert.Equal(500, busy.code);
                Assert.Equal("busy", busy.msg);
                Assert.True(ModelData.appConf.getConn());
            }
        }

        [Fact]
        public void PagedLogFilesReadBackNewestFileLastAndSearchNewestFirst()
        {
            signInToFreshFolder();
            var axis = new CTimeAxis();
            // Newest first: item 2499 is the newest.
            axis.datas = Enumerable.Range(0, 2500).Reverse().Select(n => new CTimeAxisItem() { tId = n.ToString(), content = "c" + n }).ToList();
            axis.setDataToFile();

            // The items go into files of 1000 in order of age: file 1 holds 999–0, file 2 holds
            // 1999–1000, and file 3 holds the newest 500, 2499–2000.
            Assert.Equal(new[] { "00000001", "00000002", "00000003" },
                Directory.GetFiles(Path.Combine(CSerialize.getPath(), "timeAxis")).Select(Path.GetFileName).OrderBy(m => m));
            var last = CTimeAxis.getLastDataFromFile();
            Assert.Equal(3, last.index);
            Assert.Equal(500, last.datas.Count);
            Assert.Equal("2499", last.datas.First().tId);
            Assert.Equal("999", CTimeAxis.getSubDataFromFile(1).datas.First().tId);
            // Items whose text contains "499" are 499, 1499 and 2499, and they are returned newest
            // first.
            Assert.Equal(new[] { "2499", "1499", "499" }, CTimeAxis.searchContent("499").datas.Select(m => m.tId));

            axis.clearDataFileAndInterface();
            Assert.Empty(CTimeAxis.getLastDataFromFile().datas);
        }

        [Fact]
        public void UserFilesLiveInTheUsersFolderAndAppFilesInTheDataFolder()
        {
            signInToFreshFolder();
            ModelData.userConf.bAutoLanding = true;
            ModelData.userConf.save();
            ModelData.appConf.lastLoginName = "someone";
            ModelData.appConf.save();

            // The user config goes under the folder named by appConf.userId. The app config goes
            // at the data root.
            Assert.True(File.Exists(Path.Combine(CSerialize.s_dataRoot, "u1", CUserConf.fileName)));
            Assert.True(File.Exists(Path.Combine(CSerialize.s_dataRoot, CAppConf.fileName)));
            Assert.Equal("someone", CAppConf.readFromFile().lastLoginName);
            Assert.True(CUserConf.readFromFile().bAutoLanding);

            ModelData.appConf.userId = "u2";
            // With userId "u2", readFromFile looks in another folder, finds no file and returns
            // the default false.
            Assert.False(CUserConf.readFromFile().bAutoLanding);
        }

        [Fact]
        public void TheLogIsWrittenToTheDataFolderOnlyWhenSwitchedOn()
        {
            signInToFreshFolder();
            var logDir = Path.Combine(CSerialize.s_dataRoot, "log");

            CSaveData<CTimeAxis>.getDataOnly("{broken");
            // At the default log level, a parse failure leaves no log folder.
            Assert.False(Directory.Exists(logDir));

            Log.LOG_LEVENL = 1;
            try
            {
                CSaveData<CTimeAxis>.getDataOnly("{broken");
            }
            finally
            {
                // The log level is static, so it is reset even if the call throws, keeping other
                // tests unaffected.
                Log.LOG_LEVENL = 0;
            }
            // Exactly one log file is written, and it names the failing method.
            Assert.Contains("CSaveData.getDataOnly", File.ReadAllText(Directory.GetFiles(logDir).Single()));
        }
    }
}
