/*
 * One row of the Wi-Fi list. It has a checkbox showing the entry's alias, a right-aligned label
 * with its network name, and a hidden CInput used to edit the alias. setCanEdit switches between
 * showing the editor and committing its text to the checkbox. Unchecking the row discards an edit.
 * When the editor loses focus, the typed alias is checked against ModelData.wifiData.data for
 * duplicates.
 */
using jallaza.project.jyq.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.window
{
    class CWifiOne : UserControl
    {
        public CheckBox cbName;
        Label labelWifiName;
        public CInput input;
        static Padding m_padding = new Padding(5);
        CWifiData data;
        public CWifiOne()
        {
            cbName = new CheckBox();
            cbName.Location = new System.Drawing.Point(m_padding.Left,m_padding.Top);
            cbName.Size = new System.Drawing.Size(180, 30);
            cbName.Cursor = Cursors.Hand;
            cbName.CheckedChanged += ctr_CheckedChanged;

            labelWifiName = new Label();
            // The label starts at x = 100, inside the checkbox's 180-pixel width. Its right
            // alignment puts the network name at the row's right end.
            labelWifiName.Location = new System.Drawing.Point(100, m_padding.Top);
            labelWifiName.TextAlign = ContentAlignment.MiddleRight;
            labelWifiName.Size = new System.Drawing.Size(150, 30);
            labelWifiName.Cursor = Cursors.Hand;

            input = new CInput();
            input.Location = new System.Drawing.Point(m_padding.Left + 15, m_padding.Top + 4);
            input.Size = new System.Drawing.Size(120, 22);
            input.Hide();
            input.textBox.LostFocus += input_LostFocus ;

            this.Controls.Add(labelWifiName);
            this.Controls.Add(cbName);
            this.Controls.Add(input);
            this.Size = new System.Drawing.Size(250, 30);
        }
        public void clearSel()
        {
            cbName.Checked = false;
        }
        /// <summary>
        /// Unchecking here means a reused row never keeps an earlier selection, and any open editor
        /// is hidden through ctr_CheckedChanged.
        /// </summary>
        public void setData(CWifiData data)
        {
            this.data = data;
            cbName.Checked = false;
            cbName.Text = data.alias;
            labelWifiName.Text = data.name;
        }
        /// <summary>
        /// Returns an empty string when opening the editor. When closing, it returns the trimmed
        /// text, or the current alias if the text is blank: "  " becomes the existing alias.
        /// </summary>
        public string setCanEdit(bool bCanEdit)
        {
            string result = string.Empty;
            if (bCanEdit)
            {
                // BringToFront draws the editor over the checkbox it overlaps.
                input.BringToFront();
                input.Text = cbName.Text;
                input.Show();
            }
            else
            {
                input.Hide();
                result = input.textBox.Text;
                result = result.Trim();
                result = string.IsNullOrEmpty(result) ? cbName.Text : result;
                cbName.Text = result;
            }
            return result;
        }
        void ctr_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbName.Checked)
            {
                input.Text = string.Empty;
                input.Hide();
            }
        }
        void input_LostFocus(object sender, EventArgs e)
        {
            string strT = input.Text;
            // If the text equals the current alias, one match (this entry itself) is allowed.
            // Otherwise any match counts. Example: keeping "Home" gives a count of 1, which is not
            // greater than 1; typing an existing "Office" gives 1 > 0, so it is rejected.
            int iAfter = strT.Trim() == cbName.Text.Trim() ? 1 : 0;
            //判断自定义名称是否重复
            if(ModelData.wifiData.data.Where(m => m.alias.Trim() == strT.Trim()).Count() > iAfter)
            {
                // Focus goes back to the editor so the name can be changed.
                input.Focus();
                //消息提示
                FormFactory.showMsg(FormFactory.s_FormAddTimer, "自定义名称'" + strT + "'不能重复！");
            }
        }
    }
}
