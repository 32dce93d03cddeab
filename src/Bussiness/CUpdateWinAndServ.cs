/*
 * Applies item changes to the in-memory note data and to the open windows, then persists them.
 * delItem removes a line from its class, repaints the main form only when that class's tag is
 * selected, drops the item from secondary windows and rebuilds the by-time view. clearDateTimer
 * blanks a line's timer, marks it altered and hands it to the main editor as a reminder change.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System.Collections.Generic;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    class CUpdateWinAndServ
    {
        //同时删除main form 和 关联item
        public static void delItem(string classId, string itemId)
        {
            // The lookups go by class id first and then item id, and a miss at either level skips
            // only the window updates.
            List<ModelTagAndData> lsData = ModelData.modelMain.data;
            int iIdx = lsData.FindIndex(m => m.tag.id == classId);
            if (iIdx != -1)
            {
                int itemIdx = lsData[iIdx].data.listLines.FindIndex(m => m.id == itemId);
                if (itemIdx != -1)
                {
                    lsData[iIdx].data.listLines.RemoveAt(itemIdx);

                    if (lsData[iIdx].tag.select)
                    {
                        CWin32Msg.sendMsgToMainTread(MainForm.InvalidateAllLine_mw, 0, 0);
                    }
                    CUpdateWinNoMain.removeByIds(new List<string>() { itemId });
                    if (FormFactory.s_FormLogDateLine != null && FormFactory.s_FormLogDateLine.m_CFormByTime != null)
                    {
                        FormFactory.s_FormLogDateLine.m_CFormByTime.init();
                    }
                }
            }
            // The id is queued for deletion and saved even when no local line matched, so the
            // server still receives the delete.
            ModelData.modelMain.listDelIds.Add(itemId);
            ModelData.modelMain.saveFileAndServ();
        }

        public static void clearDateTimer(string classId, string itemId)
        {
            List<ModelTagAndData> lsData = ModelData.modelMain.data;
            int iIdx = lsData.FindIndex(m => m.tag.id == classId);
            if (iIdx != -1)
            {
                int itemIdx = lsData[iIdx].data.listLines.FindIndex(m => m.id == itemId);
                if (itemIdx != -1)
                {
                    DataLine dataLine = lsData[iIdx].data.listLines[itemIdx];
                    dataLine.strTimer = string.Empty;
                    dataLine.remindSetting.actionType = 3;
                    // Repainting is only requested when the class's tag is selected.
                    if (lsData[iIdx].tag.select)
                    {
                        CWin32Msg.sendMsgToMainTread(MainForm.InvalidateAllLine_mw, 0, 0);
                    }
                    ModelData.modelMain.listAlterIds.Add(dataLine.id);
                    MainEditorControl me = FormFactory.getMainForm().mainEditor;
                    // Passing true makes the editor's reminder path upload the change.
                    me.reminderAltered(dataLine, lsData[iIdx].tag.id, lsData[iIdx].tag.text, true);
                }
            }
        }
    }
}
