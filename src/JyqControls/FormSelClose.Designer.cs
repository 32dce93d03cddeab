namespace jallaza.project.jyq.JyqControls
{
    partial class FormSelClose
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
            this.buttonMini = new CLabel();
            this.buttonClose = new CLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(18, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "请选择以下操作：";
            // 
            // buttonMini
            // 
            this.buttonMini.Location = new System.Drawing.Point(44, 73);
            this.buttonMini.Name = "buttonMini";
            this.buttonMini.Size = new System.Drawing.Size(75, 30);
            this.buttonMini.TabIndex = 1;
            this.buttonMini.Text = "最小化";
            this.buttonMini.Click += new System.EventHandler(this.buttonMini_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(139, 73);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 30);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "退出";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // FormSelClose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(260, 120);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonMini);
            this.Controls.Add(this.label1);
            this.Name = "FormSelClose";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private CLabel buttonMini;
        private CLabel buttonClose;
    }
}
