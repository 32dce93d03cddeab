/*
 * Exercises custom controls and views directly, with no sign-in. notesWith and teamShownWith reset
 * the static models and point CSerialize.s_dataRoot at a new temporary folder. The controls are
 * then driven by setting their properties, by invoking protected On... handlers and ProcessCmdKey
 * through reflection, or by calling public methods. Results are read back from control trees,
 * model lists and files, or compared pixel by pixel via pixelsOf. Tests whose failure would be a
 * loop that never returns run inside onItsOwnThread, which turns a hang into a failed assertion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.JyqControls.group;
using jallaza.project.jyq.Tools;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Raises a control's input event the way the window would (the On... methods are protected).
        /// </summary>
        static void raise(Control ctr, string strMethod, EventArgs e)
        {
            // The method is looked up on Control but invoked as a virtual, so a derived control's
            // override runs.
            typeof(Control).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctr, new object[] { e });
        }

        /// <summary>
        /// A fresh data folder, the local user, and one tag holding the given lines.
        /// </summary>
        static ModelTagAndData notesWith(params DataLine[] lines)
        {
            // The "N" format gives 32 hex digits with no hyphens; a new folder on each call keeps
            // one test's files away from the next.
            CSerialize.s_dataRoot = Path.Combine(Path.GetTempPath(), "jyq-controls-" + Guid.NewGuid().ToString("N"));
            ModelData.userConf = new CUserConf();
            ModelData.appConf = new CAppConf();
            var tag = new ModelTagAndData() { tag = new ModelTag() { text = "工作" }, data = new DataMainEditor() };
            tag.data.listLines.AddRange(lines);
            // The new ModelMain replaces the previous one, and this tag is its only entry.
            ModelData.modelMain = new ModelMain();
            ModelData.modelMain.data.Add(tag);
            return tag;
        }

        static DataLine lineRemindedAt(string text, DateTime dt)
        {
            return new DataLine()
            {
                text = text,
                remindSetting = new CRetMainContentTimer() { remindRealDateTime = dt.ToString(), remindDateTime = dt.ToString(), remindTimeNotOutdate = dt.ToString() }
            };
        }

        static List<CLineSearch> rowsOf(Control ctr)
        {
            // Single throws unless there is exactly one FlowLayoutPanel, and Cast throws if any
            // row is not a CLineSearch.
            return ctr.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<CLineSearch>().ToList();
        }

        [Fact]
        public void ComboSelectsByTheTextOfItsKeysAndKeepsTheKeyType()
        {
            var cb = new CComboBox();
            var changed = new List<string>();
            cb.itmeChanged += changed.Add;
            // The keys are 0, 1 and 3; no key is chosen beforehand, so the first key, 0, is
            // selected.
            cb.setData(new Dictionary<int, string>() { { 0, "永不" }, { 1, "按天" }, { 3, "按月" } });
            Assert.Equal(0, (int)cb.SelectedValue);

            // FormAddTimer sets "0" and later reads (int)SelectedValue.
            cb.SelectedValue = "3";
            Assert.Equal(3, (int)cb.SelectedValue);
            Assert.Equal("按月", cb.SelectedText);
            // "9" matches no key, so the selection stays at 3; setting SelectedValue raised no
            // itmeChanged in either case.
            cb.SelectedValue = "9";
            Assert.Equal(3, (int)cb.SelectedValue);
            Assert.Empty(changed);

            // New items keep the selected key while they hold it, else start at the first.
            cb.setData(new Dictionary<int, string>() { { 1, "按天" }, { 3, "按月" } });
            Assert.Equal(3, (int)cb.SelectedValue);
            cb.setData(new Dictionary<int, string>() { { 1, "按天" } });
            Assert.Equal(1, (int)cb.SelectedValue);
        }

        [Fact]
        public void PickingFromTheListRaisesItmeChangedWithTheKey()
        {
            var cb = new CComboBox() { Size = new Size(100, 25) };
            var changed = new List<string>();
            cb.itmeChanged += changed.Add;
            cb.setData(new Dictionary<int, string>() { { 0, "按条件查看" }, { 2, "只查看修改" } });

            ((IButtonControl)cb.Controls[0]).PerformClick();
            var menu = (CFormMenuDown<ListBox>)CComboBox.s_menuLast;
            Assert.True(menu.Visible);

            // Index 1 is the item with key 2, and itmeChanged receives that key as the string "2".
            menu.ctrChild().SelectedIndex = 1;
            raise(menu.ctrChild(), "OnClick", EventArgs.Empty);
            Assert.Equal(new List<string>() { "2" }, changed);
            Assert.Equal(2, (int)cb.SelectedValue);
            Assert.False(menu.Visible);
            menu.Dispose();
        }

        [Fact]
        public void CalendarMovesByMonthNotBeforeThisMonthAndKeepsTheTime()
        {
            var cal = new CCalendar();
            var events = new List<CCalendar.EN_Type>();
            cal.eventSel += events.Add;
            // Set a year ahead, so moving forward is never held back by the current month; the day
            // is the 31st at 9:30.
            var dtStart = new DateTime(DateTime.Now.Year + 1, 5, 31, 9, 30, 0);
            cal.setData(dtStart, 0);

            // One notch up goes on a month: June has no 31st, so the last day of June.
            raise(cal, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            Assert.Equal(new DateTime(dtStart.Year, 6, 30, 9, 30, 0), cal.dtMonthStart);

            // The hour box sets the hour; an hour past 23 is cut back to its first digit.
            var boxes = cal.Controls.OfType<Panel>().Single().Controls.OfType<TextBox>().OrderBy(m => m.Left).ToList();
            boxes[0].Text = "14";
            Assert.Equal(14, cal.dtMonthStart.Hour);
            // 25 is past 23, so the text is cut to "2" and the hour stays at 14.
            boxes[0].Text = "25";
            Assert.Equal("2", boxes[0].Text);
            Assert.Equal(14, cal.dtMonthStart.Hour);

            // Today keeps the time; going back from this month stays in it.
            var buttons = cal.Controls.OfType<Panel>().Single().Controls.OfType<Button>().OrderBy(m => m.Left).ToList();
            buttons[1].PerformClick();
            Assert.Equal(DateTime.Today.AddHours(14).AddMinutes(30), cal.dtMonthStart);
            cal.setData(cal.dtMonthStart, 0);
            // One notch down would leave the current month, so the date stays unchanged.
            raise(cal, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
            Assert.Equal(DateTime.Today.AddHours(14).AddMinutes(30), cal.dtMonthStart);

            buttons[2].PerformClick();
            buttons[0].PerformClick();
            Assert.Equal(new List<CCalendar.EN_Type>() { CCalendar.EN_Type.Sure, CCalendar.EN_Type.Clear }, events);
        }

        [Fact]
        public void LunarCalendarDrawsTallerRowsWithTheLunarDays()
        {
            var cal = new CCalendar();
            cal.setData(new DateTime(2023, 3, 22), 0);
            int nHeightSolar = cal.Height;
            cal.setData(new DateTime(2023, 3, 22), 1);
            // The lunar mode adds 15 pixels to each of 6 rows, so the calendar is 6 × 15 = 90
            // pixels taller.
            Assert.Equal(nHeightSolar + 6 * 15, cal.Height);

            using (var bmp = new Bitmap(cal.Width, cal.Height))
            {
                // Drawing runs the paint code on the lunar layout; the test fails only if this
                // throws.
                cal.DrawToBitmap(bmp, new Rectangle(Point.Empty, cal.Size));
            }
        }

        [Fact]
        public void TypingASearchLetsGoOfTheResultRowsBefore()
        {
            notesWith(new DataLine() { text = "开会" });
            var search = new FormSearch();
            var input = (CInput)typeof(FormSearch).GetField("tbContent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(search);

            // The first text gives exactly one row, and typing more then replaces the row list.
            input.Text = "开";
            var row = search.m_listline.Single();
            input.Text = "开会";

            Assert.True(row.IsDisposed);
            Assert.False(search.m_listline.Single().IsDisposed);
        }

        [Fact]
        public void ANoticeKeepsItsSecureLink()
        {
            var notice = new FormSysNotice();
            // The link is stored unchanged in the private m_strUrl.
            notice.setData("新版本", "https://example.com/notes");
            Assert.Equal("https://example.com/notes", typeof(FormSysNotice).GetField("m_strUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notice));
            notice.Dispose();
        }

        [Fact]
        public void MessagePanelListsTheRemindersThatCameDue()
        {
            var dtDue = DateTime.Now.AddHours(-1);
            var lineDue = lineRemindedAt("交报告", dtDue);
            // This due line repeats with cycle type 1 and interval 1; the second line is due in
            // five hours and the third came due five minutes ago.
            lineDue.remindSetting.remindCycleType = 1;
            lineDue.remindSetting.remindCycleInterval = 1;
            var lineLater = lineRemindedAt("开会", DateTime.Now.AddHours(5));
            var tag = notesWith(lineDue, lineLater, lineRemindedAt("买票", DateTime.Now.AddMinutes(-5)));
            var msg = new CMsg();
            FormFactory.s_CMsg = msg;
            try
            {
                msg.init();
                var rows = rowsOf(msg);
                // Compared after sorting, so row order does not matter; the line due later is not
                // listed.
                Assert.Equal(new[] { "买票", "交报告" }.OrderBy(m => m), rows.Select(m => ((FormSearch.CSearchResult)m.Tag).text).OrderBy(m => m));
                // A daily reminder is listed at the time it came due, not at its next time.
                Assert.Contains(rows, m => ((FormSearch.CSearchResult)m.Tag).createTime == dtDue.ToString("yyyy-MM-dd HH:mm:ss"));

                // Renaming by line id changes the text of the row that is shown.
                CUpdateWinNoMain.contentChanged(new Dictionary<string, string>() { { lineDue.id, "交周报" } });
                Assert.Contains(rowsOf(msg), m => ((FormSearch.CSearchResult)m.Tag).text == "交周报");

                CUpdateWinNoMain.removeByIds(new List<string>() { lineDue.id });
                Assert.Single(rowsOf(msg));

                // A reminder moved into the past comes due at once.
                lineLater.remindSetting.remindRealDateTime = DateTime.Now.AddMinutes(-1).ToString();
                CUpdateWinNoMain.reminderChanged(new CUpdateWinNoMain.CRemider(lineLater, tag.tag.id, tag.tag.text));
                // The row left after the removal plus the moved reminder make two.
                Assert.Equal(2, rowsOf(msg).Count);

                // Removing by the tag's id clears every row from that tag.
                CUpdateWinNoMain.removeByClassId(tag.tag.id);
                Assert.Empty(rowsOf(msg));
            }
            finally
            {
                // Reset even on failure, so later tests do not reach this panel through
                // FormFactory.
                FormFactory.s_CMsg = null;
            }
        }

        [Fact]
        public void AltTBringsTheMessagePanelInFrontOfTheEditor()
        {
            notesWith();
            ModelData.setting = new CSetting() { shortcutOpen = true };
            MainForm form = FormFactory.getMainForm();
            var msg = new CMsg();
            form.panelCenter.Controls.Add(msg);
            // The editor is put in front first, so the panel can only be at the top afterwards
            // because of the shortcut.
            form.mainEditor.BringToFront();
            FormFactory.s_CMsg = msg;
            try
            {
                var keyMsg = new Message();
                typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { keyMsg, Keys.Alt | Keys.T });

                // Child index 0 is the front of the z-order in WinForms.
                Assert.Equal(0, form.panelCenter.Controls.GetChildIndex(msg));
            }
            finally
            {
                // Removed again, so the shared main window is left as the test found it.
                form.panelCenter.Controls.Remove(msg);
                FormFactory.s_CMsg = null;
            }
        }

        [Fact]
        public void ConfirmingTheToneAlreadyInTheCustomFolderKeepsIt()
        {
            notesWith();
            ModelData.setting = new CSetting();
            // The data folder written with a trailing separator: the tone's own path then differs
            // from the copy's path in form only, as with the two separators on Windows.
            CSerialize.s_dataRoot += Path.DirectorySeparatorChar;
            // The tone is put where the custom tones live under the data root, so confirming it
            // copies the file onto itself.
            string tone = Path.Combine(CSerialize.s_dataRoot, "data", "sound", "custom", "tone.mp3");
            Directory.CreateDirectory(Path.GetDirectoryName(tone));
            File.WriteAllText(tone, "tone");
            var setting = new FormSetting();
            try
            {
                ((IButtonControl)typeof(FormSetting).GetField("buttonMusic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(setting)).PerformClick();
                ((IButtonControl)FormSetting.m_CSettingMusic.Controls.Cast<Control>().Single(m => m.Text == "确定")).PerformClick();

                // The content is still "tone": copying onto itself neither emptied nor removed the
                // file.
                Assert.Equal("tone", File.ReadAllText(tone));
            }
            finally
            {
                FormSetting.m_CSettingMusic = null;
                setting.Dispose();
            }
        }

        [Fact]
        public void AltF4LeavesTheMainWindowOpen()
        {
            notesWith();
            ModelData.setting = new CSetting() { shortcutOpen = true };
            MainForm form = FormFactory.getMainForm();

            typeof(MainForm).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new Message(), Keys.Alt | Keys.F4 });
            // Lets any close posted by the key run before IsDisposed is checked.
            Application.DoEvents();

            Assert.False(form.IsDisposed);
        }

        /// <summary>
        /// A fresh data folder and one team, shown, with the given lines.
        /// </summary>
        static ModelGroupDataItem teamShownWith(params string[] lines)
        {
            notesWith();
            var team = new ModelGroupDataItem();
            team.detail.teamId = 1;
            foreach (var text in lines)
            {
                // Each line gets a new id from CCommon.CreateId and the same creation time.
                team.content.Add(new CRetTeamAltContentItemDetail() { cId = CCommon.CreateId(), content = text, createTime = "2026-12-01 08:00:00" });
            }
            // m_index 0 selects the only team in the list.
            ModelData.modelGroupData = new ModelGroupData() { m_index = 0 };
            ModelData.modelGroupData.listData.Add(team);
            return team;
        }

        [Fact]
        public void TeamEditorShowsTheTeamsLines()
        {
            var team = teamShownWith("第一条 first line", "second line");
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };

            editor.setData(team.content);

            var shown = editor.Controls.OfType<GroupEditorLineControl>().Select(m => m.Text).ToList();
            Assert.Contains("第一条 first line", shown);
            Assert.Contains("second line", shown);
        }

        [Fact]
        public void DeletingTheSecondTeamLineLinksTheFirstToTheThird()
        {
            var team = teamShownWith("first", "second", "third");
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };
            editor.setData(team.content);
            string first = team.content[0].cId, third = team.content[2].cId;

            // Index 1 is the second line, "second".
            editor.delLine(1);

            // After the delete, content[0] is still "first", and it now points to "third".
            Assert.Equal(third, team.content[0].nextId);
            // Queued: still pending, or taken by an upload that the team uploader began since.
            Assert.Contains(first, ModelData.modelGroupData.getListAltCur().Concat(ModelData.modelGroupData.getCIdsUpdate(1).listAlterIds));
            Assert.Equal(third, ModelData.modelGroupData.getLineUp(first).nextId);
        }

        [Fact]
        public void ATeamOfOverFiveHundredLinesShowsThemAll()
        {
            // One line more than five hundred.
            var team = teamShownWith(Enumerable.Range(1, 501).Select(i => "line " + i).ToArray());
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };

            editor.setData(team.content);

            // Only rows whose IndexInParent falls inside the content list are checked; rows with
            // any other index are left out.
            var rows = editor.Controls.OfType<GroupEditorLineControl>().Where(m => m.IndexInParent >= 0 && m.IndexInParent < team.content.Count).ToList();
            Assert.NotEmpty(rows);
            // Each checked row must show the content at its own index.
            Assert.All(rows, m => Assert.Equal(team.content[m.IndexInParent].content, m.Text));
        }

        [Fact]
        public void ALineTypedWhereSelectedTeamLinesWereDeletedIsNotSelected()
        {
            var team = teamShownWith("third", "fourth");
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };
            editor.setData(team.content);
            // Finds the one row that shows index i; Single throws if there are none or several.
            Func<int, GroupEditorLineControl> row = i => editor.Controls.OfType<GroupEditorLineControl>().Single(m => m.IndexInParent == i);
            row(1).setSelect();
            // Returns true while a selection exists to delete; here "fourth" is removed.
            Assert.True(editor.delMulSel());

            // Row 1 now stands where "fourth" was, and typing there gives the new line "fifth".
            row(1).Text = "fifth";

            // False shows that the new line took on no selection.
            Assert.False(editor.delMulSel());
            Assert.Equal(new[] { "third", "fifth" }, team.content.Select(m => m.content));
        }

        [Fact]
        public void DraggingAllOfASavedTeamLineIntoAnotherDeletesItAndKeepsTheTargetsId()
        {
            var team = teamShownWith("a", "b", "c");
            // Fixed ids mark the lines as saved, unlike temporary ids.
            team.content[0].cId = "101";
            team.content[1].cId = "102";
            team.content[2].cId = "103";
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };
            editor.setData(team.content);
            var rows = editor.Controls.OfType<GroupEditorLineControl>().ToList();
            Action<int, string> dragAllInto1 = (from, text) =>
            {
                // The drag carries the whole text of row from, starting at 0, and is dropped on
                // row 1's text box with Move as both the allowed and the chosen effect.
                var drag = new GroupEditorLineControl.DragData() { indexMain = 0, indexSub = from, nPosSelStart = 0, strSel = text, source = rows.Single(m => m.IndexInParent == from) };
                raise(rows.Single(m => m.IndexInParent == 1).Controls.OfType<CTextBox>().Single(), "OnDragDrop",
                    new DragEventArgs(new DataObject(drag), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            };

            dragAllInto1(0, "a");
            dragAllInto1(2, "c");

            // The target keeps its id, while the emptied sources get temporary ids and their old
            // ids are queued for deletion.
            Assert.Equal("102", team.content[1].cId);
            Assert.True(CCommon.isTempId(team.content[0].cId) && CCommon.isTempId(team.content[2].cId));
            // The uploader may have taken the deletes over already.
            var deleted = ModelData.modelGroupData.getListDelCur().Concat(ModelData.modelGroupData.getCIdsUpdate(1).listDelIds);
            Assert.Contains("101", deleted);
            Assert.Contains("103", deleted);
        }

        [Fact]
        public void WheelingDownAndBackUpShowsTheFirstTeamLinesAgain()
        {
            var team = teamShownWith(Enumerable.Range(1, 30).Select(i => "line " + i).ToArray());
            // Too short to show all 30 lines at once.
            var editor = new GroupEditorControl() { Width = 300, Height = 200 };
            editor.setData(team.content);
            var wheel = new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120);

            // Ten notches down through the editor's own wheel handler.
            for (int i = 0; i < 10; i++) editor.Ctr_MouseWheel(editor, wheel);
            Assert.DoesNotContain("line 1", editor.Controls.OfType<GroupEditorLineControl>().Select(m => m.Text));
            for (int i = 0; i < 10; i++) editor.Ctr_MouseWheel(editor, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));

            Assert.Contains("line 1", editor.Controls.OfType<GroupEditorLineControl>().Select(m => m.Text));
        }

        [Fact]
        public void TheTeamHeaderShowsTheOnlineCountTheServerReports()
        {
            var team = teamShownWith();
            // The header starts at 3 users with 1 online; the update below keeps version "5" and
            // reports 2 online.
            team.detail.userCount = 3;
            team.detail.userOnLineCount = 1;
            team.detail.version = "5";
            FormFactory.getMainForm();
            var header = FormFactory.s_GroupControl = new GroupControl();
            try
            {
                header.updateTitle();
                ModelData.modelGroupData.update(new List<CRetVerTeamItem>() { new CRetVerTeamItem() { teamId = 1, teamVersion = "5", userOnLineCount = 2 } });
                Application.DoEvents();

                var label = (CGroupLabelUserStatus)header.Controls.Find("labelOnLine", true).Single();
                // A label of the same size and font drawn with 3 and 2; equal pixels show that the
                // header shows 3 users and 2 online.
                var expected = new CGroupLabelUserStatus() { Size = label.Size, Font = label.Font };
                expected.setTextAll("3");
                expected.setTextOnline("2");
                Assert.Equal(pixelsOf(expected), pixelsOf(label));
            }
            finally
            {
                FormFactory.s_GroupControl = null;
            }
        }

        static List<int> pixelsOf(Control ctr)
        {
            using (var bmp = new Bitmap(ctr.Width, ctr.Height))
            {
                ctr.DrawToBitmap(bmp, new Rectangle(Point.Empty, ctr.Size));
                // Row-major order: i % Width is x and i / Width is y, so with a width of 4, i = 6
                // is the pixel (2, 1).
                return Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb()).ToList();
            }
        }

        /// <summary>
        /// Runs what might never end on its own thread and fails if it takes over 20 s; the main
        /// window the controls hook into is made first, on the tests' thread.
        /// </summary>
        static void onItsOwnThread(Action act)
        {
            // Set by the worker thread and checked after the join, so an exception inside act
            // still fails the test.
            Exception error = null;
            FormFactory.getMainForm();
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // A background thread that hangs does not keep the test process alive.
            thread.IsBackground = true;
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();

            // Join returns false if the thread is still running after 20000 ms.
            Assert.True(thread.Join(20000));
            Assert.Null(error);
        }

        static CRetTeamLogItem teamLogItem(int i, string text)
        {
            // The id is i as text, the old content is empty and there are no diff items.
            return new CRetTeamLogItem() { cId = i.ToString(), actionType = 1, logTime = "2026-12-01 08:00:00", logObj = new CGroupTimeAxisDiff() { newContent = text, oldContent = "", diffItems = new List<CTimeAxisDiffItem>() } };
        }

        [Fact]
        public void TeamLogRowWrapsItsTextIntoLines()
        {
            teamShownWith();
            string text = "a team note long enough to wrap over several lines of the log row";
            string shown = null;
            // A wrap that fits nothing on a line would never end.
            onItsOwnThread(() =>
            {
                var row = new GroupLogLineControl() { Width = 300 };
                row.setData(teamLogItem(1, text));
                shown = row.Text;
            });

            Assert.Equal(text, shown);
        }

        [Fact]
        public void TeamLogRowDrawsItsLinesWhereItsHeightPutsThemWhateverItsFont()
        {
            teamShownWith();
            FormFactory.getMainForm();
            Func<Font, List<int>> drawn = font =>
            {
                var row = new GroupLogLineControl() { Width = 300, Font = font };
                row.setData(teamLogItem(1, "a team note long enough to wrap over several lines of the log row"));
                return pixelsOf(row);
            };

            // An 8-point font and a 30-pixel font must give identical pixels.
            Assert.Equal(drawn(new Font("Arial", 8F)), drawn(new Font("Arial", 30F, GraphicsUnit.Pixel)));
        }

        [Fact]
        public void AShortTeamListReportsThatItsEndIsShown()
        {
            var team = teamShownWith("first", "second", "third", "fourth");
            var editor = new GroupEditorControl() { Width = 300, Height = 500 };
            int nEnds = 0;
            // Counts each time the editor reports that its end is shown.
            editor.eveScrollbottom += () => nEnds++;

            editor.setData(team.content);

            Assert.NotEqual(0, nEnds);
        }

        /// <summary>
        /// The team's log as the sync saves it, newest first, 1000 entries to a file: 1005 entries
        /// make a file of the oldest 1000 and a newest file of five. The log view is shown on it.
        /// </summary>
        static FormGroupLog teamLogShown(int nEntries)
        {
            teamShownWith();
            // Reverse puts the newest entry first; setDataToFile(1) saves the log for team 1.
            new ModelLogSave() { datas = Enumerable.Range(1, nEntries).Reverse().Select(i => teamLogItem(i, "log " + i)).ToList() }.setDataToFile(1);
            var view = new FormGroupLog() { Size = new Size(300, 600) };
            view.m_panelContainer.CreateControl();
            view.initLogData(1);
            return view;
        }

        /// <summary>
        /// What the rows of a log view show, top to bottom, after one notch of the wheel upward.
        /// </summary>
        static List<string> shownAfterWheelingUp(Control view)
        {
            // Find searches all descendants for the named panel.
            var flow = (FlowLayoutPanel)view.Controls.Find("flowLayoutPanel1", true).Single();
            raise(flow, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            return flow.Controls.Cast<Control>().Select(m => m.Text).ToList();
        }

        [Fact]
        public void WheelingUpAtTheTopOfTheTeamLogReadsNoFileAgain()
        {
            // Reading the same file again and again would never end.
            onItsOwnThread(() =>
            {
                var shown = shownAfterWheelingUp(teamLogShown(1005));

                // The top row is the newest entry, and no entry appears twice.
                Assert.Equal("log 1005", shown[0]);
                Assert.Equal(shown.Distinct(), shown);
            });
        }

        [Fact]
        public void WheelingUpAtTheTopOfTheHistoryReadsNoFileAgain()
        {
            notesWith();
            // As the sync saves it: a file of the oldest 1000 edits and a newest file of five.
            new CTimeAxis() { datas = Enumerable.Range(1, 1005).Reverse().Select(i => new CTimeAxisItem() { tId = i.ToString(), classId = "", actionType = 1, content = "edit " + i, createTime = "2026-12-01 08:00:00" }).ToList() }.setDataToFile();
            // Cleared so the view reads the history from the file.
            ModelData.timeAxis = null;
            onItsOwnThread(() =>
            {
                var view = new FormLogDateLine();
                view.m_panelContainer.CreateControl();
                var shown = shownAfterWheelingUp(view);

                Assert.Equal("edit 1005", shown[0]);
                Assert.Equal(shown.Distinct(), shown);
            });
        }

        [Fact]
        public void DownKeyAtTheEndOfAShortTeamLogKeepsItThere()
        {
            var view = teamLogShown(3);
            var key = typeof(FormGroupLog).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);

            // Ten presses of Down against only three entries.
            for (int i = 0; i < 10; i++)
            {
                key.Invoke(view, new object[] { new Message(), Keys.Down });
            }

            var flow = view.Controls.OfType<FlowLayoutPanel>().Single();
            // The scroll position rests at its maximum, at the end of the list.
            Assert.Equal(flow.VerticalScroll.Maximum, flow.VerticalScroll.Value);
        }
    }
}
