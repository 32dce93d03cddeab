using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq
{
    /// <summary>
    /// Editing list for the lines of the selected personal tag. Every change marks the lines it
    /// touches in ModelData.modelMain (listAlterIds, listDelIds) and is reported through
    /// itemsAltered, which saves and starts the upload.
    /// </summary>
    public class MainEditorControl : ListControl<DataLine, EditorLineControl>
    {
        /// <summary>
        /// One changed line reported through itemsAltered; type 1 is a content edit and type 100 a
        /// deletion.
        /// </summary>
        public class CItemAlter
        {
            public int type;
            public string id;
            public object data;
        }

        /// <summary>
        /// Content and caret state of the tag on show; setData writes the scroll and focus back
        /// into it before another tag is shown.
        /// </summary>
        DataMainEditor m_dataEditor;
        /// <summary>
        /// False while the reminder buttons of the lines are not to be used (the start, before a
        /// tag's data is set).
        /// </summary>
        public bool m_bSetEnable = true;
        /// <summary>
        /// Ctrl+click opens a web address in a line while this is set.
        /// </summary>
        public bool m_bHyperlink = false;

        public MainEditorControl()
        {
            Controllers.CMainEditorCtr mainCtr = new Controllers.CMainEditorCtr();
            eveItemsAltered += new Action<List<CItemAlter>>(mainCtr.contentChaned);
            eveReminderAltered += new Action<DataLine, string, string, bool>(mainCtr.reminderChaned);
        }

        public void setData(DataMainEditor dataIn)
        {
            if (m_dataEditor != null)
            {
                m_dataEditor.dataIndex = dataIndex;
                m_dataEditor.dataForcusIndex = dataForcusIndex;
                m_dataEditor.dataForcusStart = dataForcusStart;
            }
            m_dataEditor = dataIn;
            m_bSetEnable = true;
            // The lines were made before the user's settings were read.
            if (ModelData.setting != null)
            {
                setContentFontSize();
            }

            nDisTop = 0;
            // A stored position past the end (lines removed since) starts from the top.
            setDataIndex(dataIn.dataIndex >= 0 && dataIn.dataIndex <= dataIn.listLines.Count() ? dataIn.dataIndex : 0);
            dataForcusIndex = dataIn.dataForcusIndex;
            dataForcusStart = dataIn.dataForcusStart;
            base.setData(dataIn.listLines);
            if (dataForcusIndex >= 0 && dataForcusIndex < data.Count())
            {
                assureFocusShow();
                resizeComponents();
            }
        }

        /// <summary>
        /// Gives the lines on show the user's font size, as GroupEditorControl does for team lines.
        /// </summary>
        public void setContentFontSize()
        {
            foreach (EditorLineControl lineCtr in listCtrLine)
            {
                lineCtr.setContentFontSize(ModelData.setting.contentFontSize);
            }
        }

        /// <summary>
        /// The tag whose lines are on show; null when the data belongs to no tag.
        /// </summary>
        public ModelTag getTag()
        {
            ModelTagAndData tagAndData = ModelData.modelMain.data.Find(m => m.data == m_dataEditor);
            return tagAndData != null ? tagAndData.tag : null;
        }

        public void goEnd()
        {
            if (data != null && data.Count() > 0)
            {
                dataForcusIndex = data.Count() - 1;
                dataForcusStart = data[dataForcusIndex].text.Length;
                showFocus();
            }
        }

        #region 行的变更
        /// <summary>
        /// Marks a line for upload, each id once.
        /// </summary>
        public void addAltId(string id)
        {
            if (!ModelData.modelMain.listAlterIds.Contains(id))
            {
                ModelData.modelMain.listAlterIds.Add(id);
            }
        }

        /// <summary>
        /// A line that was never uploaded (temporary id) only leaves the changed list. A line the
        /// server knows is queued for deletion, and its completions not sent yet go with the
        /// delete (dicCompleteOfDelLine).
        /// </summary>
        void addDelId(DataLine line)
        {
            ModelData.modelMain.listAlterIds.Remove(line.id);
            if (!CCommon.isTempId(line.id))
            {
                ModelData.modelMain.listDelIds.Add(line.id);
                if (line.completedList.Count() > 0)
                {
                    if (ModelData.modelMain.dicCompleteOfDelLine.ContainsKey(line.id))
                    {
                        ModelData.modelMain.dicCompleteOfDelLine[line.id].AddRange(line.completedList);
                    }
                    else
                    {
                        ModelData.modelMain.dicCompleteOfDelLine.Add(line.id, line.completedList.ToList());
                    }
                    line.completedList.Clear();
                }
            }
        }

        /// <summary>
        /// Each line is sent with the id of the line after it (ModelMain.toUpParam), so a line
        /// added, removed or moved below the line at index changes that line too.
        /// </summary>
        void altPreLine(int index)
        {
            if (index >= 0 && index < data.Count())
            {
                addAltId(data[index].id);
            }
        }

        /// <summary>
        /// Writes a line's text into the data while it is typed. A row past the end gets its line
        /// only once it holds text; the gap above it is filled with empty lines, which are new
        /// lines too. Returns the line, or null when there is none.
        /// </summary>
        public DataLine setLineText(int index, string text)
        {
            if (index < data.Count())
            {
                data[index].text = text;
                return data[index];
            }
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            altPreLine(data.Count() - 1);
            // 不能跳过行
            while (data.Count() < index)
            {
                data.Add(new DataLine());
                addAltId(data.Last().id);
            }
            DataLine line = new DataLine() { text = text };
            data.Add(line);
            setEndEmptyLineData();
            return line;
        }

        /// <summary>
        /// Commits the edit of a line (its focus left it, or CMEIntervalSave found it altered). A
        /// line emptied stays a line, with no text.
        /// </summary>
        public void commitLine(DataLine line)
        {
            if (data.Contains(line))
            {
                addAltId(line.id);
                itemsAltered(new List<CItemAlter>() { new CItemAlter() { type = 1, id = line.id, data = line.text } });
            }
        }

        /// <summary>
        /// Enter: the text after pos goes to a new line below and the caret to its start. At pos 0
        /// an empty line goes above instead, so the text keeps its id. Past the last line there is
        /// nothing to split and the caret moves to the next row. The new line, even empty, and the
        /// line above it are changed.
        /// </summary>
        public void splitLine(int index, int pos)
        {
            if (index < 0)
            {
                return;
            }
            if (index < data.Count())
            {
                DataLine line = data[index];
                DataLine lineNew = new DataLine();
                List<CItemAlter> listAlter = new List<CItemAlter>();
                if (pos <= 0)
                {
                    data.Insert(index, lineNew);
                    altPreLine(index - 1);
                }
                else
                {
                    lineNew.text = line.text.Substring(pos);
                    line.text = line.text.Substring(0, pos);
                    data.Insert(index + 1, lineNew);
                    addAltId(line.id);
                    listAlter.Add(new CItemAlter() { type = 1, id = line.id, data = line.text });
                }
                addAltId(lineNew.id);
                listAlter.Add(new CItemAlter() { type = 1, id = lineNew.id, data = lineNew.text });
                itemsAltered(listAlter);
            }
            dataForcusIndex = index + 1;
            dataForcusStart = 0;
            refreshAndFocus();
        }

        /// <summary>
        /// Backspace at the start of a line joins it to the line above, the caret going to the
        /// join. An empty line above is removed instead, so the text keeps its id.
        /// </summary>
        public void joinPreLine(int index)
        {
            if (index <= 0 || index >= data.Count())
            {
                return;
            }
            DataLine pre = data[index - 1];
            DataLine line = data[index];
            List<CItemAlter> listAlter = new List<CItemAlter>();
            if (string.IsNullOrEmpty(pre.text))
            {
                data.RemoveAt(index - 1);
                addDelId(pre);
                listAlter.Add(new CItemAlter() { type = (int)OPTYPE.DELETE, id = pre.id, data = pre.text });
                altPreLine(index - 2);
                dataForcusStart = 0;
            }
            else
            {
                dataForcusStart = pre.text.Length;
                pre.text += line.text;
                data.RemoveAt(index);
                addDelId(line);
                listAlter.Add(new CItemAlter() { type = (int)OPTYPE.DELETE, id = line.id, data = line.text });
                addAltId(pre.id);
                listAlter.Add(new CItemAlter() { type = 1, id = pre.id, data = pre.text });
            }
            dataForcusIndex = index - 1;
            itemsAltered(listAlter);
            refreshAndFocus();
        }

        /// <summary>
        /// Removes a line. focusPre puts the caret on the line above, otherwise on the line that
        /// takes its place.
        /// </summary>
        public void delLine(int indexInData, bool focusPre = true)
        {
            if (indexInData >= 0 && indexInData < data.Count())
            {
                DataLine line = data[indexInData];
                data.RemoveAt(indexInData);
                addDelId(line);
                altPreLine(indexInData - 1);

                if (focusPre && indexInData > 0)
                {
                    dataForcusIndex = indexInData - 1;
                    dataForcusStart = data[dataForcusIndex].text.Length;
                }
                else
                {
                    dataForcusIndex = indexInData;
                    dataForcusStart = 0;
                }
                itemsAltered(new List<CItemAlter>() { new CItemAlter() { type = (int)OPTYPE.DELETE, id = line.id, data = line.text } });
                refreshAndFocus();
            }
        }

        /// <summary>
        /// Moves a line to indexTo. The line and the lines above its old and its new place change
        /// their next line.
        /// </summary>
        public void moveLine(int index, int indexTo)
        {
            if (index < 0 || index >= data.Count() || indexTo < 0 || indexTo >= data.Count() || index == indexTo)
            {
                return;
            }
            DataLine line = data[index];
            data.RemoveAt(index);
            altPreLine(index - 1);
            data.Insert(indexTo, line);
            altPreLine(indexTo - 1);
            addAltId(line.id);
            dataForcusIndex = indexTo;
            dataForcusStart = 0;
            itemsAltered(null);
            refreshAndFocus();
        }

        /// <summary>
        /// Marks the line completed and records the completion, which the upload sends.
        /// </summary>
        public void completeLine(int index)
        {
            if (index >= 0 && index < data.Count() && !string.IsNullOrEmpty(data[index].text))
            {
                data[index].isCompleted = true;
                data[index].AddCompleteItem();
                addAltId(data[index].id);
                itemsAltered(null);
                invalidLine(index);
            }
        }

        /// <summary>
        /// Records the completion and removes the line; the completion is sent with the delete.
        /// </summary>
        public void completeDelLine(int index)
        {
            if (index >= 0 && index < data.Count() && !string.IsNullOrEmpty(data[index].text))
            {
                data[index].AddCompleteItem();
                delLine(index);
            }
        }

        /// <summary>
        /// Sets (or with null deletes) the reminder of a line. A line that had a reminder gets it
        /// changed (actionType 2), otherwise added (1).
        /// </summary>
        public void setRemind(DataLine line, CRetMainContentTimer timer)
        {
            if (timer != null)
            {
                timer.actionType = (line.remindSetting != null && line.remindSetting.actionType != 3) ? 2 : 1;
            }
            line.setRemindSetting(timer);
            addAltId(line.id);
            ModelTag tag = getTag();
            reminderAltered(line, tag.id, tag.text, true);
        }

        /// <summary>
        /// Rebinds every line after a change of the list, then shows the focus.
        /// </summary>
        void refreshAndFocus()
        {
            foreach (EditorLineControl ctr in listCtrLine)
            {
                ctr.IndexInParent = -1;
            }
            setCtrData();
            showFocus();
        }

        /// <summary>
        /// Scrolls to dataForcusIndex and puts the caret there, at dataForcusStart.
        /// </summary>
        public void showFocus()
        {
            assureFocusShow();
            resizeComponents();
            foreach (EditorLineControl ctr in listCtrLine)
            {
                if (ctr.IndexInParent == dataForcusIndex)
                {
                    ctr.textBox1Select(dataForcusStart, 0);
                    break;
                }
            }
        }
        #endregion

        #region 多选
        public void mulSelAll()
        {
            foreach (DataLine line in data)
            {
                line.bSel = true;
            }
            foreach (EditorLineControl ctr in listCtrLine)
            {
                ctr.updateSelect();
            }
        }

        public void copyMulSel()
        {
            string strCopyData = string.Empty;
            foreach (DataLine line in data)
            {
                // Empty lines are skipped, and CRLF separates only lines with text.
                if (line.bSel && !string.IsNullOrEmpty(line.text))
                {
                    if (!string.IsNullOrEmpty(strCopyData))
                    {
                        strCopyData += "\r\n";
                    }
                    strCopyData += line.text;
                }
            }
            // Clipboard.SetText throws on an empty string, so nothing is copied then.
            if (!string.IsNullOrEmpty(strCopyData))
            {
                Clipboard.SetText(strCopyData);
            }
        }

        public void clearMulSel()
        {
            // While the control key is held the selection is kept so it can be extended.
            if (!CCtrData.s_KeyCtrDown && data != null)
            {
                foreach (DataLine line in data)
                {
                    line.bSel = false;
                }
                foreach (EditorLineControl ctr in listCtrLine)
                {
                    ctr.updateSelect();
                }
            }
        }

        /// <summary>
        /// Removes the selected lines; returns false when none is selected.
        /// </summary>
        public bool delMulSel()
        {
            bool bFindSel = data.FindIndex(m => m.bSel) >= 0;
            if (bFindSel)
            {
                List<CItemAlter> listAlter = new List<CItemAlter>();
                bool bNextExit = false;
                // Runs from the end so RemoveAt does not shift indexes still to be visited.
                for (int i = data.Count() - 1; i >= 0; i--)
                {
                    if (data[i].bSel)
                    {
                        addDelId(data[i]);
                        listAlter.Add(new CItemAlter() { type = (int)OPTYPE.DELETE, id = data[i].id, data = data[i].text });
                        data.RemoveAt(i);
                        bNextExit = true;
                    }
                    else if (bNextExit)
                    {
                        addAltId(data[i].id);
                        bNextExit = false;
                    }
                }
                invalidAllLine();
                itemsAltered(listAlter);
            }
            return bFindSel;
        }
        #endregion

        public void setAllSetEnable(bool bEnable)
        {
            m_bSetEnable = bEnable;
            foreach (EditorLineControl ctr in listCtrLine)
            {
                ctr.Invalidate();
            }
        }

        public void hyperlinkDistinguish(bool bDistinguish)
        {
            m_bHyperlink = bDistinguish;
        }

        /// <summary>
        /// Shows the selected tag's lines again after the data changed (sync, tag removed).
        /// </summary>
        public void update()
        {
            int index = ModelData.modelMain.data.FindIndex(m => m.tag.select);
            if (index >= 0)
            {
                setData(ModelData.modelMain.data[index].data);
            }
        }

        /// <summary>
        /// Redraws the reminders, whose past-due colour depends on the time.
        /// </summary>
        public void updateOutdate()
        {
            foreach (EditorLineControl ctr in listCtrLine)
            {
                ctr.Invalidate();
            }
        }

        /// <summary>
        /// A reminder of the line at index moved on (repeat, Wi-Fi); its line is drawn again.
        /// </summary>
        public void updateRemind(int index, CRetMainContentTimer remindSetting)
        {
            if (data != null && index >= 0 && index < data.Count())
            {
                data[index].remindSetting = remindSetting;
                invalidLine(index);
            }
        }

        #region addEventListenr
        public event Action<List<CItemAlter>> eveItemsAltered;
        public event Action<DataLine, string, string, bool> eveReminderAltered;

        /// <summary>
        /// Reports changed lines; null means the changes are not listed by the caller.
        /// </summary>
        public void itemsAltered(List<CItemAlter> listAlter)
        {
            if (eveItemsAltered != null)
            {
                eveItemsAltered(listAlter != null ? listAlter : new List<CItemAlter>());
            }
        }

        public void reminderAltered(DataLine dataLine, string tagId, string tagText, bool bUpload)
        {
            // The line on show is drawn again with its new reminder.
            if (data != null && data.Contains(dataLine))
            {
                invalidLine(data.IndexOf(dataLine));
            }
            if (eveReminderAltered != null)
            {
                eveReminderAltered(dataLine, tagId, tagText, bUpload);
            }
        }
        #endregion
    }
}
