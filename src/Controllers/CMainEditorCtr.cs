/*
 * Receives change notifications from the main editor and forwards them. Deleted and edited items
 * go to the secondary windows through CUpdateWinNoMain, reminder changes go the same way, and the
 * note data is then persisted with saveFileAndServ. Team content changes are only saved through
 * ModelGroupNoteUpload.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jallaza.project.jyq.Controllers
{
    class CMainEditorCtr
    {
        public void contentChaned(List<MainEditorControl.CItemAlter> data)
        {
            IEnumerable<string> delIds = data.Where(m => m.type == (int)OPTYPE.DELETE).Select(m => m.id);
            if (delIds != null && delIds.Count() > 0)
            {
                CUpdateWinNoMain.removeByIds(delIds.ToList());
            }
            IEnumerable<MainEditorControl.CItemAlter> alters = data.Where(m => m.type == 1);
            if (alters != null && alters.Count() > 0)
            {
                Dictionary<string, string> lsChanged = new Dictionary<string, string>();
                foreach (MainEditorControl.CItemAlter m in alters)
                {
                    // Two edits with the same id in one batch make Add throw.
                    lsChanged.Add(m.id, m.data.ToString());
                }

                CUpdateWinNoMain.contentChanged(lsChanged);
            }
            // The save runs even when the batch held neither deletes nor edits.
            ModelData.modelMain.saveFileAndServ();
        }
        public void reminderChaned(DataLine dl, string idClass, string textClass, bool bUpload)
        {
            CUpdateWinNoMain.reminderChanged(new CUpdateWinNoMain.CRemider(dl, idClass, textClass));
            // Saving is up to the caller, so reminder updates can reach the windows without an
            // upload.
            if (bUpload)
            { ModelData.modelMain.saveFileAndServ(); }
        }
        public void teamContentChaned()
        {
            ModelGroupNoteUpload.saveFileAndServ();
        }
    }
}
