/*
 * Exercises the client's server-backed features end to end against the notes server, seeded from
 * c_seed with three accounts and one team, 7, whose members are li and wang. Each test opens its
 * own TestServer in a using block, so every server is disposed when its test ends. Calls made
 * after server.signIn run as the signed-in account; the app-wide state in ModelData is set up
 * again by every test before use. The tests cover sign-in and tokens, the Wi-Fi list, personal
 * note upload and sync with its history, search, and team notes and their logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.JyqControls.group;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;
using NativeWifi;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// The server-backed jobs, through the client's own calls against the notes server (stubs/server).
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// zhao belongs to no team, which OnlyMembersReachATeam relies on; only li carries a
        /// roleType and roleName.
        /// </summary>
        private const string c_seed = @"{
            ""accounts"": [{""userName"": ""li"", ""pwd"": ""123456""}, {""userName"": ""wang"", ""pwd"": ""654321""},
                           {""userName"": ""zhao"", ""pwd"": ""111111""}],
            ""teams"": [{""teamId"": 7, ""name"": ""销售部"", ""members"": [
                {""userName"": ""li"", ""roleType"": ""team"", ""roleName"": ""管理员"", ""userRealName"": ""李四""},
                {""userName"": ""wang"", ""userRealName"": ""王五""}]}]}";

        [Fact]
        public void SignsInAndRefusesAWrongPassword()
        {
            using (var server = new TestServer(c_seed))
            {
                // The password given is wang's, so a password that is valid for another account is
                // still refused.
                var wrong = server.signIn("li", "654321");
                Assert.False(wrong.isSucc());
                // A refused sign-in leaves no key that the server accepts.
                Assert.False(CServFun.getUserInfo().isSucc());

                Assert.True(server.signIn("li", "123456").isSucc());
                var info = CServFun.getUserInfo();
                Assert.True(info.isSucc());
                Assert.Equal("li", info.data.account);
            }
        }

        [Fact]
        public void ARefreshedTokenReplacesTheOldKey()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                string oldKey = ModelData.appConf.userKey;

                // After the refresh, the key in ModelData.appConf is the only one the server
                // accepts; putting the old key back makes getUserInfo fail.
                Assert.True(CServFun.refreshAccessToken().isSucc());
                Assert.NotEqual(oldKey, ModelData.appConf.userKey);
                Assert.True(CServFun.getUserInfo().isSucc());

                ModelData.appConf.userKey = oldKey;
                Assert.False(CServFun.getUserInfo().isSucc());
            }
        }

        [Fact]
        public void KeepsTheWifiList()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var wifi = new CWifiData("家", "HomeNet");
                // A Wi-Fi entry added while signed in is given a real id by the server at once,
                // not a temporary one.
                string wifiId = CWifiDataSave.addToServ(wifi);
                Assert.False(string.IsNullOrEmpty(wifiId));
                Assert.False(CCommon.isTempId(wifiId));

                wifi.wifiId = wifiId;
                wifi.alias = "家里";
                Assert.True(CWifiDataSave.modifyToServ(wifi));
                Assert.Equal("家里", CWifiDataSave.getDataFromServ().Single(m => m.wifiId == wifiId).alias);

                // Deletion is by network name ("HomeNet"), not by wifiId.
                Assert.True(CWifiDataSave.deleteToServ("HomeNet"));
                Assert.Empty(CWifiDataSave.getDataFromServ());
            }
        }

        [Fact]
        public void AWifiAddedOfflineKeepsItsRemindersOnceTheServerGivesItsId()
        {
            using (var server = new TestServer(c_seed))
            {
                // The Wi-Fi list is built before sign-in, and the reminder line stores wifi.wifiId
                // as it is at that point. The test then checks that save() rewrites that reference
                // once the server gives the id.
                ModelData.setting = new CSetting();
                ModelData.wifiData = new CWifiDataSave();
                var wifi = new CWifiData("家", "HomeNet");
                ModelData.wifiData.add(wifi);
                var line = new DataLine() { text = "带伞", remindSetting = new CRetMainContentTimer() { connectWifiIds = wifi.wifiId } };
                ModelData.modelMain = new ModelMain();
                ModelData.modelMain.data.Add(new ModelTagAndData() { tag = new ModelTag() { text = "工作" }, data = new DataMainEditor() });
                ModelData.modelMain.data[0].data.listLines.Add(line);
                var alarmWifi = new CAlarmWifi();
                // clear() runs before init() so that alarm state left behind by an earlier test
                // cannot add events to the list.
                alarmWifi.clear();
                alarmWifi.init();
                var events = new List<CRemindEvent>();
                Action<List<CRemindEvent>> onAlarm = list => events.AddRange(list);
                // eventAlarm is static, so the handler is removed in the finally block even when
                // an assert fails.
                CAlarmWifi.eventAlarm += onAlarm;
                try
                {
                    server.signIn("li", "123456");
                    ModelData.wifiData.save();
                    Assert.False(CCommon.isTempId(wifi.wifiId));
                    Assert.Equal(wifi.wifiId, line.remindSetting.connectWifiIds);

                    // The test raises ConnectionComplete for "HomeNet" and then processes alarms.
                    // The single event must belong to the line, which only matches if the line's
                    // stored id followed the rename.
                    WlanClient.WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.ConnectionComplete, "HomeNet");
                    CAlarmWifi.processWifiAlarm(true);
                    Assert.Equal(line.id, Assert.Single(events).id);
                }
                finally
                {
                    CAlarmWifi.eventAlarm -= onAlarm;
                    alarmWifi.clear();
                    // Raising Disconnected leaves no connected network behind for later tests.
                    WlanClient.WlanInterface.RaiseConnectionNotification(Wlan.WlanNotificationCodeAcm.Disconnected, "");
                }
            }
        }

        /// <summary>
        /// One tag of the signed-in user with these lines, all waiting for upload.
        /// </summary>
        private static ModelMain notes(params string[] texts)
        {
            // bTagAlter and listAlterIds mark the tag and every line as changed, so Upload sends
            // all of them.
            var model = new ModelMain() { bTagAlter = true };
            ModelData.modelMain = model;
            var tag = new ModelTagAndData() { tag = new ModelTag() { text = "工作" }, data = new DataMainEditor() };
            model.data.Add(tag);
            foreach (var text in texts)
            {
                var line = new DataLine() { text = text };
                tag.data.listLines.Add(line);
                model.listAlterIds.Add(line.id);
            }
            return model;
        }

        private static ModelMain syncedCopy()
        {
            var copy = new ModelMain();
            // The copy is made the global model before updateSync, and it starts empty, so all
            // that it holds after the sync comes from the server.
            ModelData.modelMain = copy;
            copy.updateSync(false);
            return copy;
        }

        [Fact]
        public void ANoteUploadedReachesASecondCopyWithTheSettings()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var model = notes("买牛奶\r\n两瓶");
                model.Upload();
                var line = model.data[0].data.listLines[0];
                Assert.False(CCommon.isTempId(model.data[0].tag.id));
                Assert.False(CCommon.isTempId(line.id));
                // The first upload leaves version "1". Uploading settings then moves the same
                // counter to "2", so settings and notes share one version.
                Assert.Equal("1", model.version);
                CSetting.setSettingToServ(new CSetting() { contentFontSize = 14 });
                Assert.Equal("2", model.version);

                // Signing in again starts the second copy fresh. Its font size of 14 can only come
                // from the server's settings.
                server.signIn("li", "123456");
                var copy = syncedCopy();
                Assert.Equal("工作", copy.data.Single().tag.text);
                Assert.Equal(line.id, copy.data[0].data.listLines.Single().id);
                Assert.Equal("买牛奶\r\n两瓶", copy.data[0].data.listLines[0].text);
                Assert.Equal(14, ModelData.setting.contentFontSize);
                Assert.Equal("2", copy.version);
            }
        }

        [Fact]
        public void ChangesSinceTheCopysVersionReachItAndTheHistory()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var model = notes("买牛奶", "开会");
                model.Upload();
                var copy = syncedCopy();

                // Edits are made on the first model, so it must be the global model again while it
                // uploads.
                ModelData.modelMain = model;
                var lines = model.data[0].data.listLines;
                var gone = lines[1];
                lines[0].text = "买两瓶牛奶";
                lines[0].AddCompleteItem();
                lines.Remove(gone);
                // Changes are sent only for ids in listAlterIds and listDelIds; editing the list
                // alone uploads nothing.
                model.listAlterIds.Add(lines[0].id);
                model.listDelIds.Add(gone.id);
                model.Upload();

                ModelData.modelMain = copy;
                // The reply is checked before combinServ merges it. It holds one content entry for
                // the edit and one for the removal, in that order, and no tag change.
                var reply = copy.getDataFromServ(0);
                Assert.Equal(new[] { 2, 3 }, reply.data.syncContentResult.datas.Select(m => m.actionType));
                Assert.Empty(reply.data.syncClassResult.datas);
                copy.combinServ(reply);
                // After the merge, the copy has the edited line only, marked complete, at version
                // "2".
                Assert.Equal(new[] { "买两瓶牛奶" }, copy.data[0].data.listLines.Select(m => m.text));
                Assert.True(copy.data[0].data.listLines[0].isCompleted);
                Assert.Equal("2", copy.version);

                var timeAxis = new CTimeAxis();
                Assert.True(timeAxis.combinServ());
                // The history has four entries: the two first adds, then the edit and the removal,
                // listed newest first. datas[1] is the edit and keeps the text from before it.
                Assert.Equal(new[] { 3, 2, 1, 1 }, timeAxis.datas.Select(m => m.actionType));
                Assert.Equal("买牛奶", timeAxis.datas[1].difference.oldContent);
                var completes = new CCompleteData();
                // The completion list holds the line under its edited text.
                Assert.True(completes.combinServ());
                Assert.Equal("买两瓶牛奶", completes.datas.Single().content);
            }
        }

        [Fact]
        public void AnUploadSentAgainAfterALostReplyMakesNothingTwice()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var model = notes("买牛奶");
                // The server takes this one, but its reply never reaches the client.
                CHttp.HttpPostToServer("/user/data/upload", CSerialize.jsonObjToString(model.toUpParam()));
                // The same upload is sent a second time. The copy then shows one tag and one line,
                // both with the first model's ids, so the server recognized the repeat.
                model.Upload();

                var copy = syncedCopy();
                Assert.Equal(model.data[0].tag.id, copy.data.Single().tag.id);
                Assert.Equal(model.data[0].data.listLines[0].id, copy.data[0].data.listLines.Single().id);
            }
        }

        [Fact]
        public void SearchFindsTheUsersLines()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                notes("买牛奶", "开会", "牛奶钱").Upload();

                var found = CServFun.searchContent("牛奶");
                // Only lines that contain the term are found, in upload order. Under wang the same
                // search finds nothing, so results are per account.
                Assert.Equal(new[] { "买牛奶", "牛奶钱" }, found.data.datas.Select(m => m.content));

                server.signIn("wang", "654321");
                Assert.Empty(CServFun.searchContent("牛奶").data.datas);
            }
        }

        [Fact]
        public void HistorySearchFindsChangedLinesBeforeTheHistoryWindowIsOpened()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                notes("买牛奶", "开会").Upload();
                // With the history unloaded, the search must still find changed lines, which shows
                // it does not depend on a loaded CTimeAxis.
                ModelData.timeAxis = null;

                var search = new FormSearch();
                // radioHis, search and m_data are private members of FormSearch, so they are
                // reached by reflection. Renaming any of them breaks this test at run time, not at
                // compile time.
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                ((System.Windows.Forms.RadioButton)typeof(FormSearch).GetField("radioHis", flags).GetValue(search)).Checked = true;
                typeof(FormSearch).GetMethod("search", flags).Invoke(search, new object[] { "牛奶" });

                var found = (System.Collections.Generic.List<FormSearch.CSearchResult>)typeof(FormSearch).GetField("m_data", flags).GetValue(search);
                // Both lines were uploaded, but only the one containing the term is returned.
                // m_listline holds a matching single entry.
                Assert.Equal(new[] { "买牛奶" }, found.Select(m => m.text));
                Assert.Single(search.m_listline);
            }
        }

        [Fact]
        public void ATeamsNoteReachesTheOtherMemberAndItsCompletionTheLog()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                ModelData.modelGroupData = new ModelGroupData();
                // The teams from CRetTeams are wrapped as version items. m_index 0 selects team 7,
                // the only team in the list.
                ModelData.modelGroupData.update(CRetTeams.getServData().data.datas.ConvertAll(m => new CRetVerTeamItem(m)));
                ModelData.modelGroupData.m_index = 0;
                var note = new CRetTeamAltContentItemDetail() { content = "周会" };
                ModelData.modelGroupData.getEditorData().Add(note);
                // A note is uploaded only if addAltId has marked it. Uploading it swaps its
                // temporary cId for the server's.
                ModelData.modelGroupData.addAltId(note.cId);
                ModelGroupNoteUpload.UploadTeam(7);
                Assert.False(CCommon.isTempId(note.cId));

                server.signIn("wang", "654321");
                ModelData.modelGroupData = new ModelGroupData();
                // wang loads through CRetVer teamVersions rather than CRetTeams, and so sees li's
                // note.
                ModelData.modelGroupData.update(CRetVer.getServData().data.teamVersions);
                ModelData.modelGroupData.m_index = 0;
                var seen = ModelData.modelGroupData.getEditorData().Single();
                Assert.Equal("周会", seen.content);
                // Setting status to 1 and marking the note as altered sends wang's change as a
                // completion.
                seen.status = 1;
                ModelData.modelGroupData.addAltId(seen.cId);
                ModelGroupNoteUpload.UploadTeam(7);

                server.signIn("li", "123456");
                var comp = new ModelCompSave().getDataFromServ(7, string.Empty);
                // The completion record names wang as the one who completed the note and li as its
                // creator. The log holds two entries, newest first.
                Assert.Equal("王五", comp.datas.Single().userRealName);
                Assert.Equal("李四", comp.datas[0].createUserRealName);
                var log = new ModelLogSave().getDataFromServ(7, string.Empty);
                Assert.Equal(new[] { 4, 1 }, log.datas.Select(m => m.actionType));
            }
        }

        [Fact]
        public void ATeamsNoteIsUploadedPastATeamEntryWithNoDetail()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                ModelData.modelGroupData = new ModelGroupData();
                ModelData.modelGroupData.update(CRetTeams.getServData().data.datas.ConvertAll(m => new CRetVerTeamItem(m)));
                // An entry with a null detail is placed first, so team 7 moves to index 1.
                // Upload() over all teams must pass over that entry and still upload team 7.
                ModelData.modelGroupData.listData.Insert(0, new ModelGroupDataItem() { detail = null });
                ModelData.modelGroupData.m_index = 1;
                var note = new CRetTeamAltContentItemDetail() { content = "周会" };
                ModelData.modelGroupData.getEditorData().Add(note);
                ModelData.modelGroupData.addAltId(note.cId);

                ModelGroupNoteUpload.Upload();

                Assert.False(CCommon.isTempId(note.cId));
                // After the upload, team 7 has no altered ids left waiting.
                Assert.Empty(ModelData.modelGroupData.getCIdsUpdate(7).listAlterIds);
            }
        }

        [Fact]
        public void TeamLinesTypedAtTheEndFormOneChain()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                ModelData.modelGroupData = new ModelGroupData();
                ModelData.modelGroupData.update(CRetTeams.getServData().data.datas.ConvertAll(m => new CRetVerTeamItem(m)));
                ModelData.modelGroupData.m_index = 0;
                // The main form is created before the editor control is.
                FormFactory.getMainForm();
                var lines = ModelData.modelGroupData.getEditorData();
                var editor = new GroupEditorControl() { Width = 300, Height = 500 };
                editor.setData(lines);
                // Each line is typed into the row past the end and goes up before it loses focus; the
                // upload's success redraws the lines. The upload thread sends what the focus loss queues.
                foreach (var text in new[] { "AAA", "BBB" })
                {
                    // The row whose IndexInParent equals lines.Count is the blank row past the
                    // last line; it is the row the text is typed into.
                    var row = editor.Controls.OfType<GroupEditorLineControl>().First(m => m.IndexInParent == lines.Count);
                    row.Controls.OfType<CTextBox>().Single().Text = text;
                    // The upload and the redraw come before the focus loss. The focus loss queues
                    // the line, and the upload thread sends it.
                    ModelGroupNoteUpload.UploadTeam(7);
                    editor.invalidAllLine();
                    row.Ctr_LostFocus(null, null);
                    // The test waits at most 100 × 100 ms, that is 10 seconds, while team 7 still
                    // has something to upload. It then asserts anyway.
                    for (int i = 0; i < 100 && ModelData.modelGroupData.isNeedUplad(7); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }

                Assert.False(CCommon.isTempId(lines[1].cId));
                // The second line's real id must be stored as the first line's nextId, both
                // locally and on the server. This shows the two lines form one chain.
                Assert.Equal(lines[1].cId, lines[0].nextId);
                var fromServer = CRetTeamAlt.getServData(7, "0").data.syncNoteResult.datas.Select(m => m.detail).ToList();
                Assert.Equal(lines[1].cId, fromServer.Single(m => m.content == "AAA").nextId);
            }
        }

        [Fact]
        public void AMembersBlankRowKeepsItsPlaceWhenAnotherMemberInsertsALine()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var li = ModelData.modelGroupData = new ModelGroupData();
                li.update(CRetTeams.getServData().data.datas.ConvertAll(m => new CRetVerTeamItem(m)));
                li.m_index = 0;
                foreach (var text in new[] { "AAA", "BBB", "CCC" })
                {
                    var line = new CRetTeamAltContentItemDetail() { content = text };
                    li.getEditorData().Add(line);
                    li.addAltId(line.cId);
                }
                ModelGroupNoteUpload.UploadTeam(7);
                // li leaves a blank row above BBB; wang puts MID between BBB and CCC.
                li.getEditorData().Insert(1, new CRetTeamAltContentItemDetail());

                server.signIn("wang", "654321");
                var wang = ModelData.modelGroupData = new ModelGroupData();
                wang.update(CRetVer.getServData().data.teamVersions);
                wang.m_index = 0;
                var mid = new CRetTeamAltContentItemDetail() { content = "MID" };
                // In wang's list (AAA, BBB, CCC), index 2 puts MID after BBB. BBB is marked as
                // well, since the line that follows it has changed.
                wang.getEditorData().Insert(2, mid);
                wang.addAltId(mid.cId);
                wang.addAltId(wang.getEditorData()[1].cId);
                ModelGroupNoteUpload.UploadTeam(7);

                server.signIn("li", "123456");
                // li's earlier model, blank row included, is made global again and updated in
                // place. The blank row must stay between AAA and BBB while MID lands after BBB.
                ModelData.modelGroupData = li;
                li.update(CRetVer.getServData().data.teamVersions);
                Assert.Equal(new[] { "AAA", "", "BBB", "MID", "CCC" }, li.getEditorData().Select(m => m.content));
            }
        }

        [Fact]
        public void OnlyMembersReachATeam()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("zhao", "111111");
                // A user outside the team sees no teams, and reading the team's content fails.
                Assert.Equal(0, CRetTeams.getServData().data.count);
                Assert.False(CRetTeamAlt.getServData(7, "0").isSucc());

                server.signIn("wang", "654321");
                Assert.Equal(7, CRetTeams.getServData().data.datas.Single().teamId);
                var users = CRetTeamUsers.getServData(7, "0").data.datas;
                // The members' real names come back in the order of the seed.
                Assert.Equal(new[] { "李四", "王五" }, users.Select(m => m.detail.userRealName));
            }
        }
    }
}
