/*
 * Edits the Wi-Fi trigger of a timer: connect or disconnect mode, and either any network or a
 * selection from the saved networks in ModelData.wifiData. setData loads a comma-separated id
 * string into the controls, and getData reads them back into a CRetMainContentTimer. Confirm
 * writes that result to the parent's m_ctrLine, or clears it, and then hides the parent. Add,
 * delete and edit act on the shared ModelData.wifiData list, and adding goes through the parent's
 * FormAddWifi panel. Each handler casts Parent to FormAddTimer, so the control must be hosted
 * directly in one.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls.window;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class FormAddTimerWiFi : UserControl
    {
        public EditorLineControl m_ctrLine;
        public static Color s_colorBack1 = Color.FromArgb(148, 142, 126);
        CTimeSel m_CTimeSel;


        Point m_pointBottom;
        /// <summary>
        /// True while edit and delete are enabled, which happens only when the list has a
        /// selection; ctr_VisibleChanged reads it before recoloring them.
        /// </summary>
        bool m_bButtonCanSel;
        /// <summary>
        /// True while the list is in edit mode, with the label showing "保存"; false shows "修改".
        /// </summary>
        bool m_bcLabelAltSave;


        public FormAddTimerWiFi()
        {
            InitializeComponent();

            this.VisibleChanged += new System.EventHandler(ctr_VisibleChanged);
            buttonSure.Click += new EventHandler(buttonSure_Click);
            buttonSure.setSelected(0, 12);
            buttonDel.Click += new EventHandler(buttonDel_Click);
            buttonDel.setSelected(0, 12);

            cLabelAddWifi.setSelected(1, 12);

            cLabelAlt.setDisable(1);
            cLabelDelWifi.setDisable(1);
            cLabelAlt.Click += new EventHandler(cLabelAlt_Click);

            cWifiListSub1.selChanged += new Action<List<CWifiData>>(cWifiListSub1_selChanged);
            cWifiListSub1.itemChanged += new Action<List<CWifiData>, CWifiListSub.EN_Type>(cWifiListSub1_itemChanged);

            buttonSure.Size = new Size(60, 30);
            buttonDel.Size = new Size(60, 30);
            // Edit and delete start disabled because no item is selected yet.
            setButtonCanSel(false);
            // 时间
            m_CTimeSel = new CTimeSel();
            this.Controls.Add(m_CTimeSel);

            this.BackColor = Color.Transparent;
            cbAnyWifi.CheckedChanged += new EventHandler(cbAnyWifi_CheckedChanged);

            // The list's top plus 10 is the baseline that calAndSetHeight adds the list height to
            // when it places the bottom panel.
            m_pointBottom = new Point(panelBottom.Location.X, cWifiListSub1.Location.Y + 10);

            // Fills the list from ModelData.wifiData and sizes the control before the default mode
            // is set.
            init();
            rbConn.Checked = true;
            // Neither handler has fired yet, so both are run once by hand to apply the theme
            // colors and the list's disabled state.
            ctr_VisibleChanged(null, null);
            cbAnyWifi_CheckedChanged(null, null);

            line1.BackColor = Color.FromArgb(-5855578);
            line2.BackColor = Color.FromArgb(-5855578);

            CWidgetScale.scaleWidget(this, true, 3);
        }

        public void clearSel()
        {
            cWifiListSub1.clearSel();
            setData("", true);
        }

        /// <summary>
        /// An empty id string resets the form: connect mode, specific networks, nothing selected.
        /// Otherwise "0" as the first id means any network, for example "0" gives the any-network
        /// checkbox with the list disabled. Other values are selections, so "3,5" with bConnWifi
        /// false selects items "3" and "5" in disconnect mode. If the first id is empty, as in
        /// ",3", only the radio buttons change.
        /// </summary>
        public void setData(string connectWifiIds, bool bConnWifi)
        {
            if (!string.IsNullOrEmpty(connectWifiIds))
            {
                rbConn.Checked = bConnWifi;
                rbDisConn.Checked = !bConnWifi;

                string[] arrIds = connectWifiIds.Split(',');

                if (!string.IsNullOrEmpty(arrIds[0]))
                {
                    if (arrIds[0] == "0")
                    {
                        cbAnyWifi.Checked = true;
                        cWifiListSub1.setDisable(true);
                    }
                    else
                    {
                        cbAnyWifi.Checked = false;
                        cWifiListSub1.setDisable(false);
                        cWifiListSub1.selItems(arrIds.ToList());
                    }
                }
            }
            else
            {
                rbConn.Checked = true;
                rbDisConn.Checked = false;
                cbAnyWifi.Checked = false;
                cWifiListSub1.setDisable(false);
                cWifiListSub1.selItems(new List<string>());
            }
        }

        /// <summary>
        /// The any-network checkbox takes priority over the list and is encoded as "0", which
        /// setData decodes. connectWifiType is 0 for connect and 1 for disconnect.
        /// </summary>
        public CRetMainContentTimer getData()
        {
            CRetMainContentTimer cRet = new CRetMainContentTimer();

            if (cbAnyWifi.Checked)
            {
                cRet.connectWifiIds = "0";
            }
            else
            {
                cRet.connectWifiIds = cWifiListSub1.getData();
            }

            cRet.connectWifiType = rbConn.Checked ? 0 : 1;

            return cRet;
        }

        /// <summary>
        /// Disabling also leaves edit mode by resetting the toggle flag and the label text.
        /// Enabling only restores the theme color.
        /// </summary>
        void setButtonCanSel(bool bCan = true)
        {
            m_bButtonCanSel = bCan;
            if (!bCan)
            {
                cLabelAlt.setDisable(1);
                cLabelDelWifi.setDisable(1);
                cLabelAlt.Invalidate();
                cLabelDelWifi.Invalidate();

                // cLabelAlt
                m_bcLabelAltSave = false;
                cLabelAlt.Text = m_bcLabelAltSave ? "保存" : "修改";
            }
            else
            {
                cLabelAlt.BackColor = ModelData.setting.getTitleBackCol();
                cLabelDelWifi.BackColor = ModelData.setting.getTitleBackCol();
                cLabelAlt.Invalidate();
                cLabelDelWifi.Invalidate();
            }
        }

        void cWifiListSub1_selChanged(List<CWifiData> data)
        {
            setButtonCanSel(data.Count() > 0);
        }

        /// <summary>
        /// Edits made in the list are written straight back to the shared ModelData.wifiData.
        /// </summary>
        void cWifiListSub1_itemChanged(List<CWifiData> dataEve, CWifiListSub.EN_Type type)
        {
            if (type == CWifiListSub.EN_Type.Alt)
                ModelData.wifiData.alt(dataEve, true);
        }

        void dateTime_MouseDown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A change to the checkbox drops edit and delete, whichever way it goes.
        /// </summary>
        void cbAnyWifi_CheckedChanged(object sender, EventArgs e)
        {
            cWifiListSub1.setDisable(cbAnyWifi.Checked);
            setButtonCanSel(false);
        }

        void buttonSure_Click(object sender, EventArgs e)
        {
            var form = (FormAddTimer)(this.Parent);
            CRetMainContentTimer cRet = getData();
            // An empty id list means no network was chosen, so the timer is removed from the line
            // instead of being stored.
            if (string.IsNullOrEmpty(cRet.connectWifiIds.Trim()))
            {
                form.m_ctrLine.clearDateTimer();
            }
            else
                form.m_ctrLine.setDateTimer(cRet, true);

            // Confirm ends the same way as cancel, by hiding the parent.
            buttonDel_Click(null, null);
        }

        void buttonDel_Click(object sender, EventArgs e)
        {
            var form = (FormAddTimer)(this.Parent);
            form.hideWindow();
        }

        void cLabelAddWifi_Click(object sender, EventArgs e)
        {
            var form = (FormAddTimer)(this.Parent);
            // Handlers are attached only when this call creates the panel, so repeated clicks do
            // not subscribe twice.
            bool bCreate = form.m_FormAddWifi == null;
            form.showAddWifi();
            if (bCreate)
            {
                form.m_FormAddWifi.eventAddWifi += new Action<string, string>(addWifi);
                form.m_FormAddWifi.eventClose += new Action(initSize);
            }
            form.m_FormAddWifi.init();
        }

        /// <summary>
        /// Adds the new entry, refreshes the list, lets the parent re-run labelWifi_Click, saves
        /// the shared data, then refreshes again.
        /// </summary>
        void addWifi(string name, string wifi)
        {
            ModelData.wifiData.add(new CWifiData(name, wifi));
            FormAddTimer form = (FormAddTimer)this.Parent;
            init();
            form.labelWifi_Click(null, null);
            ModelData.wifiData.save();
            init();
            this.Invalidate();
        }

        void cLabelDelWifi_Click(object sender, EventArgs e)
        {
            // Deleting shrinks the list, so the height is recomputed, the parent re-runs
            // labelWifi_Click, and the now-empty selection disables edit and delete.
            cWifiListSub1.delSelItem();
            calAndSetHeight();
            FormAddTimer form = (FormAddTimer)(this.Parent);
            form.labelWifi_Click(null, null);
            setButtonCanSel(false);
        }

        /// <summary>
        /// Each click toggles the list between editable and read-only, and the label text follows.
        /// </summary>
        void cLabelAlt_Click(object sender, EventArgs e)
        {
            m_bcLabelAltSave = !m_bcLabelAltSave;
            cWifiListSub1.setCanEdit(m_bcLabelAltSave);
            cLabelAlt.Text = m_bcLabelAltSave ? "保存" : "修改";
        }

        public void init()
        {
            updateWifiList();
        }

        /// <summary>
        /// Stacks the bottom panel under the list and grows the control to fit. With a baseline of
        /// 97, a list height of 56 and a panel height of 156, the panel goes to 153 and the height
        /// becomes 309.
        /// </summary>
        void calAndSetHeight()
        {
            int heigh = cWifiListSub1.getHeigh();
            panelBottom.Location = new Point(panelBottom.Location.X, m_pointBottom.Y + heigh);
            this.Height = m_pointBottom.Y + heigh + panelBottom.Height;
        }

        /// <summary>
        /// Called when the add panel closes, so the parent can re-run labelWifi_Click.
        /// </summary>
        public void initSize()
        {
            var form = (FormAddTimer)this.Parent;
            form.labelWifi_Click(null, null);
        }

        /// <summary>
        /// Colors are re-read from the settings on every show or hide. Edit and delete are
        /// recolored only while enabled, so their disabled look is kept.
        /// </summary>
        public void ctr_VisibleChanged(object sender, EventArgs arg)
        {
            buttonSure.BackColor = ModelData.setting.getTitleBackCol();
            buttonDel.BackColor = ModelData.setting.getTitleBackCol();
            if (m_bButtonCanSel)
            {
                cLabelAlt.BackColor = ModelData.setting.getTitleBackCol();
                cLabelDelWifi.BackColor = ModelData.setting.getTitleBackCol();
            }
            cLabelAddWifi.BackColor = ModelData.setting.getTitleBackCol();
        }

        public void updateWifiList()
        {
            cWifiListSub1.setData(ModelData.wifiData.data);
            calAndSetHeight();
        }

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBottom = new System.Windows.Forms.Panel();
            this.line2 = new System.Windows.Forms.Label();
            this.cLabelAlt = new jallaza.project.jyq.JyqControls.CLabel();
            this.cLabelDelWifi = new jallaza.project.jyq.JyqControls.CLabel();
            this.cLabelAddWifi = new jallaza.project.jyq.JyqControls.CLabel();
            this.buttonDel = new jallaza.project.jyq.JyqControls.CLabel();
            this.buttonSure = new jallaza.project.jyq.JyqControls.CLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbConn = new System.Windows.Forms.RadioButton();
            this.rbDisConn = new System.Windows.Forms.RadioButton();
            this.cbAnyWifi = new System.Windows.Forms.CheckBox();
            this.line1 = new System.Windows.Forms.Label();
            this.cWifiListSub1 = new jallaza.project.jyq.JyqControls.window.CWifiListSub();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.line2);
            this.panelBottom.Controls.Add(this.cLabelAlt);
            this.panelBottom.Controls.Add(this.cLabelDelWifi);
            this.panelBottom.Controls.Add(this.cLabelAddWifi);
            this.panelBottom.Controls.Add(this.buttonDel);
            this.panelBottom.Controls.Add(this.buttonSure);
            this.panelBottom.Location = new System.Drawing.Point(4, 154);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(294, 156);
            this.panelBottom.TabIndex = 19;
            // 
            // line2
            // 
            this.line2.Location = new System.Drawing.Point(10, 60);
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(250, 1);
            this.line2.TabIndex = 19;
            // 
            // cLabelAlt
            // 
            this.cLabelAlt.AutoSize = true;
            this.cLabelAlt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabelAlt.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cLabelAlt.Location = new System.Drawing.Point(90, 12);
            this.cLabelAlt.Name = "cLabelAlt";
            this.cLabelAlt.Size = new System.Drawing.Size(60, 30);
            this.cLabelAlt.TabIndex = 18;
            this.cLabelAlt.Text = "修改";
            // 
            // cLabelDelWifi
            // 
            this.cLabelDelWifi.AutoSize = true;
            this.cLabelDelWifi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabelDelWifi.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cLabelDelWifi.Location = new System.Drawing.Point(24, 12);
            this.cLabelDelWifi.Name = "cLabelDelWifi";
            this.cLabelDelWifi.Size = new System.Drawing.Size(60, 30);
            this.cLabelDelWifi.TabIndex = 18;
            this.cLabelDelWifi.Text = "删除";
            this.cLabelDelWifi.Click += new System.EventHandler(this.cLabelDelWifi_Click);
            // 
            // cLabelAddWifi
            // 
            this.cLabelAddWifi.AutoSize = true;
            this.cLabelAddWifi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabelAddWifi.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cLabelAddWifi.Location = new System.Drawing.Point(187, 12);
            this.cLabelAddWifi.Name = "cLabelAddWifi";
            this.cLabelAddWifi.Size = new System.Drawing.Size(74, 29);
            this.cLabelAddWifi.TabIndex = 18;
            this.cLabelAddWifi.Text = "新增WI-FI";
            this.cLabelAddWifi.Click += new System.EventHandler(this.cLabelAddWifi_Click);
            // 
            // buttonDel
            // 
            this.buttonDel.AutoSize = true;
            this.buttonDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonDel.Location = new System.Drawing.Point(190, 82);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(190, 12);
            this.buttonDel.TabIndex = 18;
            this.buttonDel.Text = "取消";
            // 
            // buttonSure
            // 
            this.buttonSure.AutoSize = true;
            this.buttonSure.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSure.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSure.Location = new System.Drawing.Point(128, 82);
            this.buttonSure.Name = "buttonSure";
            this.buttonSure.Size = new System.Drawing.Size(29, 12);
            this.buttonSure.TabIndex = 18;
            this.buttonSure.Text = "确定";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 19;
            this.label1.Text = "触发方式：";
            // 
            // rbConn
            // 
            this.rbConn.AutoSize = true;
            this.rbConn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbConn.Location = new System.Drawing.Point(93, 18);
            this.rbConn.Name = "rbConn";
            this.rbConn.Size = new System.Drawing.Size(77, 16);
            this.rbConn.TabIndex = 20;
            this.rbConn.Text = "连接WI-FI";
            this.rbConn.UseVisualStyleBackColor = true;
            // 
            // rbDisConn
            // 
            this.rbDisConn.AutoSize = true;
            this.rbDisConn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbDisConn.Location = new System.Drawing.Point(190, 18);
            this.rbDisConn.Name = "rbDisConn";
            this.rbDisConn.Size = new System.Drawing.Size(77, 16);
            this.rbDisConn.TabIndex = 20;
            this.rbDisConn.Text = "断开WI-FI";
            this.rbDisConn.UseVisualStyleBackColor = true;
            // 
            // cbAnyWifi
            // 
            this.cbAnyWifi.AutoSize = true;
            this.cbAnyWifi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbAnyWifi.Location = new System.Drawing.Point(18, 65);
            this.cbAnyWifi.Name = "cbAnyWifi";
            this.cbAnyWifi.Size = new System.Drawing.Size(114, 16);
            this.cbAnyWifi.TabIndex = 19;
            this.cbAnyWifi.Text = "连接到任意WI-FI";
            this.cbAnyWifi.UseVisualStyleBackColor = true;
            // 
            // line1
            // 
            this.line1.Location = new System.Drawing.Point(14, 47);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(250, 1);
            this.line1.TabIndex = 19;
            // 
            // cWifiListSub1
            // 
            this.cWifiListSub1.Location = new System.Drawing.Point(8, 87);
            this.cWifiListSub1.Name = "cWifiListSub1";
            this.cWifiListSub1.Size = new System.Drawing.Size(282, 56);
            this.cWifiListSub1.TabIndex = 21;
            // 
            // FormAddTimerWiFi
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.line1);
            this.Controls.Add(this.cWifiListSub1);
            this.Controls.Add(this.cbAnyWifi);
            this.Controls.Add(this.rbDisConn);
            this.Controls.Add(this.rbConn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormAddTimerWiFi";
            this.Size = new System.Drawing.Size(300, 310);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CLabel buttonSure;
        private CLabel buttonDel;
        private System.Windows.Forms.Panel panelBottom;
        private CLabel cLabelAddWifi;
        private CLabel cLabelDelWifi;
        private CLabel cLabelAlt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbConn;
        private System.Windows.Forms.RadioButton rbDisConn;
        private System.Windows.Forms.CheckBox cbAnyWifi;
        private window.CWifiListSub cWifiListSub1;
        private System.Windows.Forms.Label line2;
        private System.Windows.Forms.Label line1;
    }
}
