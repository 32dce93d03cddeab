/*
 * Collects one new saved Wi-Fi entry, either the currently connected network or a name typed by
 * hand, each paired with a custom alias. init picks the mode from the current connection and
 * ModelData.wifiData. Confirm checks that both fields are filled and unique and reports problems
 * through FormFactory.showMsg. When they pass, it raises eventAddWifi with (alias, network name)
 * and hides. Cancel hides and raises eventClose, and the owner subscribes to both events.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls.window;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class FormAddWifi : UserControl
    {
        public event Action<string, string> eventAddWifi;
        public event Action eventClose;

        public FormAddWifi()
        {
            InitializeComponent();

            this.VisibleChanged += new System.EventHandler(ctr_VisibleChanged);

            
            buttonSure.setSelected(0, 12);
            buttonDel.setSelected(0, 12);

            setTips();
            ctr_VisibleChanged(null, null);


            // One handler is enough because the two radio buttons share a parent and uncheck each
            // other, so this one's CheckedChanged fires on every switch.
            radioCurWifi.CheckedChanged += new EventHandler(radio_CheckedChanged);

            CWidgetScale.scaleWidget(this, true, 3);
        }

        void setTips()
        {
            tbAliasCur.setTip("自定义名称");
            tbAliasNew.setTip("自定义名称");
            tbWifiNew.setTip("输入Wi-Fi名称");
        }

        /// <summary>
        /// Current-network mode is chosen and enabled only when a network is connected and its name
        /// is not already saved, compared with surrounding spaces trimmed. For example, if "Home"
        /// is connected and already saved, typed-name mode is used and the current option is greyed
        /// out.
        /// </summary>
        public void init()
        {
            string strWifiConn = CAlarmWifi.wifiConn.profileName;
            bool bFocusCur = !string.IsNullOrEmpty(strWifiConn);

            if (!string.IsNullOrEmpty(strWifiConn))
            {
                labelWifiCur.Text = strWifiConn;
                if (ModelData.wifiData.data.Where(m => m.name.Trim() == strWifiConn.Trim()).Count() > 0)
                    bFocusCur = false;
                tbAliasCur.Focus();
            }
            else
            {
                tbWifiNew.Focus();
            }
            radioCurWifi.Checked = bFocusCur;
            radioCurWifi.Enabled = bFocusCur;

            radioInputWifi.Checked = !bFocusCur;
            // Called directly to set which inputs are enabled, since CheckedChanged may not fire
            // when the checked state stays the same.
            radio_CheckedChanged(null, null);

            setTips();
        }

        void radio_CheckedChanged(object sender, EventArgs e)
        {
            tbAliasCur.Enabled = radioCurWifi.Checked;
            tbAliasNew.Enabled = radioInputWifi.Checked;
            tbWifiNew.Enabled = radioInputWifi.Checked;

        }

        /// <summary>
        /// The alias and network name come from the active mode's fields. A duplicate is matched
        /// after trimming, on the name field for the network and the alias field for the alias.
        /// </summary>
        void buttonSure_Click(object sender, EventArgs e)
        {
            string name = radioCurWifi.Checked ? tbAliasCur.Text : tbAliasNew.Text;
            string wifi = radioCurWifi.Checked ? labelWifiCur.Text : tbWifiNew.Text;
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(wifi))
            {
                bool bWifi = ModelData.wifiData.data.Where(m => m.name.Trim() == wifi.Trim()).Count() == 0;
                bool bAlias = ModelData.wifiData.data.Where(m => m.alias.Trim() == name.Trim()).Count() == 0;

                if (!bWifi || !bAlias)
                {
                    // If the alias is unique, the duplicate must be the network name. In
                    // typed-name mode, focus then goes to the field at fault.
                    string strErr = bAlias ? "wifi名称" : "自定义名称";
                    strErr += "已经存在！";
                    FormFactory.showMsg(FormFactory.s_FormAddTimer, strErr, null, 0, false);
                    if (radioInputWifi.Checked)
                    {
                        if (bAlias)
                        {
                            tbWifiNew.Focus();
                        }
                        else
                        {
                            tbAliasNew.Focus();
                        }
                    }
                    else
                    {
                        tbAliasCur.Focus();
                    }
                    return;
                }

                eventAddWifi(name, wifi);
                this.Hide();
            }
            else
            {
                // The message names the mode and the field that is empty. When both are empty, it
                // reports the network name.
                string strErr = radioCurWifi.Checked ? "当前" : "新增";
                strErr += "Wi-Fi的";
                strErr += !string.IsNullOrEmpty(wifi) ? "自定义名称" : "Wi-Fi名称";

                strErr += "不能为空";

                FormFactory.showMsg(FormFactory.s_FormAddTimer, strErr, null, 0, false);
            }
        }

        void buttonDel_Click(object sender, EventArgs e)
        {
            this.Hide();
            if (eventClose != null)
                eventClose();
        }

        public void ctr_VisibleChanged(object sender, EventArgs arg)
        {
            buttonSure.BackColor = ModelData.setting.getTitleBackCol();
            buttonDel.BackColor = ModelData.setting.getTitleBackCol();
        }

        /// <summary>
        /// Empties only the alias and typed-name inputs; the current-network label is set by init.
        /// </summary>
        public void clear()
        {
            tbAliasCur.Text = string.Empty;
            tbAliasNew.Text = string.Empty;
            tbWifiNew.Text = string.Empty;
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
            this.tbAliasCur = new jallaza.project.jyq.JyqControls.CInput();
            this.radioCurWifi = new System.Windows.Forms.RadioButton();
            this.labelWifiCur = new System.Windows.Forms.Label();
            this.radioInputWifi = new System.Windows.Forms.RadioButton();
            this.tbWifiNew = new jallaza.project.jyq.JyqControls.CInput();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonDel = new jallaza.project.jyq.JyqControls.CLabel();
            this.buttonSure = new jallaza.project.jyq.JyqControls.CLabel();
            this.tbAliasNew = new jallaza.project.jyq.JyqControls.CInput();
            this.SuspendLayout();
            // 
            // tbAliasCur
            // 
            this.tbAliasCur.Location = new System.Drawing.Point(28, 38);
            this.tbAliasCur.Multiline = false;
            this.tbAliasCur.Name = "tbAliasCur";
            this.tbAliasCur.Size = new System.Drawing.Size(226, 21);
            this.tbAliasCur.TabIndex = 1;
            // 
            // radioCurWifi
            // 
            this.radioCurWifi.AutoSize = true;
            this.radioCurWifi.Location = new System.Drawing.Point(14, 10);
            this.radioCurWifi.Name = "radioCurWifi";
            this.radioCurWifi.Size = new System.Drawing.Size(101, 16);
            this.radioCurWifi.TabIndex = 2;
            this.radioCurWifi.TabStop = true;
            this.radioCurWifi.Text = "当前连接Wi-Fi";
            this.radioCurWifi.UseVisualStyleBackColor = true;
            // 
            // labelWifiCur
            // 
            this.labelWifiCur.AutoSize = true;
            this.labelWifiCur.Location = new System.Drawing.Point(131, 12);
            this.labelWifiCur.Name = "labelWifiCur";
            this.labelWifiCur.Size = new System.Drawing.Size(17, 12);
            this.labelWifiCur.TabIndex = 0;
            this.labelWifiCur.Text = "无";
            // 
            // radioInputWifi
            // 
            this.radioInputWifi.AutoSize = true;
            this.radioInputWifi.Location = new System.Drawing.Point(14, 72);
            this.radioInputWifi.Name = "radioInputWifi";
            this.radioInputWifi.Size = new System.Drawing.Size(113, 16);
            this.radioInputWifi.TabIndex = 2;
            this.radioInputWifi.TabStop = true;
            this.radioInputWifi.Text = "按名称新增Wi-Fi";
            this.radioInputWifi.UseVisualStyleBackColor = true;
            // 
            // tbWifiNew
            // 
            this.tbWifiNew.Location = new System.Drawing.Point(28, 103);
            this.tbWifiNew.Multiline = false;
            this.tbWifiNew.Name = "tbWifiNew";
            this.tbWifiNew.Size = new System.Drawing.Size(226, 21);
            this.tbWifiNew.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 8F);
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(26, 138);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(217, 11);
            this.label4.TabIndex = 0;
            this.label4.Text = "必须输入Wi-Fi的全部名称，要求完全匹配!";
            // 
            // buttonDel
            // 
            this.buttonDel.AutoSize = true;
            this.buttonDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonDel.Location = new System.Drawing.Point(181, 219);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(60, 30);
            this.buttonDel.TabIndex = 19;
            this.buttonDel.Text = "取消";
            this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
            // 
            // buttonSure
            // 
            this.buttonSure.AutoSize = true;
            this.buttonSure.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSure.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSure.Location = new System.Drawing.Point(102, 219);
            this.buttonSure.Name = "buttonSure";
            this.buttonSure.Size = new System.Drawing.Size(60, 30);
            this.buttonSure.TabIndex = 20;
            this.buttonSure.Text = "确定";
            this.buttonSure.Click += new System.EventHandler(this.buttonSure_Click);
            // 
            // tbAliasNew
            // 
            this.tbAliasNew.Location = new System.Drawing.Point(28, 168);
            this.tbAliasNew.Multiline = false;
            this.tbAliasNew.Name = "tbAliasNew";
            this.tbAliasNew.Size = new System.Drawing.Size(226, 21);
            this.tbAliasNew.TabIndex = 1;
            // 
            // FormAddWifi
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.buttonDel);
            this.Controls.Add(this.buttonSure);
            this.Controls.Add(this.radioInputWifi);
            this.Controls.Add(this.radioCurWifi);
            this.Controls.Add(this.tbAliasNew);
            this.Controls.Add(this.tbWifiNew);
            this.Controls.Add(this.tbAliasCur);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelWifiCur);
            this.Name = "FormAddWifi";
            this.Size = new System.Drawing.Size(307, 287);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CInput tbAliasCur;
        private System.Windows.Forms.RadioButton radioCurWifi;
        private System.Windows.Forms.Label labelWifiCur;
        private System.Windows.Forms.RadioButton radioInputWifi;
        private CInput tbWifiNew;
        private System.Windows.Forms.Label label4;
        private CLabel buttonDel;
        private CLabel buttonSure;
        private CInput tbAliasNew;
    }
}
