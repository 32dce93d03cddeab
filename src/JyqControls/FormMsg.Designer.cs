namespace jallaza.project.jyq.JyqControls
{
    partial class FormMsg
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cLabel1 = new CLabel();
            this.cLabelQuit = new CLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 57);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(-17, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(297, 45);
            this.label2.TabIndex = 0;
            // 
            // cLabel1
            // 
            this.cLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabel1.Location = new System.Drawing.Point(69, 60);
            this.cLabel1.Name = "cLabel1";
            this.cLabel1.Size = new System.Drawing.Size(54, 28);
            this.cLabel1.TabIndex = 1;
            this.cLabel1.Text = "确定";
            this.cLabel1.Click += new System.EventHandler(this.cLabel1_Click);
            // 
            // cLabelQuit
            // 
            this.cLabelQuit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabelQuit.Location = new System.Drawing.Point(172, 60);
            this.cLabelQuit.Name = "cLabelQuit";
            this.cLabelQuit.Size = new System.Drawing.Size(54, 28);
            this.cLabelQuit.TabIndex = 1;
            this.cLabelQuit.Text = "取消";
            this.cLabelQuit.Click += new System.EventHandler(this.cLabelQuit_Click);
            // 
            // FormMsg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cLabelQuit);
            this.Controls.Add(this.cLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FormMsg";
            this.Size = new System.Drawing.Size(217, 103);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private CLabel cLabel1;
        private CLabel cLabelQuit;
    }
}
