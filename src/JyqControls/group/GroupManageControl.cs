/*
 * Shows a group's details: its name and ID, the current user's own name, duty and member type, an
 * admin row, and one row per member below that. setData fills the labels, stacks the rows from top
 * to bottom and sets the control's height to fit, reusing row controls between calls. The shortcut
 * button toggles the current team's isShowClass flag, reloads the main form's tag bar, saves
 * locally and sends the team to the server. The other button opens an external management page.
 * Button colors follow the settings' title color each time visibility changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using System.Linq;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls.group {
    public class GroupManageControl : System.Windows.Forms.UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelGroupId;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelMyName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelMyDuty;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelCkerkType;
        private System.Windows.Forms.Label labelLine;
        private CLabel buttonShortCutOpen;
        private CLabel buttonGroupManage;
        private GroupManageLineControl groupManageLineControl1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Member rows built by setData and kept across calls. They are reused by index, and rows
        /// past the current member count are hidden, not removed.
        /// </summary>
        List<GroupManageLineControl> m_listLines = new List<GroupManageLineControl>();

        public GroupManageControl() {
            this.InitializeComponent();
            this.labelLine.Hide();
            this.panel1.BackColor = Color.White;
            this.groupManageLineControl1.BackColor = Color.White;
            buttonShortCutOpen.Click += buttonShortCutOpen_Click;
            buttonShortCutOpen.setSelected(0, 12);
            buttonGroupManage.Click += buttonGroupManage_Click;
            buttonGroupManage.setSelected(0, 12);
            this.VisibleChanged += ctr_VisibleChanged;
            this.panel1.Font = new Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            CWidgetScale.scaleWidget(this, true, 3);
            // Applies the title color once now, because VisibleChanged has not fired yet during
            // construction.
            ctr_VisibleChanged(null, null);
        }

        /// <summary>
        /// 窗口创建或消失
        /// </summary>
        public void ctr_VisibleChanged(object sender, EventArgs arg) {
            Color c = ModelData.setting.getTitleBackCol(); //设置屏幕颜色
            buttonShortCutOpen.BackColor = c;
            buttonGroupManage.BackColor = c;
        }

        void buttonShortCutOpen_Click(object sender, EventArgs e) {
            CRetTeamDetail team = ModelData.modelGroupData.getCurTeam();
            // The limit check applies only when turning the shortcut on; turning it off is always
            // allowed. With a limit of 25, 20 characters already used by tags plus a 6-character
            // short name gives 26, which is refused.
            if (team.isShowClass == 0 && ModelData.getTagChaCunt() + team.shortName.Length > TagControl.sc_nCharMax) {
                FormFactory.showMsg(this, "开启失败，分类总数不能超过25个字！", null, 0, false);
                return;
            }
            team.isShowClass = team.isShowClass == 1 ? 0 : 1;
            updateBtnShortCut(team.isShowClass == 1);

			// After the flag flips and the button and tag bar update, the team is saved locally,
			// the save flag is set, and the team is sent to the server.
			ModelData.modelGroupData.saveToFile();
			ModelGroupData.s_bNoteSave = true;
			CRetTeamDetail.setDataToServ(ModelData.modelGroupData.getCurTeam());
        }

        public void updateBtnShortCut(bool bOpen) {
            buttonShortCutOpen.Text = bOpen ? "快捷关闭" : "快捷开启";
            // Reloads the main form's tag bar from the current tag list on every call, including
            // the initial one from setData.
            List<ModelTag> tags = ModelData.getTags();
            FormFactory.getMainForm().tagsControl.setData(tags);
        }

        void buttonGroupManage_Click(object sender, EventArgs e) {
			System.Diagnostics.Process.Start("https://web.notes.example/home/login?account="+ModelData.userConf.cRetUserInfo.account);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="dtoGroupManage"></param>
        public void setData(DtoGroupManage dtoGroupManage) {
            this.labelGroupName.Text = dtoGroupManage.groupName;
            this.labelGroupId.Text = dtoGroupManage.groupId;
            DtoClerk showClerk = dtoGroupManage.admin;
            // Ids are compared as strings. If the user is not the admin, their own record is
            // looked up among the clerks by id.
            if (ModelData.userConf.cRetUserInfo.userId != dtoGroupManage.admin.clerkId.ToString()) {
                showClerk = dtoGroupManage.clerks.Where(m => m.clerkId.ToString() == ModelData.userConf.cRetUserInfo.userId).FirstOrDefault();
            }
            this.labelMyName.Text = showClerk.clerkName;
            this.labelMyDuty.Text = showClerk.clerkDuty;
            this.labelCkerkType.Text = showClerk.clerkType;
            // The top row always shows the admin together with the creation time.
            this.groupManageLineControl1.setData(dtoGroupManage.admin, dtoGroupManage.tmCreate);
            updateBtnShortCut(dtoGroupManage.isShowClass == 1);
            // Each member adds a 5 px gap and then nLineHeight. For example, if the admin row ends
            // at 187, the first row sits at 192, the second at 237, and Height ends at 277.
            int nY = this.groupManageLineControl1.Location.Y + this.groupManageLineControl1.Height;
            int setY = 5;
            int count = dtoGroupManage.clerks.Count();
            for (int i = 0; i < count; i++) {
                nY += setY;
                // A row is created only when the index reaches the list's count, so rows are
                // appended in order. setTypeMem runs once per row because it shifts labels
                // relative to where they are. Reused rows keep the position they were given when
                // created.
                if (i == m_listLines.Count()) {
                    GroupManageLineControl line = new GroupManageLineControl();
                    line.Location = new Point(this.groupManageLineControl1.Location.X, nY);
                    line.Width = this.groupManageLineControl1.Width;
                    this.Controls.Add(line);
                    m_listLines.Add(line);
                    m_listLines[i].setTypeMem();
                }
                m_listLines[i].setData(dtoGroupManage.clerks[i]);
                nY += GroupManageLineControl.nLineHeight;
                m_listLines[i].Show();
            }
            
            //隐藏不需要的
            for (int i = count; i < m_listLines.Count; i++) {
                m_listLines[i].Hide();
            }
            // Height ends at the bottom of the last member row, or at the admin row's bottom when
            // there are no members.
            this.Height = nY;
        }

        protected override void OnResize(EventArgs e) {
            // Stretches the panel, the admin row and every member row to the control's width; the
            // separator is 10 px narrower.
            this.panel1.Width = this.Width;
            labelLine.Width = this.Width - 10;
            this.groupManageLineControl1.Width = this.Width;
            foreach (GroupManageLineControl line in m_listLines) {
                line.Width = this.Width;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.labelGroupName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelGroupId = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelMyName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelMyDuty = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelCkerkType = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonGroupManage = new CLabel();
            this.buttonShortCutOpen = new CLabel();
            this.groupManageLineControl1 = new jallaza.project.jyq.JyqControls.group.GroupManageLineControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "团签全称：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelGroupName
            // 
            this.labelGroupName.AutoSize = true;
            this.labelGroupName.Location = new System.Drawing.Point(68, 10);
            this.labelGroupName.Name = "labelGroupName";
            this.labelGroupName.Size = new System.Drawing.Size(53, 12);
            this.labelGroupName.TabIndex = 1;
            this.labelGroupName.Text = "团签名称";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "团签ID：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelGroupId
            // 
            this.labelGroupId.AutoSize = true;
            this.labelGroupId.Location = new System.Drawing.Point(68, 28);
            this.labelGroupId.Name = "labelGroupId";
            this.labelGroupId.Size = new System.Drawing.Size(53, 12);
            this.labelGroupId.TabIndex = 1;
            this.labelGroupId.Text = "团签名称";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "我的姓名：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMyName
            // 
            this.labelMyName.AutoSize = true;
            this.labelMyName.Location = new System.Drawing.Point(68, 46);
            this.labelMyName.Name = "labelMyName";
            this.labelMyName.Size = new System.Drawing.Size(53, 12);
            this.labelMyName.TabIndex = 1;
            this.labelMyName.Text = "团签名称";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 64);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "我的职务：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMyDuty
            // 
            this.labelMyDuty.AutoSize = true;
            this.labelMyDuty.Location = new System.Drawing.Point(68, 64);
            this.labelMyDuty.Name = "labelMyDuty";
            this.labelMyDuty.Size = new System.Drawing.Size(53, 12);
            this.labelMyDuty.TabIndex = 1;
            this.labelMyDuty.Text = "团签名称";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 82);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "成员类型：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelCkerkType
            // 
            this.labelCkerkType.AutoSize = true;
            this.labelCkerkType.Location = new System.Drawing.Point(68, 82);
            this.labelCkerkType.Name = "labelCkerkType";
            this.labelCkerkType.Size = new System.Drawing.Size(53, 12);
            this.labelCkerkType.TabIndex = 1;
            this.labelCkerkType.Text = "团签名称";
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.labelLine.Location = new System.Drawing.Point(-2, 102);
            this.labelLine.Name = "labelLine";
            this.labelLine.Size = new System.Drawing.Size(300, 1);
            this.labelLine.TabIndex = 0;
            this.labelLine.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelMyDuty);
            this.panel1.Controls.Add(this.labelCkerkType);
            this.panel1.Controls.Add(this.buttonGroupManage);
            this.panel1.Controls.Add(this.buttonShortCutOpen);
            this.panel1.Controls.Add(this.labelGroupName);
            this.panel1.Controls.Add(this.labelGroupId);
            this.panel1.Controls.Add(this.labelMyName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(290, 133);
            this.panel1.TabIndex = 3;
            // 
            // buttonGroupManage
            // 
            this.buttonGroupManage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonGroupManage.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonGroupManage.Location = new System.Drawing.Point(146, 103);
            this.buttonGroupManage.Name = "buttonGroupManage";
            this.buttonGroupManage.Size = new System.Drawing.Size(76, 23);
            this.buttonGroupManage.TabIndex = 0;
            this.buttonGroupManage.Text = "团签管理";
            // 
            // buttonShortCutOpen
            // 
            this.buttonShortCutOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonShortCutOpen.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonShortCutOpen.Location = new System.Drawing.Point(38, 103);
            this.buttonShortCutOpen.Name = "buttonShortCutOpen";
            this.buttonShortCutOpen.Size = new System.Drawing.Size(76, 23);
            this.buttonShortCutOpen.TabIndex = 0;
            this.buttonShortCutOpen.Text = "快捷开启";
            // 
            // groupManageLineControl1
            // 
            this.groupManageLineControl1.BackColor = System.Drawing.Color.Gray;
            this.groupManageLineControl1.Location = new System.Drawing.Point(5, 142);
            this.groupManageLineControl1.Name = "groupManageLineControl1";
            this.groupManageLineControl1.Size = new System.Drawing.Size(290, 45);
            this.groupManageLineControl1.TabIndex = 2;
            // 
            // GroupManageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupManageLineControl1);
            this.Controls.Add(this.labelLine);
            this.Name = "GroupManageControl";
            this.Size = new System.Drawing.Size(300, 384);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
