namespace jallaza.project.jyq.JyqControls
{
    partial class FormAddTimer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelDtEnd = new System.Windows.Forms.Label();
            this.radioGregorian = new System.Windows.Forms.RadioButton();
            this.radioLunar = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.radioEveComm = new System.Windows.Forms.CheckBox();
            this.buttonDel = new CLabel();
            this.labelEveType = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbClassify = new CComboBox();
            this.buttonSure = new CLabel();
            this.dtCtrEnd = new CDTPicker();
            this.label3 = new System.Windows.Forms.Label();
            this.panelRepeat = new System.Windows.Forms.Panel();
            this.textBoxRepeatInterval = new System.Windows.Forms.TextBox();
            this.labelRepeatSuffix = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelWifi = new System.Windows.Forms.Label();
            this.labelFontColor = new System.Windows.Forms.Label();
            this.cbRepeat = new CComboBox();
            this.dtCtrStart = new CDTPicker();
            this.panelBottom.SuspendLayout();
            this.panelRepeat.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "日期类型：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "提醒时间：";
            // 
            // labelDtEnd
            // 
            this.labelDtEnd.AutoSize = true;
            this.labelDtEnd.Location = new System.Drawing.Point(12, 12);
            this.labelDtEnd.Name = "labelDtEnd";
            this.labelDtEnd.Size = new System.Drawing.Size(65, 12);
            this.labelDtEnd.TabIndex = 7;
            this.labelDtEnd.Text = "结束时间：";
            // 
            // radioGregorian
            // 
            this.radioGregorian.AutoSize = true;
            this.radioGregorian.BackColor = System.Drawing.Color.Transparent;
            this.radioGregorian.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioGregorian.Location = new System.Drawing.Point(92, 51);
            this.radioGregorian.Name = "radioGregorian";
            this.radioGregorian.Size = new System.Drawing.Size(47, 16);
            this.radioGregorian.TabIndex = 10;
            this.radioGregorian.Text = "公历";
            this.radioGregorian.UseVisualStyleBackColor = false;
            this.radioGregorian.CheckedChanged += new System.EventHandler(this.radioGregorian_CheckedChanged);
            // 
            // radioLunar
            // 
            this.radioLunar.AutoSize = true;
            this.radioLunar.BackColor = System.Drawing.Color.Transparent;
            this.radioLunar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioLunar.Location = new System.Drawing.Point(176, 51);
            this.radioLunar.Name = "radioLunar";
            this.radioLunar.Size = new System.Drawing.Size(47, 16);
            this.radioLunar.TabIndex = 11;
            this.radioLunar.Text = "农历";
            this.radioLunar.UseVisualStyleBackColor = false;
            this.radioLunar.CheckedChanged += new System.EventHandler(this.radioLunar_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label5.Font = new System.Drawing.Font("宋体", 10F);
            this.label5.Location = new System.Drawing.Point(1, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 30);
            this.label5.TabIndex = 4;
            this.label5.Text = "指定日期";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.radioEveComm);
            this.panelBottom.Controls.Add(this.buttonDel);
            this.panelBottom.Controls.Add(this.labelEveType);
            this.panelBottom.Controls.Add(this.label8);
            this.panelBottom.Controls.Add(this.cbClassify);
            this.panelBottom.Controls.Add(this.labelDtEnd);
            this.panelBottom.Controls.Add(this.buttonSure);
            this.panelBottom.Controls.Add(this.dtCtrEnd);
            this.panelBottom.Location = new System.Drawing.Point(3, 148);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(274, 174);
            this.panelBottom.TabIndex = 19;
            // 
            // radioEveComm
            // 
            this.radioEveComm.AutoSize = true;
            this.radioEveComm.BackColor = System.Drawing.Color.Transparent;
            this.radioEveComm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioEveComm.Location = new System.Drawing.Point(91, 46);
            this.radioEveComm.Name = "radioEveComm";
            this.radioEveComm.Size = new System.Drawing.Size(72, 16);
            this.radioEveComm.TabIndex = 22;
            this.radioEveComm.Text = "普通事件";
            this.radioEveComm.UseVisualStyleBackColor = false;
            this.radioEveComm.CheckedChanged += new System.EventHandler(this.radioUrgent_CheckedChanged);
            // 
            // buttonDel
            // 
            this.buttonDel.AutoSize = true;
            this.buttonDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonDel.Location = new System.Drawing.Point(190, 135);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(29, 12);
            this.buttonDel.TabIndex = 18;
            this.buttonDel.Text = "取消";
            // 
            // labelEveType
            // 
            this.labelEveType.AutoSize = true;
            this.labelEveType.Location = new System.Drawing.Point(12, 48);
            this.labelEveType.Name = "labelEveType";
            this.labelEveType.Size = new System.Drawing.Size(65, 12);
            this.labelEveType.TabIndex = 7;
            this.labelEveType.Text = "重要事项：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 86);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 7;
            this.label8.Text = "移动分类：";
            // 
            // cbClassify
            // 
            this.cbClassify.ForeColor = System.Drawing.Color.Black;
            this.cbClassify.Location = new System.Drawing.Point(92, 79);
            this.cbClassify.Name = "cbClassify";
            this.cbClassify.SelectedText = "";
            this.cbClassify.SelectedValue = "";
            this.cbClassify.Size = new System.Drawing.Size(156, 25);
            this.cbClassify.TabIndex = 21;
            // 
            // buttonSure
            // 
            this.buttonSure.AutoSize = true;
            this.buttonSure.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSure.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSure.Location = new System.Drawing.Point(128, 135);
            this.buttonSure.Name = "buttonSure";
            this.buttonSure.Size = new System.Drawing.Size(29, 12);
            this.buttonSure.TabIndex = 18;
            this.buttonSure.Text = "确定";
            // 
            // dtCtrEnd
            // 
            this.dtCtrEnd.Dt = new System.DateTime(((long)(0)));
            this.dtCtrEnd.Location = new System.Drawing.Point(89, 7);
            this.dtCtrEnd.Name = "dtCtrEnd";
            this.dtCtrEnd.Size = new System.Drawing.Size(158, 21);
            this.dtCtrEnd.TabIndex = 17;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "重复提醒：";
            // 
            // panelRepeat
            // 
            this.panelRepeat.Controls.Add(this.textBoxRepeatInterval);
            this.panelRepeat.Controls.Add(this.labelRepeatSuffix);
            this.panelRepeat.Controls.Add(this.label6);
            this.panelRepeat.Location = new System.Drawing.Point(172, 108);
            this.panelRepeat.Name = "panelRepeat";
            this.panelRepeat.Size = new System.Drawing.Size(94, 31);
            this.panelRepeat.TabIndex = 22;
            // 
            // textBoxRepeatInterval
            // 
            this.textBoxRepeatInterval.Location = new System.Drawing.Point(23, 6);
            this.textBoxRepeatInterval.Name = "textBoxRepeatInterval";
            this.textBoxRepeatInterval.Size = new System.Drawing.Size(28, 21);
            this.textBoxRepeatInterval.TabIndex = 1;
            // 
            // labelRepeatSuffix
            // 
            this.labelRepeatSuffix.AutoSize = true;
            this.labelRepeatSuffix.Location = new System.Drawing.Point(62, 10);
            this.labelRepeatSuffix.Name = "labelRepeatSuffix";
            this.labelRepeatSuffix.Size = new System.Drawing.Size(17, 12);
            this.labelRepeatSuffix.TabIndex = 0;
            this.labelRepeatSuffix.Text = "每";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(17, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "每";
            // 
            // labelWifi
            // 
            this.labelWifi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelWifi.Font = new System.Drawing.Font("宋体", 10F);
            this.labelWifi.Location = new System.Drawing.Point(97, 5);
            this.labelWifi.Name = "labelWifi";
            this.labelWifi.Size = new System.Drawing.Size(90, 30);
            this.labelWifi.TabIndex = 4;
            this.labelWifi.Text = "连接WiFi";
            this.labelWifi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWifi.Click += new System.EventHandler(this.labelWifi_Click);
            // 
            // labelFontColor
            // 
            this.labelFontColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelFontColor.Font = new System.Drawing.Font("宋体", 10F);
            this.labelFontColor.Location = new System.Drawing.Point(190, 5);
            this.labelFontColor.Name = "labelFontColor";
            this.labelFontColor.Size = new System.Drawing.Size(90, 30);
            this.labelFontColor.TabIndex = 4;
            this.labelFontColor.Text = "文字颜色";
            this.labelFontColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelFontColor.Click += new System.EventHandler(this.labelFontColor_Click);
            // 
            // cbRepeat
            // 
            this.cbRepeat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbRepeat.ForeColor = System.Drawing.Color.Black;
            this.cbRepeat.Location = new System.Drawing.Point(94, 115);
            this.cbRepeat.Name = "cbRepeat";
            this.cbRepeat.SelectedText = "";
            this.cbRepeat.SelectedValue = "";
            this.cbRepeat.Size = new System.Drawing.Size(74, 20);
            this.cbRepeat.TabIndex = 21;
            // 
            // dtCtrStart
            // 
            this.dtCtrStart.Dt = new System.DateTime(((long)(0)));
            this.dtCtrStart.Location = new System.Drawing.Point(92, 81);
            this.dtCtrStart.Name = "dtCtrStart";
            this.dtCtrStart.Size = new System.Drawing.Size(158, 21);
            this.dtCtrStart.TabIndex = 17;
            // 
            // FormAddTimer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.panelRepeat);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbRepeat);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.dtCtrStart);
            this.Controls.Add(this.radioLunar);
            this.Controls.Add(this.radioGregorian);
            this.Controls.Add(this.labelFontColor);
            this.Controls.Add(this.labelWifi);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FormAddTimer";
            this.Size = new System.Drawing.Size(280, 357);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelRepeat.ResumeLayout(false);
            this.panelRepeat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelDtEnd;
        private System.Windows.Forms.RadioButton radioGregorian;
        private System.Windows.Forms.RadioButton radioLunar;
        private CDTPicker dtCtrStart;
        private CDTPicker dtCtrEnd;
        private System.Windows.Forms.Label label5;
        private CLabel buttonSure;
        private CLabel buttonDel;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label label3;
        private CComboBox cbRepeat;
        private System.Windows.Forms.Panel panelRepeat;
        private System.Windows.Forms.TextBox textBoxRepeatInterval;
        private System.Windows.Forms.Label labelRepeatSuffix;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelWifi;
        private System.Windows.Forms.Label label8;
        private CComboBox cbClassify;
        private System.Windows.Forms.CheckBox radioEveComm;
        private System.Windows.Forms.Label labelEveType;
        private System.Windows.Forms.Label labelFontColor;
    }
}
