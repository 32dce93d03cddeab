/*
 * Drives the main window's line editor and tag strip, partly through protected or private handlers
 * reached by reflection, and checks both the rows shown and the pending-change lists on
 * ModelData.modelMain. Every test begins with start, which resets the global state the editor and
 * strip read. It then fetches the window from FormFactory and fills its strip and editor from the
 * model it has just built, so the model must exist before either is filled. Edits land in
 * listAlterIds, listDelIds, listDelClassifyIds and dicCompleteOfDelLine, which the assertions read
 * directly after each call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// The line rules of the main editor and the tag rules of the tag strip, on the main window's
    /// own editor and strip.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Two personal tags, the first selected and shown with the given lines, whose ids
        /// S0, S1... the server knows.
        /// </summary>
        static MainForm start(params string[] lines)
        {
            // A new random folder under the temp path on each call, so files saved by an earlier
            // test are not read back as this test's starting data.
            CSerialize.s_dataRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Signed out, so that no upload takes the changes away while a test reads them.
            ModelData.appConf.bLogin = false;
            // A default setting each time, because tests change the font size and the shortcut
            // operation on this shared object and would otherwise leak those values into later
            // tests.
            ModelData.setting = new CSetting();
            // No team data, so the tag strip is built from the two personal tags alone and the
            // tag-delete path takes its no-team branch.
            ModelData.modelGroupData = null;
            // A fresh model, so listAlterIds, listDelIds and the other pending lists start empty
            // and each assertion sees only the current test's edits.
            ModelData.modelMain = new ModelMain();
            var data = new DataMainEditor();
            for (int i = 0; i < lines.Length; i++)
            {
                // The ids S0, S1... are not temp ids, so the editor treats these lines as already
                // known to the server. Deleting one then queues its id, while a line created by a
                // split gets a temp id instead.
                data.listLines.Add(new DataLine() { id = "S" + i, text = lines[i] });
            }
            // Tag 10 is the selected one and owns the same DataMainEditor instance that is handed
            // to the editor below; tests that re-show or switch tags rely on that instance.
            ModelData.modelMain.data.Add(new ModelTagAndData() { tag = new ModelTag() { id = "10", text = "工作", select = true }, data = data });
            // The second tag starts with no lines; the tag tests select, rename or delete it, and
            // some add a line to it first.
            ModelData.modelMain.data.Add(new ModelTagAndData() { tag = new ModelTag() { id = "11", text = "生活" }, data = new DataMainEditor() });
            MainForm form = FormFactory.getMainForm();
            form.tagsControl.setData(ModelData.getTags());
            form.mainEditor.setData(data);
            return form;
        }

        static string[] texts(MainEditorControl editor)
        {
            // Rows are compared in editor order, and Assert.Equal on the arrays compares them
            // element by element.
            return editor.data.Select(m => m.text).ToArray();
        }

        static EditorLineControl line(MainEditorControl editor, int index)
        {
            // Finds a row by its IndexInParent rather than by its place in Controls. First throws
            // when no row has that index, which fails the test.
            return editor.Controls.OfType<EditorLineControl>().First(m => m.IndexInParent == index);
        }

        [Fact]
        public void EnterSplitsTheLineAtTheCaret()
        {
            var editor = start("早上开会", "下午").mainEditor;

            // The caret position counts characters, so position 2 splits the four-character first
            // line into two halves of two characters.
            editor.splitLine(0, 2);

            Assert.Equal(new[] { "早上", "开会", "下午" }, texts(editor));
            Assert.Equal("S0", editor.data[0].id);
            // The second half is a new line: it gets a temp id from CCommon rather than the next S
            // number.
            Assert.True(CCommon.isTempId(editor.data[1].id));
            // Both halves are queued, the original first: S0 because its text and next line
            // changed, then the new line itself.
            Assert.Equal(new[] { "S0", editor.data[1].id }, ModelData.modelMain.listAlterIds);
            // Focus moves to the new second half at index 1.
            Assert.Equal(1, editor.dataForcusIndex);

            // At the start of a line an empty line goes above it: the text keeps its id, and the
            // empty line and the line above it (its next line changed) are sent.
            ModelData.modelMain.listAlterIds.Clear();
            // After the first split, index 2 holds the former second line, S1, and position 0 is
            // its start.
            editor.splitLine(2, 0);

            Assert.Equal(new[] { "早上", "开会", "", "下午" }, texts(editor));
            // S1 has moved from index 2 to index 3 because the empty line was inserted above it.
            Assert.Equal("S1", editor.data[3].id);
            Assert.Equal(new[] { editor.data[1].id, editor.data[2].id }, ModelData.modelMain.listAlterIds);
        }

        [Fact]
        public void ShownLinesTakeTheUsersFontSize()
        {
            MainForm form = start("早上开会");
            // The size is set after start, and setData is called again so that the rows are
            // rebuilt with the new size.
            ModelData.setting.contentFontSize = 20;

            form.mainEditor.setData(ModelData.modelMain.data[0].data);

            // Each row holds exactly one TextBox, and Single throws if a row held more.
            Assert.All(form.mainEditor.Controls.OfType<EditorLineControl>(), m => Assert.Equal(20f, m.Controls.OfType<TextBox>().Single().Font.Size));
        }

        [Fact]
        public void EnterInsideALinePutsTheLinesOwnLineBreak()
        {
            var editor = start("早上开会").mainEditor;
            // With shortcutOperation set to 1, Enter is expected to stay inside the row's text box
            // instead of splitting the line.
            ModelData.setting.shortcutOperation = 1;
            TextBox box = line(editor, 0).Controls.OfType<TextBox>().Single();
            box.SelectionStart = 2;

            // OnKeyPress is protected on Control, so it is invoked by reflection to run the box's
            // key-press handlers as a real key press would.
            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyPressEventArgs('\r') });

            // The two-character line break goes in at caret 2, so the caret ends at 2 + 2 = 4.
            Assert.Equal("早上\r\n开会", box.Text);
            Assert.Equal(4, box.SelectionStart);
            // No split took place: the editor still has only the one line.
            Assert.Single(editor.data);
        }

        [Fact]
        public void BackspaceAtTheStartJoinsTheLineToTheOneAbove()
        {
            var editor = start("买菜", "做饭", "", "洗碗").mainEditor;

            editor.joinPreLine(1);

            Assert.Equal(new[] { "买菜做饭", "", "洗碗" }, texts(editor));
            // S1 no longer exists and is queued for deletion, while S0 is queued as changed
            // because it took the joined text.
            Assert.Equal(new[] { "S1" }, ModelData.modelMain.listDelIds);
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listAlterIds);
            Assert.Equal(0, editor.dataForcusIndex);
            // The caret is placed at 2, the length of the upper line before the join, which is
            // exactly the join point.
            Assert.Equal(2, editor.dataForcusStart);

            // Into an empty line above, the empty line goes and the text keeps its id.
            editor.joinPreLine(2);

            // After the first join, index 2 held the last line, S3. Joining it into the empty line
            // above drops the empty line rather than the text.
            Assert.Equal(new[] { "买菜做饭", "洗碗" }, texts(editor));
            Assert.Equal("S3", editor.data[1].id);
        }

        [Fact]
        public void DeletingALineQueuesItsIdOnlyWhenTheServerKnowsIt()
        {
            var editor = start("一", "二三").mainEditor;
            editor.splitLine(1, 1);
            string tempId = editor.data[2].id;

            editor.delLine(2);
            editor.delLine(1);

            Assert.Equal(new[] { "一" }, texts(editor));
            // Only S1 is queued for deletion. The line split off from it had a temp id, so its
            // deletion was never queued.
            Assert.Equal(new[] { "S1" }, ModelData.modelMain.listDelIds);
            // Both deleted ids left listAlterIds again, although the split had queued them there.
            // S0 is queued because the line after it changed.
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listAlterIds);
        }

        [Fact]
        public void ACompletionIsSentWithTheDeleteOfItsLine()
        {
            var editor = start("交报告").mainEditor;

            // Deleting a line as completed removes it from the editor and queues its id for
            // deletion.
            editor.completeDelLine(0);

            Assert.Empty(editor.data);
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listDelIds);
            // The completion record is kept under the deleted line's id and carries the line's
            // text; Single also checks that there is only one such record.
            Assert.Equal("交报告", ModelData.modelMain.dicCompleteOfDelLine["S0"].Single().content);
        }

        [Fact]
        public void MovingALineChangesItAndTheLinesAboveItsOldAndNewPlace()
        {
            var editor = start("A", "B", "C", "D").mainEditor;

            // The line at index 2 moves up to index 1.
            editor.moveLine(2, 1);

            Assert.Equal(new[] { "A", "C", "B", "D" }, texts(editor));
            // The changed ids are the moved line S2, S0 (its next line is now S2) and S1 (its next
            // line is now S3). OrderBy leaves the order in which they were queued out of the
            // check.
            Assert.Equal(new[] { "S0", "S1", "S2" }, ModelData.modelMain.listAlterIds.OrderBy(m => m));
            Assert.Empty(ModelData.modelMain.listDelIds);
        }

        [Fact]
        public void ATypedLineIsANewLineSentWhenItsEditIsCommitted()
        {
            var editor = start("旧的").mainEditor;

            // The row below the last line gets its own line once text is typed into it.
            line(editor, 1).Controls[0].Text = "新的";

            // Once text is typed, the extra row below the last line becomes a real line at index
            // 1.
            Assert.Equal(new[] { "旧的", "新的" }, texts(editor));
            Assert.True(CCommon.isTempId(editor.data[1].id));
            // The row stays marked as altered until its edit is committed.
            Assert.True(line(editor, 1).isAltered());
            // Only S0, whose next line changed, is queued so far. The new line is not queued until
            // its edit is committed.
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listAlterIds);

            // The lost-focus handler is called directly with null sender and args to commit the
            // edit.
            line(editor, 1).Ctr_LostFocus(null, null);

            Assert.False(line(editor, 1).isAltered());
            // The commit clears the altered mark and queues the new line's temp id after S0.
            Assert.Equal(new[] { "S0", editor.data[1].id }, ModelData.modelMain.listAlterIds);

            // A line emptied stays a line, with no text.
            ModelData.modelMain.listAlterIds.Clear();
            line(editor, 0).Controls[0].Text = "";
            line(editor, 0).Ctr_LostFocus(null, null);

            // Emptying a line keeps it in place as an empty line instead of removing it.
            Assert.Equal(new[] { "", "新的" }, texts(editor));
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listAlterIds);
            Assert.Empty(ModelData.modelMain.listDelIds);
        }

        [Fact]
        public void ALineTypedIntoATagReachesTheServer()
        {
            // A local test server is seeded with one account, and using disposes it at the end of
            // the block.
            using (var server = new TestServer(@"{""accounts"": [{""userName"": ""li"", ""pwd"": ""123456""}]}"))
            {
                var editor = start().mainEditor;
                // start leaves the app signed out, so the test signs in here before any edit.
                server.signIn("li", "123456");
                // A fresh temp id with bTagAlter set makes the upload send the tag as new, along
                // with the line typed into it.
                ModelData.modelMain.data[0].tag.id = CCommon.CreateId();
                ModelData.modelMain.bTagAlter = true;

                line(editor, 0).Controls[0].Text = "明天交报告";
                line(editor, 0).Ctr_LostFocus(null, null);
                // The upload is run directly. A separate ModelMain then fetches the server's copy
                // and merges it, so the assertion reads what the server stored.
                ModelData.modelMain.setDataToServLock();

                var fromServer = new ModelMain();
                fromServer.combinServ(fromServer.getDataFromServ(1));
                // The tag is found by its text because the server assigns its own tag id.
                Assert.Equal("明天交报告", fromServer.data.Single(m => m.tag.text == "工作").data.listLines.Single().text);
            }
        }

        [Fact]
        public void SwitchingTheCalendarKeepsEmptyDatesEmpty()
        {
            var editor = start("开会").mainEditor;
            // showFormAddTimer is private, so reflection opens the reminder dialog for the first
            // row. FormFactory.s_FormAddTimer then holds that dialog.
            typeof(EditorLineControl).GetMethod("showFormAddTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(line(editor, 0), null);
            var timer = FormFactory.s_FormAddTimer.ctrChild();
            // Reads a private field of the dialog's FormAddTimer by name; a wrong name makes
            // GetField return null and the call throw.
            Func<string, object> field = name => typeof(FormAddTimer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer);
            var dtCtrEnd = (CDTPicker)field("dtCtrEnd");
            var dtCtrStart = (CDTPicker)field("dtCtrStart");
            // The start cleared as the calendar's 清空 clears it.
            dtCtrStart.Text = string.Empty;

            ((RadioButton)field("radioLunar")).Checked = true;
            // Switching to the lunar calendar leaves both empty pickers empty rather than filling
            // in a date.
            Assert.Equal(string.Empty, dtCtrEnd.Text);
            Assert.Equal(string.Empty, dtCtrStart.Text);
            ((RadioButton)field("radioGregorian")).Checked = true;
            // Switching back to the Gregorian calendar keeps them empty as well.
            Assert.Equal(string.Empty, dtCtrEnd.Text);
            Assert.Equal(string.Empty, dtCtrStart.Text);

            // A chosen end date is shown again in the calendar switched to.
            var dtEnd = new DateTime(2027, 3, 1, 8, 0, 0);
            timer.setDt(dtEnd.ToString(), dtCtrEnd, 0);
            ((RadioButton)field("radioLunar")).Checked = true;
            // The end date chosen before the switch is shown again in the lunar view, as the same
            // string.
            Assert.Equal(dtEnd.ToString(), dtCtrEnd.Text);
            // The dialog is shared through FormFactory, so it is hidden to keep it from staying on
            // show for the next test.
            FormFactory.s_FormAddTimer.Hide();
        }

        [Fact]
        public void AReminderRepeatingEveryThreeDaysOpensAndSavesWithItsInterval()
        {
            var editor = start("开会").mainEditor;
            // The reminder is set one hour ahead of now so that it is still in the future when the
            // dialog opens.
            string strDt = DateTime.Now.AddHours(1).ToString();
            // A repeat of type 1 every 3 with no specific days; the three time fields all hold the
            // same string.
            editor.data[0].remindSetting = new CRetMainContentTimer() { remindCycleType = 1, remindCycleInterval = 3, remindCycleSpecific = "", remindDateTime = strDt, remindRealDateTime = strDt, remindTimeNotOutdate = strDt };
            typeof(EditorLineControl).GetMethod("showFormAddTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(line(editor, 0), null);
            var timer = FormFactory.s_FormAddTimer.ctrChild();
            Func<string, object> field = name => typeof(FormAddTimer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer);

            // The dialog reads the saved interval into its repeat box.
            Assert.Equal("3", ((Control)field("textBoxRepeatInterval")).Text);
            ((IButtonControl)field("buttonSure")).PerformClick();
            // Confirming writes the interval back onto the line's reminder unchanged.
            Assert.Equal(3, editor.data[0].remindSetting.remindCycleInterval);
        }

        [Fact]
        public void SelectedLinesAreDeletedTogether()
        {
            var editor = start("甲", "乙", "丙").mainEditor;
            // A chained assignment marks the second and third lines as selected.
            editor.data[1].bSel = editor.data[2].bSel = true;

            // delMulSel returns true when it deleted selected lines.
            Assert.True(editor.delMulSel());

            Assert.Equal(new[] { "甲" }, texts(editor));
            // The ids are queued from the bottom up, S2 before S1.
            Assert.Equal(new[] { "S2", "S1" }, ModelData.modelMain.listDelIds);
            // S0 is queued as changed because the line after it changed.
            Assert.Equal(new[] { "S0" }, ModelData.modelMain.listAlterIds);
            // With no selected lines left, delMulSel returns false.
            Assert.False(editor.delMulSel());
        }

        [Fact]
        public void SelectingATagShowsItsLines()
        {
            var form = start("工作的事");
            // The line is added to the second tag after the strip and editor were filled, so it
            // can only appear if selecting the tag reads the tag's list.
            ModelData.modelMain.data[1].data.listLines.Add(new DataLine() { id = "S9", text = "生活的事" });
            // The search view is put on show first, so the test can see that the tag press clears
            // FormFactory.s_curShow.
            FormFactory.showForm(ref FormFactory.s_FormSearch);

            // A press on the tag, as the strip gets it; it also leaves the view on show.
            typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form.tagsControl.listTags[1], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });

            Assert.Null(FormFactory.s_curShow);
            // The editor now shows only the second tag's line.
            Assert.Equal(new[] { "生活的事" }, texts(form.mainEditor));
            // The first tag's selected flag is cleared in the model.
            Assert.False(ModelData.modelMain.data[0].tag.select);
            // The strip marks the second tag as selected.
            Assert.True(form.tagsControl.listTags[1].IsSelect);
            // The editor reports the second tag's model as its current tag.
            Assert.Equal(ModelData.modelMain.data[1].tag, form.mainEditor.getTag());
        }

        [Fact]
        public void RenamingATagSavesTheNameAndAnEmptyNameKeepsTheOldOne()
        {
            var form = start();
            TagControl tag = form.tagsControl.listTags[1];
            // For the two-character name, the strip reports 25 - 4 = 21 characters left.
            Assert.Equal(25 - 4, tag.getCharactorleft(form.tagsControl));

            // setEdit puts a TagEditor inside the tag control, and the rename is typed into that
            // editor.
            tag.setEdit();
            TagEditor tagEditor = tag.Controls.OfType<TagEditor>().Single();
            // The editor's MaxLength is the name's current 2 characters plus the 21 characters
            // left.
            Assert.Equal(2 + 21, tagEditor.MaxLength);
            tagEditor.Text = "家里";
            // Enter passed straight to the editor's key handler commits the rename.
            tagEditor.ctr_KeyPress(tagEditor, new KeyPressEventArgs('\r'));

            // The new name is written to the model.
            Assert.Equal("家里", ModelData.modelMain.data[1].tag.text);
            // The new name is shown on the tag.
            Assert.Equal("家里", tag.Text);
            // bTagAlter is set, so the renamed tag is sent on the next upload.
            Assert.True(ModelData.modelMain.bTagAlter);

            tag.setEdit();
            tagEditor.Text = "";
            tagEditor.ctr_KeyPress(tagEditor, new KeyPressEventArgs('\r'));

            // Committing an empty name leaves the previous name in the model.
            Assert.Equal("家里", ModelData.modelMain.data[1].tag.text);
        }

        [Fact]
        public void ADeletedTagIsQueuedAndTheNextOneSelected()
        {
            var form = start("工作的事");
            ModelData.modelMain.data[1].data.listLines.Add(new DataLine() { id = "S9", text = "生活的事" });
            // tsDelCallBack acts on m_curTag, so the first tag is set there directly.
            form.tagsControl.m_curTag = form.tagsControl.listTags[0];

            form.tagsControl.tsDelCallBack();

            // Only the second tag remains in the model.
            Assert.Single(ModelData.modelMain.data);
            // Tag 10 is not a temp id, so its id is queued for deletion on the server.
            Assert.Equal(new[] { "10" }, ModelData.modelMain.listDelClassifyIds);
            // The tag after the deleted one becomes selected.
            Assert.True(ModelData.modelMain.data[0].tag.select);
            // The remaining tag is now at index 0 in the strip.
            Assert.Equal(0, form.tagsControl.listTags[0].getIndex());
            // With no team data the editor goes on to the newly selected tag's lines.
            Application.DoEvents();
            // Once the queued messages have been processed, the editor shows the newly selected
            // tag's lines.
            Assert.Equal(new[] { "生活的事" }, texts(form.mainEditor));
        }

        [Fact]
        public void ATeamTagTakingAPersonalTagsPlaceHasNoTagMenu()
        {
            var form = start();
            ModelData.modelGroupData = new ModelGroupData();
            ModelData.modelGroupData.listData.Add(new ModelGroupDataItem());
            // One team item set to show as a tag, with a short name for it.
            ModelData.modelGroupData.listData[0].detail.isShowClass = 1;
            ModelData.modelGroupData.listData[0].detail.shortName = "研发";

            // The tag list again after a change to the teams, as the main window takes it.
            form.processMsg(MainForm.LevelMenuAdd_mw, 0, 0);

            // The team's tag now takes the first place in the strip and has no context menu.
            Assert.Null(form.tagsControl.listTags[0].ContextMenuStrip);
            // The personal tag after it keeps its context menu.
            Assert.NotNull(form.tagsControl.listTags[1].ContextMenuStrip);
        }
    }
}
