namespace jallaza.project.jyq.JyqControls
{
    partial class FormAddFontColor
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
            this.buttonDel = new jallaza.project.jyq.JyqControls.CLabel();
            this.SuspendLayout();
            // 
            // buttonDel
            // 
            this.buttonDel.AutoSize = true;
            this.buttonDel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonDel.Location = new System.Drawing.Point(193, 143);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(60, 30);
            this.buttonDel.TabIndex = 19;
            this.buttonDel.Text = "取消";
            // 
            // FormAddFontColor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.buttonDel);
            this.Name = "FormAddFontColor";
            this.Size = new System.Drawing.Size(300, 200);
            this.Load += new System.EventHandler(this.FormAddFontColor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private jallaza.project.jyq.JyqControls.CLabel buttonDel;
    }
}
