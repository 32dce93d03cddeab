namespace jallaza.project.jyq.JyqControls.group
{
    public partial class GroupMenuItemControl : System.Windows.Forms.UserControl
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
            pictureBox1 = new System.Windows.Forms.PictureBox();
            labelTeamName = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            labelTeamId = new System.Windows.Forms.Label();
            labelLine = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new System.Drawing.Point(15, 1);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(50, 25);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // labelTeamName
            // 
            labelTeamName.AutoSize = true;
            labelTeamName.Location = new System.Drawing.Point(73, 2);
            labelTeamName.Name = "labelTeamName";
            labelTeamName.Size = new System.Drawing.Size(41, 12);
            labelTeamName.TabIndex = 1;
            labelTeamName.Text = "label1";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(74, 13);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(53, 12);
            label2.TabIndex = 1;
            label2.Text = "团签ID：";
            // 
            // labelTeamId
            // 
            labelTeamId.AutoSize = true;
            labelTeamId.Location = new System.Drawing.Point(123, 13);
            labelTeamId.Name = "labelTeamId";
            labelTeamId.Size = new System.Drawing.Size(41, 12);
            labelTeamId.TabIndex = 1;
            labelTeamId.Text = "label1";
            // 
            // labelLine
            // 
            labelLine.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            labelLine.Location = new System.Drawing.Point(15, 27);
            labelLine.Name = "labelLine";
            labelLine.Size = new System.Drawing.Size(150, 1);
            labelLine.TabIndex = 1;
            // 
            // GroupMenuItemControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(labelLine);
            Controls.Add(labelTeamId);
            Controls.Add(label2);
            Controls.Add(labelTeamName);
            Controls.Add(pictureBox1);
            Name = "GroupMenuItemControl";
            Size = new System.Drawing.Size(211, 28);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelTeamName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelTeamId;
        private System.Windows.Forms.Label labelLine;
    }
}
