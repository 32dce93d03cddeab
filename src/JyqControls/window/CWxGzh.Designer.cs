namespace jallaza.project.jyq.JyqControls.window
{
    partial class CWxGzh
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
            this.labelImg = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.cLabel1 = new jallaza.project.jyq.JyqControls.CLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelImg
            // 
            this.labelImg.Location = new System.Drawing.Point(50, 14);
            this.labelImg.Name = "labelImg";
            this.labelImg.Size = new System.Drawing.Size(145, 146);
            this.labelImg.TabIndex = 0;
            // 
            // labelText
            // 
            this.labelText.BackColor = System.Drawing.Color.Transparent;
            this.labelText.Font = new System.Drawing.Font("宋体", 9F);
            this.labelText.Location = new System.Drawing.Point(48, 171);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(148, 27);
            this.labelText.TabIndex = 1;
            this.labelText.Text = "微信扫一扫关注敬业签";
            this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cLabel1
            // 
            this.cLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabel1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cLabel1.Location = new System.Drawing.Point(89, 223);
            this.cLabel1.Name = "cLabel1";
            this.cLabel1.Size = new System.Drawing.Size(65, 23);
            this.cLabel1.TabIndex = 2;
            this.cLabel1.Text = "关闭";
            this.cLabel1.Click += new System.EventHandler(this.cLabel1_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F);
            this.label1.Location = new System.Drawing.Point(48, 193);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "绑定微信提醒";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CWxGzh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cLabel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelImg);
            this.Name = "CWxGzh";
            this.Size = new System.Drawing.Size(245, 260);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelImg;
        private System.Windows.Forms.Label labelText;
        private jallaza.project.jyq.JyqControls.CLabel cLabel1;
        private System.Windows.Forms.Label label1;
    }
}
