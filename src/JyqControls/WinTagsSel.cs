/*
 * Shows a panel of tag checkboxes built from the model's tag list, three per row, with confirm and
 * cancel image buttons underneath. Confirm gathers the ids of checked boxes into m_list, raises
 * eventSel with it and hides the panel; cancel only hides it. Show re-applies m_list to the boxes,
 * so edits made before a cancel are dropped on reopen, and clear empties the stored selection.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// 标签选择窗
    /// </summary>
    public class WinTagsSel : UserControl
    {
        List<CheckBox> listCbs;
        public event Action<List<string>> eventSel;
        Padding m_padding = new Padding(20);
        Size m_itemSize = new Size(85, 30);
        List<string> m_list = new List<string>();
        public WinTagsSel()
        {
            var list = ModelData.modelMain.getTags();

            int idx = 0;
            listCbs = new List<CheckBox>();
            foreach (var item in list)
            {
                CheckBox cb = new CheckBox();
                cb.BackColor = Color.Transparent;
                cb.Text = item.text;
                cb.Tag = item.id;
                cb.Width = m_itemSize.Width;

                // Three columns: idx 4 gives column 1, row 1, so x = 20 + 85 = 105 and y = 20 + 30
                // = 50.
                cb.Location = new Point(m_padding.Left + idx % 3 * m_itemSize.Width, m_padding.Top + idx / 3 * m_itemSize.Height);
                this.Controls.Add(cb);

                listCbs.Add(cb);

                idx++;
            }

            // Rows are count / 3 + 1, so 6 tags give 3 rows and a height of 20 + 90 + 50 + 20 =
            // 180.
            this.Height = m_padding.Top + ((list.Count() / 3) + 1) * m_itemSize.Height + 50 + m_padding.Bottom;
            this.Width = 280;
            {
                CLabel lbl;
                lbl = new CLabel();
                lbl.Width = 90;
                lbl.Height = 35;
                lbl.BackgroundImage = Properties.Resources.button_sure;
                lbl.setShowBgImgOnly();
                // Confirm sits flush with the right edge; cancel is placed 90 pixels to its left.
                lbl.Location = new Point(this.Width - 90, this.Height - m_padding.Bottom - 25);
                this.Controls.Add(lbl);
                lbl.Click += Sure_click;


                lbl = new CLabel();
                lbl.Width = 90;
                lbl.Height = 35;
                lbl.BackgroundImage = Properties.Resources.button_cancel;
                lbl.setShowBgImgOnly();
                lbl.Location = new Point(this.Width - 180, this.Height - m_padding.Bottom - 25);
                this.Controls.Add(lbl);
                lbl.Click += Cancel_click;

                this.BackColor = Color.FromArgb(unchecked((int)0xFFF1EFEF));
                this.ForeColor = Color.FromArgb(unchecked((int)0xFF787878));
            }
        }
        void Sure_click(object sender, EventArgs arg)
        {
            m_list.Clear();
            foreach (var item in listCbs)
            {
                if (item.Checked)
                {
                    m_list.Add(item.Tag.ToString());
                }
            }
            // The same m_list instance is passed each time and is cleared and refilled on the next
            // confirm.
            eventSel(m_list);
            this.Hide();
        }
        void Cancel_click(object sender, EventArgs arg)
        {
            this.Hide();
        }

        /// <summary>
        /// Hides rather than overrides Show, so a call through a Control reference skips restoring
        /// the check states.
        /// </summary>
        public new void Show()
        {
            foreach (var item in listCbs)
            {
                item.Checked = m_list.Contains(item.Tag.ToString());
            }

            base.Show();
        }

        public void clear()
        {
            m_list.Clear();

            foreach (var item in listCbs)
            {
                // m_list was just cleared, so this unchecks every box.
                item.Checked = m_list.Contains(item.Tag.ToString());
            }
        }
    }
}
