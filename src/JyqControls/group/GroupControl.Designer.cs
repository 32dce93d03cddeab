namespace jallaza.project.jyq.JyqControls.group
{
    partial class GroupControl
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

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.labelClaim = new System.Windows.Forms.Label();
            this.tabBarControl1 = new TabBarControl();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.labelEdgeRight = new System.Windows.Forms.Label();
            this.labelEdgeBottom = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelOnLine = new CGroupLabelUserStatus();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(83, 10);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(41, 12);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "实验室";
            // 
            // labelClaim
            // 
            this.labelClaim.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelClaim.Location = new System.Drawing.Point(83, 32);
            this.labelClaim.Name = "labelClaim";
            this.labelClaim.Size = new System.Drawing.Size(214, 14);
            this.labelClaim.TabIndex = 0;
            this.labelClaim.Text = "仅用于本实验室工作安排调度使用，其他内容禁入";
            // 
            // tabBarControl1
            // 
            this.tabBarControl1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tabBarControl1.Location = new System.Drawing.Point(6, 48);
            this.tabBarControl1.Name = "tabBarControl1";
            this.tabBarControl1.Size = new System.Drawing.Size(271, 37);
            this.tabBarControl1.TabIndex = 1;
            // 
            // panelContainer
            // 
            this.panelContainer.AutoScroll = true;
            this.panelContainer.Location = new System.Drawing.Point(0, 84);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(300, 351);
            this.panelContainer.TabIndex = 2;
            // 
            // labelEdgeRight
            // 
            this.labelEdgeRight.Location = new System.Drawing.Point(225, -54);
            this.labelEdgeRight.Name = "labelEdgeRight";
            this.labelEdgeRight.Size = new System.Drawing.Size(10, 292);
            this.labelEdgeRight.TabIndex = 0;
            // 
            // labelEdgeBottom
            // 
            this.labelEdgeBottom.Location = new System.Drawing.Point(21, -42);
            this.labelEdgeBottom.Name = "labelEdgeBottom";
            this.labelEdgeBottom.Size = new System.Drawing.Size(256, 47);
            this.labelEdgeBottom.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(6, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(72, 36);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabBarControl1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.labelOnLine);
            this.panel1.Controls.Add(this.labelName);
            this.panel1.Controls.Add(this.labelClaim);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 80);
            this.panel1.TabIndex = 4;
            // 
            // labelOnLine
            // 
            this.labelOnLine.Font = new System.Drawing.Font("微软雅黑", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelOnLine.Location = new System.Drawing.Point(219, 6);
            this.labelOnLine.Name = "labelOnLine";
            this.labelOnLine.Size = new System.Drawing.Size(78, 16);
            this.labelOnLine.TabIndex = 0;
            this.labelOnLine.Text = "在线1";
            this.labelOnLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelEdgeBottom);
            this.Controls.Add(this.labelEdgeRight);
            this.Controls.Add(this.panelContainer);
            this.Name = "GroupControl";
            this.Size = new System.Drawing.Size(300, 557);
            this.panelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelClaim;
        private TabBarControl tabBarControl1;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.Label labelEdgeRight;
        private System.Windows.Forms.Label labelEdgeBottom;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private CGroupLabelUserStatus labelOnLine;
    }
}
