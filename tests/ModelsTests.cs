/*
 * Tests the note model's file storage and its sync with the server, including replies built by
 * hand, the upload snapshot and a retry after failure. They also cover the settings file and skin
 * choice, Wi-Fi data and Wi-Fi reminders, the team uploader, and the alarm timers and repeat
 * rules, mostly through static state on ModelData. Each test instance points CSerialize.s_dataRoot
 * at its own temp folder, signs out and clears team data, and Dispose removes that folder. Two
 * tests point CHttp.s_servUrl at a local listener or at a port where nothing answers, to see how
 * the model behaves on the network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;
using NativeWifi;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so the constructor and Dispose run around each
    /// test.
    /// </summary>
    public class ModelsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives a Guid as 32 hex digits with no dashes, so each instance gets its
        /// own folder name.
        /// </summary>
        readonly string m_dataRoot = Path.Combine(Path.GetTempPath(), "jyq-models-" + Guid.NewGuid().ToString("N"));

        public ModelsTests()
        {
            // Everything the tests save goes under this folder instead of the real data root.
            CSerialize.s_dataRoot = m_dataRoot;
            // An empty user id together with sign-out keeps the saveFileAndServ-style paths off
            // the network unless a test turns them on.
            ModelData.appConf.userId = string.Empty;
            ModelData.appConf.bLogin = false;
            // No team data, so that the team uploader sends nothing to a test's server.
            ModelData.modelGroupData = null;
        }

        /// <summary>
        /// Removes the folder recursively. Any failure is swallowed, because files there may still
        /// be in use.
        /// </summary>
        public void Dispose()
        {
            // The upload thread may still be writing there.
            try
            {
                Directory.Delete(m_dataRoot, true);
            }
            catch { }
        }

        /// <summary>
        /// nextId defaults to "0", the value the sync tests use for the last line in a tag's chain.
        /// </summary>
        static DataLine line(string id, string text, string nextId = "0")
        {
            return new DataLine() { id = id, text = text, nextId = nextId };
        }

        /// <summary>
        /// Builds a tag that is not selected, with the given lines in order in its own
        /// DataMainEditor.
        /// </summary>
        static ModelTagAndData tag(string id, string text, params DataLine[] lines)
        {
            var m = new ModelTagAndData() { tag = new ModelTag() { id = id, text = text }, data = new DataMainEditor() };
            m.data.listLines.AddRange(lines);
            return m;
        }

        [Fact]
        public void NotesFileKeepsTagsLinesReminderAndPendingChanges()
        {
            var model = new ModelMain() { version = "7" };
            ModelData.modelMain = model;
            // The text holds a CRLF, to check that line breaks survive the file, and l2 is its
            // next line.
            var l1 = line("l1", "第一行\r\n续", "l2");
            l1.fontColor = "#FF0000";
            l1.remindSetting = new CRetMainContentTimer() { remindDateType = 1, remindRealDateTime = "2031-05-01 08:30:00", remindCycleType = 3, remindCycleInterval = 1, remindCycleSpecific = "15" };
            model.data.Add(tag("c1", "工作", l1, line("l2", "second")));
            model.data[0].tag.select = true;
            model.listAlterIds.Add("l1");
            model.listDelIds.Add("gone");
            // The completion is held in cIdsUpdate.dicComplete, keyed by line id, and must also
            // survive the file.
            model.cIdsUpdate.dicComplete.Add("l2", new List<CUCompleteItem>() { new CUCompleteItem() { content = "done", completedTime = "2030-01-01 10:00:00" } });

            // The model is saved under s_dataRoot and read back through the static loader.
            model.saveDataToFile();
            var read = ModelMain.getDataFromFile(1);

            Assert.Equal("7", read.version);
            Assert.Equal("c1", read.data[0].tag.id);
            Assert.Equal("工作", read.data[0].tag.text);
            // The colours are compared by ToArgb because System.Drawing.Color equality also
            // compares names, and a colour read back can differ in name while holding the same
            // value.
            Assert.Equal(model.data[0].tag.bgColor.ToArgb(), read.data[0].tag.bgColor.ToArgb());
            Assert.True(read.data[0].tag.select);
            Assert.Equal(new[] { "l1", "l2" }, read.data[0].data.listLines.Select(m => m.id));
            // The CRLF inside the text is kept as it was.
            Assert.Equal("第一行\r\n续", read.data[0].data.listLines[0].text);
            Assert.Equal("#FF0000", read.data[0].data.listLines[0].fontColor);
            Assert.Equal("15", read.data[0].data.listLines[0].remindSetting.remindCycleSpecific);
            Assert.Equal(1, read.data[0].data.listLines[0].remindSetting.remindDateType);
            // The pending changed and deleted ids are stored in the file as well.
            Assert.Equal(new[] { "l1" }, read.listAlterIds);
            Assert.Equal(new[] { "gone" }, read.listDelIds);
            Assert.Equal("done", read.cIdsUpdate.dicComplete["l2"][0].content);
        }

        [Fact]
        public void SyncReplyAddsChangesAndDeletesClassesAndLines()
        {
            var model = new ModelMain() { version = "5" };
            ModelData.modelMain = model;
            // The first tag chains l1, l2 and l4. l4 is changed locally and waiting to upload.
            model.data.Add(tag("c1", "工作", line("l1", "a", "l2"), line("l2", "b", "l4"), line("l4", "local")));
            model.data.Add(tag("c2", "生活", line("l5", "e")));
            model.data[1].tag.select = true;
            model.listAlterIds.Add("l4");
            // The first colour name in the table; getColorByName later turns it into the Color the
            // tags should take.
            var blue = ModelTag.s_dicColors.Keys.First();

            var reply = new CRetMain()
            {
                version = "9",
                syncClassResult = new CRetMainResClasify()
                {
                    datas = new List<CRetMainClasify>()
                    {
                        new CRetMainClasify() { classId = "c3", actionType = 1, detail = new CRetMainClasifyDetail() { name = "新", backColor = blue, sort = 0 } },
                        new CRetMainClasify() { classId = "c1", actionType = 2, detail = new CRetMainClasifyDetail() { name = "改名", backColor = blue, sort = 1 } },
                        new CRetMainClasify() { classId = "c2", actionType = 3 }
                    }
                },
                syncContentResult = new CRetMainResContent()
                {
                    datas = new List<CRetMainContent>()
                    {
                        new CRetMainContent() { cId = "l3", actionType = 1, detail = new CRetMainContentDetail() { classId = "c1", content = "new", nextId = "l1" } },
                        new CRetMainContent() { cId = "l1", actionType = 2, detail = new CRetMainContentDetail() { classId = "c1", content = "a\nb", nextId = "l4", isCompleted = 1 } },
                        new CRetMainContent() { cId = "l2", actionType = 3 },
                        new CRetMainContent() { cId = "l4", actionType = 2, detail = new CRetMainContentDetail() { classId = "c1", content = "server", nextId = "0" } },
                        new CRetMainContent() { cId = "l6", actionType = 1, detail = new CRetMainContentDetail() { classId = "c3", content = "f", nextId = "0" } }
                    }
                }
            };
            // The reply is wrapped with code 200, so combinServ applies it.
            model.combinServ(new CRetData<CRetMain>() { code = 200, data = reply });

            // The version is taken from the reply.
            Assert.Equal("9", model.version);
            // c2 was deleted, c3 was added with sort 0 and c1 was given sort 1, so the tags are
            // ordered c3 then c1 by their sort values.
            Assert.Equal(new[] { "c3", "c1" }, model.data.Select(m => m.tag.id));
            // c1 takes the new name from the server.
            Assert.Equal("改名", model.data[1].tag.text);
            // The new tag's background colour comes from the colour name sent by the server.
            Assert.Equal(ModelTag.getColorByName(blue), model.data[0].tag.bgColor);
            // The selected tag c2 was deleted, so the selection moves to c3, now the first tag.
            Assert.True(model.data[0].tag.select);
            // l2 is gone and l3 was added with l1 as its next line, so following the chain gives
            // l3, l1, l4.
            Assert.Equal(new[] { "l3", "l1", "l4" }, model.data[1].data.listLines.Select(m => m.id));
            // The server's bare \n becomes \r\n in the local text.
            Assert.Equal("a\r\nb", model.data[1].data.listLines[1].text);
            // isCompleted = 1 in the reply becomes a true completed flag on the line.
            Assert.True(model.data[1].data.listLines[1].isCompleted);
            // A line changed here and not uploaded yet keeps the local text.
            Assert.Equal("local", model.data[1].data.listLines[2].text);
            // l6 goes to the new tag c3 as its only line.
            Assert.Equal(new[] { "l6" }, model.data[0].data.listLines.Select(m => m.id));
        }

        [Fact]
        public void UploadSendsChangesAndTakesTheServerIds()
        {
            var model = new ModelMain() { version = "5", bTagAlter = true };
            ModelData.modelMain = model;
            var tagId = CCommon.CreateId();
            var newId = CCommon.CreateId();
            var s1 = line("s1", "b");
            s1.completedList.Add(new CUCompleteItem() { content = "b", completedTime = "2030-01-01 10:00:00" });
            // Both the tag and the first line have temp ids. The first line's stored nextId is
            // empty, and s1 carries one completion.
            model.data.Add(tag(tagId, "新", line(newId, "a\r\nx", ""), s1));
            // gone-alt names no line in any tag.
            model.listAlterIds.AddRange(new[] { newId, "s1", "gone-alt" });
            // The second delete is a temp id, which the server never knew.
            model.listDelIds.AddRange(new[] { "d1", CCommon.CreateId() });

            // toUpParam also moves the pending ids into cIdsUpdate; combinServUp clears that
            // snapshot after a saved reply.
            var param = model.toUpParam();

            // The tag with a temp id is sent once, as an add (action 1), under its client id.
            var cls = Assert.Single(param.classes);
            Assert.Equal(1, cls.actionType);
            Assert.Equal(tagId, cls.clientId);
            // Three contents are sent: the two lines and the delete of d1. gone-alt has no line
            // and the temp delete was never on the server, so neither is sent.
            Assert.Equal(3, param.contents.Count);
            Assert.Equal(1, param.contents[0].actionType);
            Assert.Equal(newId, param.contents[0].clientId);
            Assert.Equal(tagId, param.contents[0].clientClassId);
            // The next id is taken from the line order, s1, rather than from the empty stored
            // value.
            Assert.Equal("s1", param.contents[0].nextId);
            // \r\n is sent as \n, the reverse of what combinServ does.
            Assert.Equal("a\nx", param.contents[0].content);
            Assert.Equal(2, param.contents[1].actionType);
            // s1 is last in its tag, so it is sent with "0" as its next id.
            Assert.Equal("0", param.contents[1].nextId);
            Assert.Single(param.contents[1].completedList);
            // The delete goes out as action 3 with the server id d1.
            Assert.Equal(3, param.contents[2].actionType);
            Assert.Equal("d1", param.contents[2].cId);

            // Typed into the new line while the upload is on its way.
            model.listAlterIds.Add(newId);
            var reply = new CRetSyncUp()
            {
                result = true,
                version = "6",
                syncClassResult = new List<CRetSyncUpClass>() { new CRetSyncUpClass() { classId = "c9", clientId = tagId, isSave = true } },
                syncContentResult = new List<CRetSyncUpContent>() { new CRetSyncUpContent() { cId = "n9", clientId = newId, isSave = true } }
            };
            // The server ids c9 and n9 replace the tag's and the line's temp ids.
            model.combinServUp(new CRetData<CRetSyncUp>() { code = 200, data = reply });

            Assert.Equal("c9", model.data[0].tag.id);
            Assert.Equal(new[] { "n9", "s1" }, model.data[0].data.listLines.Select(m => m.id));
            // The id queued again during the upload is renamed to n9 and kept for the next upload,
            // while s1, which was sent, is not.
            Assert.Equal(new[] { "n9" }, model.listAlterIds);
            Assert.Empty(model.cIdsUpdate.listAlterIds);
            Assert.Empty(model.cIdsUpdate.listDelIds);
            Assert.Empty(model.cIdsUpdate.dicComplete);
            // A saved reply clears bTagAlter and the whole snapshot.
            Assert.False(model.bTagAlter);
            Assert.Equal("6", model.version);
        }

        [Fact]
        public void AFailedUploadIsSentAgainWithItsCompletionsOnce()
        {
            var model = new ModelMain() { version = "5", bTagAlter = true };
            ModelData.modelMain = model;
            var s1 = line("s1", "b");
            s1.completedList.Add(new CUCompleteItem() { content = "b" });
            model.data.Add(tag("c1", "工作", s1));
            model.listAlterIds.Add("s1");
            model.listDelClassifyIds.Add("c2");

            model.toUpParam();
            // After a failed reply (code 500), bTagAlter and the snapshot in cIdsUpdate are both
            // kept.
            model.combinServUp(new CRetData<CRetSyncUp>() { code = 500, msg = "busy" });
            Assert.True(model.bTagAlter);
            Assert.Equal(new[] { "s1" }, model.cIdsUpdate.listAlterIds);

            var param = model.toUpParam();
            // The retry sends the tag change (action 2), then the delete of c2 (action 3).
            Assert.Equal(new[] { 2, 3 }, param.classes.Select(m => m.actionType));
            // s1's completion appears once in the retry, not twice.
            Assert.Single(param.contents[0].completedList);
            // A failed upload leaves the version at 5.
            Assert.Equal("5", model.version);
        }

        [Fact]
        public void ALineTypedWhileAnUploadIsOnItsWayIsUploadedToo()
        {
            // Port 0 lets the system choose a free port, which the URL below then uses.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            CHttp.s_servUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            ModelData.appConf.bLogin = true;
            // Signed in and connected, so saveFileAndServ sends its upload to this listener.
            ModelData.appConf.setConn(true);
            var model = new ModelMain();
            ModelData.modelMain = model;
            model.data.Add(tag("c1", "工作", line("l1", "a"), line("l2", "b")));
            // The server stand-in here answers each upload with "busy", after holding it a moment.
            Action<TcpClient> busy = client =>
            {
                // DataAvailable reports only bytes already received, so the half-second pause
                // gives the request time to arrive before it is drained.
                Thread.Sleep(500);
                var stream = client.GetStream();
                while (stream.DataAvailable) stream.Read(new byte[65536], 0, 65536);
                // A 503 with zero length and Connection: close, so the client reads an empty body
                // and the connection ends.
                var reply = Encoding.ASCII.GetBytes("HTTP/1.1 503 Busy\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(reply, 0, reply.Length);
                client.Close();
            };
            try
            {
                model.listAlterIds.Add("l1");
                model.saveFileAndServ();
                // SpinUntil polls for up to 5000 ms; a false result means no upload arrived, and
                // the test fails.
                Assert.True(SpinWait.SpinUntil(listener.Pending, 5000));
                var first = listener.AcceptTcpClient();
                // Typed while the first upload waits for its reply.
                model.listAlterIds.Add("l2");
                // The second save happens while the first request is still unanswered.
                model.saveFileAndServ();
                busy(first);

                // A second connection after the busy reply shows that the line changed during the
                // first upload was sent as well.
                Assert.True(SpinWait.SpinUntil(listener.Pending, 5000));
                busy(listener.AcceptTcpClient());
            }
            finally
            {
                // Sign-out is restored even on failure, so later tests stay offline.
                ModelData.appConf.bLogin = false;
                listener.Stop();
            }
        }

        [Fact]
        public void AStartWithTheServerUnreachableKeepsTheWifiListAndItsPendingChanges()
        {
            var saved = new CWifiDataSave();
            saved.data.Add(new CWifiData("家", "home-net"));
            // The network's id is marked as a pending change in the saved file.
            saved.listAlter.Add(saved.data[0].wifiId);
            saved.saveToFile();
            // Port 1 on the loopback address, where no server is expected to answer.
            CHttp.s_servUrl = "http://127.0.0.1:1";
            ModelData.appConf.bLogin = true;
            ModelData.appConf.setConn(true);
            try
            {
                var read = CWifiDataSave.init();

                // After the failed contact, init still returns the network read from the file.
                Assert.Equal("home-net", Assert.Single(read.data).name);
                // The pending change list from the file is also kept.
                Assert.Equal(saved.listAlter, read.listAlter);
            }
            finally
            {
                ModelData.appConf.bLogin = false;
            }
        }

        [Fact]
        public void DeletingANetworkLeavesTheReminderOfANetworkWhoseIdHoldsItsId()
        {
            var model = new ModelMain();
            ModelData.modelMain = model;
            ModelData.wifiData = new CWifiDataSave();
            var home = new CWifiData("家", "home-net") { wifiId = "1006" };
            ModelData.wifiData.data.Add(home);
            // The office network's id, 10060, starts with the home network's id, 1006.
            ModelData.wifiData.data.Add(new CWifiData("公司", "office") { wifiId = "10060" });
            var l1 = line("l1", "买牛奶");
            l1.remindSetting = new CRetMainContentTimer() { connectWifiIds = "10060" };
            var l2 = line("l2", "浇花");
            l2.remindSetting = new CRetMainContentTimer() { connectWifiIds = "1006" };
            model.data.Add(tag("c1", "工作", l1, l2));

            // Deleting the home network goes through the reminders that name it.
            ModelData.wifiData.del(home);

            // The reminder for 10060 keeps action type 1, because its id is matched as a whole
            // rather than as a prefix.
            Assert.Equal(1, l1.remindSetting.actionType);
            // The reminder naming exactly 1006 is given action type 3.
            Assert.Equal(3, l2.remindSetting.actionType);
        }

        [Fact]
        public void TheTagColoursFollowTheUserAfterASignOut()
        {
            ModelData.modelMain = new ModelMain();
            ModelData.modelMain.data.Add(tag("c1", "工作"));
            // The colour map's keys are the tag ids of the current model.
            Assert.Equal(new[] { "c1" }, ModelData.getTagsBColorMap().Keys);

            // What a sign-out does, and a sign-in after it.
            ModelData.initData();

            // After initData the map follows the new model's tags instead of the old ones.
            Assert.Equal(ModelData.modelMain.data.Select(m => m.tag.id), ModelData.getTagsBColorMap().Keys);
        }

        [Fact]
        public void TeamLinesAlteredAndDeletedGoToTheTeamUpload()
        {
            var temp = CCommon.CreateId();
            var team = new ModelGroupDataItem();
            team.detail.teamId = 12;
            team.content.Add(new CRetTeamAltContentItemDetail() { cId = temp, content = "a" });
            // s1 is a server line with status 1.
            team.content.Add(new CRetTeamAltContentItemDetail() { cId = "s1", content = "b", status = 1 });
            // A line with empty content, which the upload leaves out.
            team.content.Add(new CRetTeamAltContentItemDetail() { cId = "empty", content = "" });
            ModelData.modelGroupData = new ModelGroupData() { m_index = 0 };
            ModelData.modelGroupData.listData.Add(team);

            ModelData.modelGroupData.addAltId(temp);
            ModelData.modelGroupData.addAltId("s1");
            // s1 is added twice but appears once in the upload.
            ModelData.modelGroupData.addAltId("s1");
            ModelData.modelGroupData.addAltId("empty");
            ModelData.modelGroupData.addDelId("s2");
            // A temp id deleted before any upload never reaches the server.
            ModelData.modelGroupData.addDelId(CCommon.CreateId());
            // Only team 12 has pending work; team 13 has none.
            Assert.True(ModelData.modelGroupData.isNeedUplad(12));
            Assert.False(ModelData.modelGroupData.isNeedUplad(13));

            List<string> listDel;
            var items = ModelGroupNoteUpload.toUpParam(12, out listDel);

            // The changed line comes first, then the new line, then the delete.
            Assert.Equal(new[] { "s1", temp, "s2" }, items.Select(m => m.cId));
            Assert.Equal(2, items[0].actionType);
            Assert.Equal(1, items[0].status);
            // The empty line is left out, so s1 counts as the last line and is sent with "0" as
            // its next id.
            Assert.Equal("0", items[0].nextId);
            Assert.Equal(1, items[1].actionType);
            Assert.Equal(temp, items[1].clientId);
            // The new line is sent with clientId set to its temp id and s1 as its next line.
            Assert.Equal("s1", items[1].nextId);
            Assert.Equal(3, items[2].actionType);
            // Only the server id s2 is reported for deletion.
            Assert.Equal(new[] { "s2" }, listDel);
            // The current change list is emptied, and the sent ids are kept as team 12's snapshot
            // in the order they were queued.
            Assert.Empty(ModelData.modelGroupData.getListAltCur());
            Assert.Equal(new[] { temp, "s1" }, ModelData.modelGroupData.getCIdsUpdate(12).listAlterIds);
        }

        [Fact]
        public void SettingsFileKeepsTheSettingAndWhetherTheServerHasIt()
        {
            ModelData.modelMain = new ModelMain();
            var setting = new CSetting() { windowTop = true, contentFontSize = 18, skinType = 1, skinProperty = "pinkrose", newSkinColor = "#22ae36", wifiSilenceRemindInterval = 3 };
            // true stores the setting marked as changed, so it still has to reach the server.
            CSetting.setSettingToFile(setting, true);

            var saved = CSetting.getSettingFromFile();
            // The changed mark is read back from the file together with the data.
            Assert.True(saved.bAlter);
            Assert.True(saved.data.windowTop);
            Assert.Equal(18, saved.data.contentFontSize);
            Assert.Equal("pinkrose", saved.data.skinProperty);
            Assert.Equal("#22ae36", saved.data.newSkinColor);

            CSetting.updateSetting(1);
            // After updateSetting the global setting carries the saved interval of 3.
            Assert.Equal(3, ModelData.setting.wifiSilenceRemindInterval);

            // A change made while offline stays marked for the server.
            ModelData.setting.desktopKeep = true;
            // The tests run signed out, so the change is saved and stays marked for the server.
            CSetting.updateSetting(EStatusSetting.statusWindowTop);
            Assert.True(CSetting.getSettingFromFile().bAlter);
            Assert.True(CSetting.getSettingFromFile().data.desktopKeep);

            // The server's setting is taken as it is.
            CSetting.setData(new CSetting() { contentFontSize = 12 }, 0);
            Assert.False(CSetting.getSettingFromFile().bAlter);
            Assert.Equal(12, ModelData.setting.contentFontSize);
        }

        /// <summary>
        /// Records which of the two skin calls arrived, so each case can check that only one did.
        /// </summary>
        class CSkinTarget : IChangeSkin
        {
            public CSColorSkin color;
            public CImgSkin img;
            public void setBColor(CSColorSkin cSColorSkin) { color = cSColorSkin; }
            public void setBImg(CImgSkin cImgSkin) { img = cImgSkin; }
        }

        [Fact]
        public void SkinIsTheNewColourThenTheColourSkinThenTheImageSkin()
        {
            var target = new CSkinTarget();
            new CSetting() { newSkinColor = "#22ae36", skinProperty = "pinkrose", skinType = 1 }.setBackColor(target);
            // A non-empty new colour wins, even though skinType 1 asks for an image.
            Assert.Same(FormSkin.listColorSolid["#22ae36"], target.color);

            target = new CSkinTarget();
            var setting = new CSetting() { newSkinColor = "", skinProperty = "red1", skinType = 0 };
            setting.setBackColor(target);
            // An empty new colour falls back to the colour skin named by skinProperty.
            Assert.Same(FormSkin.listColorSolid["red1"], target.color);
            // The title colour is the one from that colour skin.
            Assert.Equal(FormSkin.listColorSolid["red1"].colorTitle, setting.getTitleBackCol());

            target = new CSkinTarget();
            new CSetting() { newSkinColor = null, skinProperty = "pinkrose", skinType = 1 }.setBackColor(target);
            // A null new colour with skinType 1 sends only the image skin, and no colour.
            Assert.Null(target.color);
            Assert.Same(FormSkin.dicSkinImag["pinkrose"], target.img);
        }

        [Fact]
        public void AWifiConnectionReachesTheWifiReminders()
        {
            var model = new ModelMain();
            ModelData.modelMain = model;
            ModelData.setting = new CSetting();
            ModelData.wifiData = new CWifiDataSave();
            var wifi = new CWifiData("家", "home-net");
            ModelData.wifiData.data.Add(wifi);
            var l1 = line("l1", "带伞");
            // The reminder is tied to this network's id, with connect type 0.
            l1.remindSetting = new CRetMainContentTimer() { connectWifiIds = wifi.wifiId, connectWifiType = 0 };
            model.data.Add(tag("c1", "工作", l1));
            var events = new List<CRemindEvent>();
            Action<List<CRemindEvent>> onAlarm = list => events.AddRange(list);
            // eventAlarm is static, so the handler is removed again in finally.
            CAlarmWifi.eventAlarm += onAlarm;
            var alarmWifi = new CAlarmWifi();
            try
            {
                alarmWifi.clear();
                alarmWifi.init();
                // A completed connection to home-net is reported, and CAlarmWifi takes it as the
                // current connection.
                WlanClient.WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.ConnectionComplete, "home-net");
                Assert.Equal("home-net", CAlarmWifi.wifiConn.profileName);

                // What the main window does on message 1313.
                CAlarmWifi.processWifiAlarm(true);
                // Exactly one reminder event fires, the one for l1.
                Assert.Equal("l1", Assert.Single(events).id);
                Assert.Equal(1, l1.remindSetting.remindWifiStatus);
                // The reminder's Wi-Fi status is set to 1 and l1 is queued for upload.
                Assert.Contains("l1", model.listAlterIds);
            }
            finally
            {
                CAlarmWifi.eventAlarm -= onAlarm;
                alarmWifi.clear();
                // A disconnect is reported so that the static connection does not carry over into
                // other tests.
                WlanClient.WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.Disconnected, "");
            }
        }

        [Fact]
        public void AWifiAddedWhileARowIsTickedIsListedBesideIt()
        {
            ModelData.setting = new CSetting();
            ModelData.wifiData = new CWifiDataSave();
            var work = new CWifiData("work", "Office");
            ModelData.wifiData.data.Add(work);
            var view = new FormAddTimerWiFi();
            // The reminder's Wi-Fi ticks its row, as on opening the clock again.
            view.setData(work.wifiId, true);

            // What addWifi does once the new entry is in the model.
            var cafe = new CWifiData("cafe", "CafeNet");
            ModelData.wifiData.data.Add(cafe);
            // The list is rebuilt so that the new network gets its own row.
            view.updateWifiList();

            view.setData(work.wifiId + "," + cafe.wifiId, true);
            // Both ids come back, comma-joined in the order of the list.
            Assert.Equal(work.wifiId + "," + cafe.wifiId, view.getData().connectWifiIds);
        }

        [Fact]
        public void AlarmsTakeADeleteBeforeTheyStartAndWaitForAReminderAMonthAhead()
        {
            var model = new ModelMain();
            ModelData.modelMain = model;
            ModelData.wifiData = new CWifiDataSave();
            var l1 = line("l1", "续签");
            // A reminder 30 days ahead, with remind type 1.
            l1.remindSetting = new CRetMainContentTimer() { remindRType = 1, remindRealDateTime = DateTime.Now.AddDays(30).ToString() };
            model.data.Add(tag("c1", "工作", l1));
            var alarm = new CAlarm();
            // The delete is given before init has started the alarm.
            alarm.delById("l1");

            alarm.init();
            // Reads the private WinForms timer from the alarm and from its urgent part.
            Func<object, int> interval = owner => ((System.Windows.Forms.Timer)owner.GetType().GetField("m_myTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner)).Interval;
            // Longer than an int of milliseconds holds: the timer waits its longest and looks again.
            Assert.Equal(100000000, interval(alarm));
            Assert.Equal(100000000, interval(alarm.m_cAlarmUrgent));
            // clear stops the alarm, so its timers do not run into later tests.
            alarm.clear();
        }

        [Fact]
        public void RepeatingRulesGiveTheNextReminder()
        {
            // 2031-01-01 is a Wednesday.
            var wed = new DateTime(2031, 1, 1, 8, 0, 0);
            // Weekly (type 2), every week, on the listed weekdays: from the Wednesday the next
            // listed day is the Friday two days on, at the same hour.
            Assert.Equal(new DateTime(2031, 1, 3, 8, 0, 0), CAlarm.getNextAlarm(wed, 0, 2, 1, "1,5", ""));
            // Past the last weekday of the list: its first day, interval weeks on.
            Assert.Equal(new DateTime(2031, 1, 13, 8, 0, 0), CAlarm.getNextAlarm(wed.AddDays(2), 0, 2, 2, "1,5", ""));
            // No weekday given: the start's own weekday, interval weeks on.
            Assert.Equal(wed.AddDays(14), CAlarm.getNextAlarm(wed, 0, 2, 2, "", ""));
            // Monthly (type 3) on the 15th: the start is the 20th, past the 15th, so the next
            // reminder is the 15th of the following month at 08:00.
            Assert.Equal(new DateTime(2031, 2, 15, 8, 0, 0), CAlarm.getNextAlarm(new DateTime(2031, 1, 20, 8, 0, 0), 0, 3, 1, "15", ""));
            // Type 4 with interval 1 and no specific day moves the Wednesday start three months
            // on, to the same day and hour.
            Assert.Equal(new DateTime(2031, 4, 1, 8, 0, 0), CAlarm.getNextAlarm(wed, 0, 4, 1, "", ""));
            // The end time stops the repetition.
            Assert.Equal(DateTime.MinValue, CAlarm.getNextAlarm(wed, 0, 2, 1, "1,5", "2031-01-02"));
        }
    }
}
