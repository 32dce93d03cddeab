/*
 * Edits a list of group content items shown in reusable line controls, keeping data, each
 * control's IndexInParent and a parallel list of selection flags in step. Inserting or deleting a
 * line changes data, shifts IndexInParent on the affected controls and records deleted and altered
 * ids in Models.ModelData.modelGroupData. It then calls setCtrData, assureFocusShow and
 * resizeComponents and raises eveItemsAltered. Content items link forward through nextId, so
 * deleting a line relinks the nearest content item above it. Multi-selection keeps one flag per
 * data index and supports select all, copy to the clipboard and bulk delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.group
{
    public class GroupEditorControl : ListControl<Models.Group.CRetTeamAltContentItemDetail, GroupEditorLineControl>
    {
        public GroupEditorControl()
        {
            // Each editor creates its own controller and sends every item change to that
            // controller's teamContentChaned.
            Controllers.CMainEditorCtr mainCtr = new Controllers.CMainEditorCtr();
            eveItemsAltered += new Action(mainCtr.teamContentChaned);
        }
        #region interface Item
        public class dataEditorLineInterface
        {
            public bool bSel;
        };
        /// <summary>
        /// Indexed like data but may be shorter; getInterfaceData grows it on demand, and delMulSel
        /// removes entries at the same indexes it removes from data.
        /// </summary>
        private List<dataEditorLineInterface> m_listInterface = new List<dataEditorLineInterface>();

        #endregion
        public void invalidAllLine()
        {
            // Every control gets -1, the value delLine gives a control whose item is gone, before
            // setCtrData assigns items again.
            foreach (var ctrLine in listCtrLine)
            {
                ctrLine.IndexInParent = -1;
            }
            setCtrData();
            resizeComponents();
        }

        public void delLine(int indexInData)
        {
            if (indexInData >= 0 && indexInData < data.Count())
            {
                var dataCur = data[indexInData];
                Models.ModelData.modelGroupData.addDelId(dataCur.cId);

                data.RemoveAt(indexInData);


                // This assumes listCtrLine[0] shows data index dataIndex; controls after the
                // removed one now show items one place earlier, so their indexes drop by one.
                int ctrIndex = indexInData - dataIndex;
                listCtrLine[ctrIndex].IndexInParent = -1;

                for (int i = ctrIndex + 1; i < listCtrLine.Count(); i++)
                {
                    listCtrLine[i].IndexInParent--;
                }

                // Walks upward, skipping empty items, to the nearest item with content.
                int bFindLast = indexInData - 1;
                for (; bFindLast >= 0; bFindLast--)
                {
                    if (!string.IsNullOrEmpty(data[bFindLast].content))
                    {
                        break;
                    }
                }
                if (bFindLast >= 0)
                {
                    // Finds the next content item below and points nextId at it, or at "-1" when
                    // none is left. For example, with contents a, empty, b and b deleted,
                    // bFindLast is 0, eFindAlt reaches Count 2, a.nextId becomes "-1", and the
                    // trailing empty item is removed.
                    int eFindAlt = bFindLast + 1;
                    for (; eFindAlt < data.Count(); eFindAlt++)
                    {
                        if (!string.IsNullOrEmpty(data[eFindAlt].content))
                        {
                            break;
                        }
                    }
                    string post = eFindAlt == data.Count() ? "-1" : data[eFindAlt].cId;
                    data[bFindLast].nextId = post;
                    // This runs only when no content follows, so only the empty items at the end
                    // of data are cut.
                    if( eFindAlt == data.Count() && eFindAlt > bFindLast ) {
                        data.RemoveRange(bFindLast + 1, eFindAlt - bFindLast - 1);
                    }
                    Models.ModelData.modelGroupData.addAltId(data[bFindLast].cId);
                }

                setCtrData();

                assureFocusShow();
                resizeComponents();
                itemsAltered();
            }
        }

        public void preAddEmptyLine(GroupEditorLineControl lineCtr)
        {
            // Stays 0 if lineCtr is not in listCtrLine, so the insert then happens at the first
            // line.
            int ctrIndex = 0;
            for (int i = 0; i < listCtrLine.Count; i++)
            {
                if (listCtrLine[i] == lineCtr)
                {
                    ctrIndex = i;
                    break;
                }

            }

            // Inserts only when the line maps to an existing item, and the new empty item goes
            // before that item.
            if (data.Count() > dataIndex + ctrIndex)
            {
                data.Insert(dataIndex + ctrIndex, new Models.Group.CRetTeamAltContentItemDetail());

                // Focus moves to the start of the item that was on this line, which is now at the
                // next index.
                dataForcusIndex = dataIndex + ctrIndex + 1;
                dataForcusStart = 0;

                for (int i = 0; i < listCtrLine.Count; i++)
                {
                    // Controls showing the shifted item or any later one move down by one to
                    // follow their items.
                    if (listCtrLine[i].IndexInParent >= ( dataIndex + ctrIndex ) )
                    {
                        listCtrLine[i].IndexInParent++;
                    }
                }

                // The id of the nearest content item above, or "-1" if there is none, is added to
                // the current alteration list.
                int iPreAltSign = dataIndex + ctrIndex - 1;
                for (; iPreAltSign >= 0 && string.IsNullOrEmpty(data[iPreAltSign].content); iPreAltSign--) ;
                string altId = iPreAltSign == -1 ? "-1" : data[iPreAltSign].cId;
                Models.ModelData.modelGroupData.getListAltCur().Add(altId);

                itemsAltered();

                setCtrData();
                assureFocusShow();

                resizeComponents();
            }
        }

        public void goNextLine(GroupEditorLineControl lineCtr)
        {
            for (int i = 0; i < listCtrLine.Count; i++)
            {
                if (lineCtr == listCtrLine[i])
                {
                    // When the last control has no following control, there is nothing to focus,
                    // but dataForcusIndex still advances by one.
                    if (i + 1 < listCtrLine.Count)
                    {
                        listCtrLine[i + 1].Focus();
                    }
                    dataForcusIndex = dataIndex + i + 1;
                    assureFocusShow();
                    resizeComponents();
                    return;
                }
            }
        }

        public void mulSelAll() {
            // Marks the controls, stopping at the one that shows the last item so that controls
            // past the end stay unmarked. It then sets every item's flag, which grows the flag
            // list to the length of data.
            for (int i = 0; i < listCtrLine.Count(); i++)
            {
                listCtrLine[i].setSelectInterface();
                if( listCtrLine[i].IndexInParent == data.Count() - 1 ) {
                    break;
                }
            }
            for (int i = 0; i < data.Count(); i++)
            {
                getInterfaceData(i).bSel = true;
            }
        }

        public void copyMulSel()
        {
            string strCopyData = string.Empty;
            // Selected items with empty content are skipped, and the rest are joined with CRLF in
            // data order.
            for (int i = 0; i < data.Count(); i++)
            {
                if (getInterfaceData(i).bSel)
                {
                    var par = data[i];
                    if (!string.IsNullOrEmpty(par.content))
                    {
                        if (!string.IsNullOrEmpty(strCopyData))
                        {
                            strCopyData += "\r\n";
                        }
                        strCopyData += par.content;
                    }
                }
            }
            // Clipboard.SetText throws on an empty string, so nothing is copied when no selected
            // item has content.
            if (!string.IsNullOrEmpty(strCopyData))
            {
                Clipboard.SetText(strCopyData);
            }
        }

        public void clearMulSel()
        {
            // While CCtrData.s_KeyCtrDown is set, both the controls' marks and the flags are kept.
            if (!Bussiness.CCtrData.s_KeyCtrDown)
            {
                foreach (var cur in listCtrLine) 
                {
                    cur.clearSelect();
                }
                clearMulSelData();
            }
        }

        public void setContentFontSize()
        {
            int font = Models.ModelData.setting.contentFontSize;
            foreach (var cur in listCtrLine)
            {
                cur.setContentFontSize(font);
            }

            // Also applied to m_lineNotShow, which is not in listCtrLine.
            m_lineNotShow.setContentFontSize(font);
        }
        public void clearMulSelData() {
            // ConvertAll is used only for its side effect; the list it returns is discarded, and
            // the number of entries does not change.
            m_listInterface.ConvertAll(m => m.bSel = false);
        }
        public bool delMulSel()
        {
            // Returns false and changes nothing when no flag is set.
            bool bFindSel = m_listInterface.FindIndex(m => m.bSel) >= 0;
            if (bFindSel)
            {
                bool bNextExit = false;
                // Walking backward keeps lower indexes valid after each RemoveAt, and
                // getInterfaceData has already grown the flag list past i, so both lists can be
                // removed from at i.
                for (int i = data.Count() - 1; i >= 0; i--)
                {
                    if (getInterfaceData(i).bSel)
                    {
                        // Items whose ids are not temporary go to the deletion list, and items
                        // with temporary ids are only removed from the alteration list.
                        if (!Tools.CCommon.isTempId(data[i].cId))
                        {
                            Models.ModelData.modelGroupData.addDelId(data[i].cId);
                        }
                        else
                        {
                            Models.ModelData.modelGroupData.removeAltId(data[i].cId);
                        }

                        // After a removal, the next content item met going upward sits above the
                        // removed block and is marked altered. For example, with a, b, c and with
                        // b and c selected, c and b are removed and a is marked.
                        bNextExit = true;

                        data.RemoveAt(i);
                        m_listInterface.RemoveAt(i);
                    }
                    else if( bNextExit && !string.IsNullOrEmpty(data[i].content))
                    {
                        Models.ModelData.modelGroupData.addAltId(data[i].cId);
                        bNextExit = false;
                    }
                }

                foreach (var cur in listCtrLine)
                {
                    cur.clearSelect();
                }

                invalidAllLine();

                itemsAltered();
            }
            return bFindSel;
        }

        public void delEmptyLine(int indexInData, bool focusPre = true)
        {
            if (indexInData >= 0 && indexInData < data.Count())
            {
                var dataCur = data[indexInData];
                string cId = dataCur.cId;
                // Unlike delLine, no nextId is relinked and no trailing empty items are removed.
                Models.ModelData.modelGroupData.addDelId(cId);

                data.RemoveAt(indexInData);

                int ctrIndex = indexInData - dataIndex;
                listCtrLine[ctrIndex].IndexInParent = -1;

                for (int i = ctrIndex + 1; i < listCtrLine.Count(); i++)
                {
                    listCtrLine[i].IndexInParent--;
                }
                int bFindLast = indexInData - 1;
                for (; bFindLast >= 0; bFindLast--)
                {
                    if (!string.IsNullOrEmpty(data[bFindLast].content))
                    {
                        break;
                    }
                }
                // The content item found above is marked altered only when it lies past index 0.
                if (bFindLast > 0)
                {
                    Models.ModelData.modelGroupData.addAltId(data[bFindLast].cId);
                }

                // With focusPre false, focus keeps the index, which now holds the following item;
                // with focusPre true, focus moves to the item above. Otherwise the focus index is
                // left unchanged.
                if (!focusPre && indexInData < data.Count())
                {
                    dataForcusIndex = indexInData;
                }
                else if (focusPre && indexInData > 0)
                {
                    dataForcusIndex = indexInData - 1;
                }

                setCtrData();

                assureFocusShow();
                resizeComponents();
                itemsAltered();
            }
        }

        /// <summary>
        /// 设置获得焦点的行
        /// </summary>
        /// <param name="cId"></param>
        public void goLine(string cId)
        {
            // FindIndex yields -1 when no item has cId, and that value is passed on unchanged.
            int index = data.FindIndex(m => m.cId == cId);
            goLine(index);
        }

        #region addEventListenr
        public event Action eveItemsAltered;
        /// <summary>
        /// Does nothing when no handler is attached; the constructor attaches the controller's
        /// handler.
        /// </summary>
        public void itemsAltered() {
            if(eveItemsAltered != null) {
                eveItemsAltered();
            }
        }
        #endregion

        public dataEditorLineInterface getInterfaceData(int index) {
            // Appends unselected entries until index exists, so any non-negative index is valid.
            while (index >= m_listInterface.Count)
            {
                m_listInterface.Add(new dataEditorLineInterface());
            }
            return m_listInterface[index];
        }
    }
}
