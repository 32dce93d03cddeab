namespace jallaza.project.jyq.JyqControls
{
    partial class GroupCompControl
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

        private void InitializeComponent()
        {
            this.panelFilter = new System.Windows.Forms.Panel();
            this.buttonAll = new CLabel();
            this.cbMember = new CComboBox();
            this.comboBox1 = new CComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_panelContainer.SuspendLayout();
            this.panelFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFilter
            // 
            this.panelFilter.Controls.Add(this.buttonAll);
            this.panelFilter.Controls.Add(this.cbMember);
            this.panelFilter.Controls.Add(this.comboBox1);
            this.panelFilter.Location = new System.Drawing.Point(6, 0);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(294, 42);
            this.panelFilter.TabIndex = 4;
            // 
            // buttonAll
            // 
            this.buttonAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAll.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonAll.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.buttonAll.Location = new System.Drawing.Point(2, 14);
            this.buttonAll.Name = "buttonAll";
            this.buttonAll.Size = new System.Drawing.Size(68, 25);
            this.buttonAll.TabIndex = 1;
            this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
            // 
            // cbMember
            // 
            this.cbMember.ForeColor = System.Drawing.Color.Black;
            this.cbMember.Location = new System.Drawing.Point(76, 14);
            this.cbMember.Name = "cbMember";
            this.cbMember.SelectedText = "";
            this.cbMember.SelectedValue = "";
            this.cbMember.Size = new System.Drawing.Size(108, 25);
            this.cbMember.TabIndex = 2;
            // 
            // comboBox1
            // 
            this.comboBox1.ForeColor = System.Drawing.Color.Black;
            this.comboBox1.Location = new System.Drawing.Point(190, 14);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedText = "";
            this.comboBox1.SelectedValue = "";
            this.comboBox1.Size = new System.Drawing.Size(100, 25);
            this.comboBox1.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 45);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(294, 555);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // GroupCompControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelFilter);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GroupCompControl";
            this.Size = new System.Drawing.Size(300, 600);
            this.m_panelContainer.ResumeLayout(false);
            this.panelFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CLabel buttonAll;
        private CComboBox comboBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelFilter;
        private CComboBox cbMember;
    }
}
