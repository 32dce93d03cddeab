namespace jallaza.project.jyq.JyqControls.group
{
    public partial class GroupMenuControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            cLabelCreateTeam = new CLabel();
            cLabelAddTeam = new CLabel();
            SuspendLayout();
            // 
            // cLabelCreateTeam
            // 
            cLabelCreateTeam.Cursor = System.Windows.Forms.Cursors.Hand;
            cLabelCreateTeam.DialogResult = System.Windows.Forms.DialogResult.None;
            cLabelCreateTeam.Location = new System.Drawing.Point(92, 14);
            cLabelCreateTeam.Name = "cLabelCreateTeam";
            cLabelCreateTeam.Size = new System.Drawing.Size(72, 18);
            cLabelCreateTeam.TabIndex = 0;
            cLabelCreateTeam.Text = "新建团签";
            // 
            // cLabelAddTeam
            // 
            cLabelAddTeam.Cursor = System.Windows.Forms.Cursors.Hand;
            cLabelAddTeam.DialogResult = System.Windows.Forms.DialogResult.None;
            cLabelAddTeam.Location = new System.Drawing.Point(17, 14);
            cLabelAddTeam.Name = "cLabelAddTeam";
            cLabelAddTeam.Size = new System.Drawing.Size(71, 18);
            cLabelAddTeam.TabIndex = 0;
            cLabelAddTeam.Text = "加入团签";
            // 
            // GroupMenuControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(cLabelCreateTeam);
            Controls.Add(cLabelAddTeam);
            Name = "GroupMenuControl";
            Size = new System.Drawing.Size(180, 48);
            ResumeLayout(false);
        }

        private CLabel cLabelAddTeam;
        private CLabel cLabelCreateTeam;

        #endregion
    }
}
