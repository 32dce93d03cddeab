/*
 * Shows Wi-Fi entries as a vertical stack of 30-pixel CWifiOne rows. Callers can read, set or
 * clear the checked entries, rename their aliases, or delete them. The rows in listLines are
 * pooled: setData reuses rows, adds missing ones and hides extra ones, so index i in data always
 * matches row i, and rows past data.Count are hidden leftovers. Checkbox changes raise selChanged.
 * Renames and deletes raise itemChanged with the affected entries and an EN_Type. The disabled
 * flag is stored so that every setData reapplies it.
 */
using jallaza.project.jyq.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.window
{
    public class CWifiListSub : UserControl
    {
        public enum EN_Type
        {
            Del,
            Alt,
            Add
        }
        /// <summary>
        /// A copy of the list passed to setData. listLines can hold more rows than this list has
        /// entries.
        /// </summary>
        List<CWifiData> data = new List<CWifiData>();
        List<CWifiOne> listLines = new List<CWifiOne>();
        bool m_bDisable;
        public void clearSel()
        {
            foreach(CWifiOne one in listLines)
            {
                one.clearSel();
            }
        }
        public void setData(List<CWifiData> data)
        {
            this.data.Clear();
            this.data.AddRange(data);
            int i = 0;
            // First pass: reuse existing rows and show them again, since earlier calls may have
            // hidden them.
            for (; i < listLines.Count() && i < data.Count(); i++)
            {
                listLines[i].setData(data[i]);
                listLines[i].Show();
            }
            // Second pass: create the missing rows at y = i * 30, so the fourth row sits at 90.
            // The CheckedChanged handler is attached only here, once per row, so reused rows are
            // never subscribed twice.
            for(; i < data.Count(); i++)
            {
                listLines.Add(new CWifiOne());
                listLines[i].Location = new System.Drawing.Point(5, i * 30);
                listLines[i].cbName.CheckedChanged += ctr_CheckedChanged;
                this.Controls.Add(listLines[i]);
                listLines[i].setData(data[i]);
            }
            // Third pass: hide surplus rows. With 5 rows and 3 entries, indices 4 and 3 are
            // hidden.
            for (i = listLines.Count()-1; i >= data.Count(); i--)
            {
                listLines[i].Hide();
            }
            this.Height = getHeigh();
            setDisable(m_bDisable);
        }
        /// <summary>
        /// Returns the wifiIds of the checked rows in list order, joined with commas (for example
        /// "a,c"). Returns an empty string when nothing is checked.
        /// </summary>
        public string getData()
        {
            string strW = string.Empty;
            List<string> list = new List<string>();
            for (int i = 0; i < data.Count(); i++)
            {
                if (listLines[i].cbName.Checked)
                    list.Add(data[i].wifiId);
            }
            strW = string.Join(",",list);
            return strW;
        }
        public int getHeigh()
        {
            return data.Count() * 30;
        }
        /// <summary>
        /// Disabling unchecks each row first, which raises selChanged for every row whose state
        /// changes.
        /// </summary>
        public void setDisable(bool bDisable)
        {
            m_bDisable = bDisable;
            for (int i = 0; i < data.Count(); i++)
            {
                if (bDisable)
                {
                    listLines[i].cbName.Checked = false;
                }
                listLines[i].cbName.Enabled = !bDisable;
            }
        }
        /// <summary>
        /// Checks exactly the rows whose id is in listIds and unchecks all the others.
        /// </summary>
        public void selItems(List<string> listIds)
        {
            for (int i = 0; i < data.Count(); i++)
            {
                listLines[i].cbName.Checked = listIds.Contains(data[i].wifiId);
            }
        }
        public event Action<List<CWifiData>> selChanged;
        public event Action<List<CWifiData>, EN_Type> itemChanged;
        /// <summary>
        /// With true, the checked rows open their editors; CWifiOne then returns an empty string,
        /// so nothing else happens. With false, the editors close and each returns the trimmed
        /// alias, which is validated here before being stored.
        /// </summary>
        public void setCanEdit(bool bCanEdit)
        {
            List<CWifiData> listResult = new List<CWifiData>();
            for (int i = 0; i < data.Count(); i++)
            {
                if (listLines[i].cbName.Checked)
                {
                    string strT = listLines[i].setCanEdit(bCanEdit);
                    if (!string.IsNullOrEmpty(strT))
                    {
                        List<CWifiData> listF = data.FindAll(m => m.alias.Trim() == strT);
                        bool bCanAdd = true;
                        // The new alias is rejected if it matches another entry's alias, or if
                        // more than one entry already has it. Example: renaming "Home" to "Office"
                        // while another entry is called "Office" gives one match whose own alias
                        // differs, so it is rejected.
                        if (listF.Count() == 1 && data[i].alias.Trim() != strT || listF.Count() > 1 )
                        {
                            bCanAdd = false;
                            string strMsg = "自定义名称";
                            strMsg += "不能重复！";
                            FormFactory.showMsg(FormFactory.s_FormAddTimer, strMsg);
                        }
                        else if (!bCanEdit)
                        {
                            // The alias is written into the shared CWifiData object and then
                            // reported once, as Alt, for all renamed entries.
                            data[i].alias = strT;
                            listResult.Add(data[i]);
                        }
                    }
                }
            }
            if (listResult.Count() > 0 && itemChanged != null)
                itemChanged(listResult, EN_Type.Alt);
        }
        public void delSelItem()
        {
            List<CWifiData> listResult = new List<CWifiData>();
            // Each checked entry is deleted from the model. The model is saved once after the
            // loop, even when nothing was deleted.
            for (int i = data.Count()-1; i >= 0; i--)
            {
                if (listLines[i].cbName.Checked)
                {
                    CWifiData oneT = data[i];
                    ModelData.wifiData.del(oneT,true);
                    listResult.Add(oneT);
                }
            }
            ModelData.wifiData.save();
            if (listResult.Count() > 0)
            {
                if (itemChanged != null)
                    itemChanged(listResult, EN_Type.Del);
                // The rows are rebuilt from the model's list only when something was deleted.
                setData(ModelData.wifiData.data);
            }
        }
        void ctr_CheckedChanged(object sender, EventArgs e)
        {
            List<CWifiData> listSel = new List<CWifiData>();
            // Both bounds keep hidden leftover rows out of the selection.
            for (int i = 0; i < listLines.Count() && i < data.Count(); i++)
            {
                if (listLines[i].cbName.Checked)
                    listSel.Add(data[i]);
            }
            if (selChanged != null)
                selChanged(listSel);
        }
    }
}
