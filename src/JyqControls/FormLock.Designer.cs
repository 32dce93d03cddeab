namespace jallaza.project.jyq.JyqControls
{
    partial class FormLock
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
         this.panel1 = new System.Windows.Forms.Panel();
         this.label1 = new System.Windows.Forms.Label();
         this.buttonForgetPwd = new jallaza.project.jyq.JyqControls.CLabel();
         this.buttonUnLock = new jallaza.project.jyq.JyqControls.CLabel();
         this.cInput1 = new jallaza.project.jyq.JyqControls.CInput();
         this.cLabelLogout = new jallaza.project.jyq.JyqControls.CLabel();
         this.m_panelContainer.SuspendLayout();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.cLabelLogout);
         this.panel1.Controls.Add(this.buttonForgetPwd);
         this.panel1.Controls.Add(this.buttonUnLock);
         this.panel1.Controls.Add(this.cInput1);
         this.panel1.Location = new System.Drawing.Point(3, 62);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(297, 181);
         this.panel1.TabIndex = 0;
         // 
         // label1
         // 
         this.label1.Image = global::jallaza.project.jyq.Properties.Resources.lockbg;
         this.label1.Location = new System.Drawing.Point(91, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(100, 67);
         this.label1.TabIndex = 2;
         // 
         // buttonForgetPwd
         // 
         this.buttonForgetPwd.Cursor = System.Windows.Forms.Cursors.Hand;
         this.buttonForgetPwd.DialogResult = System.Windows.Forms.DialogResult.None;
         this.buttonForgetPwd.Location = new System.Drawing.Point(35, 134);
         this.buttonForgetPwd.Name = "buttonForgetPwd";
         this.buttonForgetPwd.Size = new System.Drawing.Size(75, 23);
         this.buttonForgetPwd.TabIndex = 1;
         this.buttonForgetPwd.Text = "忘记密码";
         // 
         // buttonUnLock
         // 
         this.buttonUnLock.Cursor = System.Windows.Forms.Cursors.Hand;
         this.buttonUnLock.DialogResult = System.Windows.Forms.DialogResult.None;
         this.buttonUnLock.Location = new System.Drawing.Point(197, 96);
         this.buttonUnLock.Name = "buttonUnLock";
         this.buttonUnLock.Size = new System.Drawing.Size(75, 23);
         this.buttonUnLock.TabIndex = 1;
         this.buttonUnLock.Text = "解锁";
         this.buttonUnLock.Click += new System.EventHandler(this.buttonUnLock_Click);
         // 
         // cInput1
         // 
         this.cInput1.Location = new System.Drawing.Point(47, 96);
         this.cInput1.Multiline = false;
         this.cInput1.Name = "cInput1";
         this.cInput1.Size = new System.Drawing.Size(144, 25);
         this.cInput1.TabIndex = 0;
         // 
         // cLabelLogout
         // 
         this.cLabelLogout.Cursor = System.Windows.Forms.Cursors.Hand;
         this.cLabelLogout.DialogResult = System.Windows.Forms.DialogResult.None;
         this.cLabelLogout.Location = new System.Drawing.Point(129, 134);
         this.cLabelLogout.Name = "cLabelLogout";
         this.cLabelLogout.Size = new System.Drawing.Size(75, 23);
         this.cLabelLogout.TabIndex = 1;
         this.cLabelLogout.Text = "退出登录";
         this.cLabelLogout.Click += new System.EventHandler(this.cLabelLogout_Click);
         // 
         // FormLock
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         this.Controls.Add(this.panel1);
         this.Name = "FormLock";
         this.Size = new System.Drawing.Size(300, 400);
         this.m_panelContainer.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private CLabel buttonForgetPwd;
        private CLabel buttonUnLock;
        private CInput cInput1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer m_timer;
        private CLabel cLabelLogout;
    }
}
