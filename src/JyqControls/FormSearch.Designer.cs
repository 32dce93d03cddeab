namespace jallaza.project.jyq.JyqControls
{
    partial class FormSearch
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
            this.buttonSearch = new CLabel();
            this.tbContent = new CInput();
            this.radioCur = new System.Windows.Forms.RadioButton();
            this.radioHis = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSaerchCount = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_zeroTip = new System.Windows.Forms.Label();
            this.m_panelContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSearch
            // 
            this.buttonSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSearch.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonSearch.Location = new System.Drawing.Point(216, 23);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(63, 28);
            this.buttonSearch.TabIndex = 17;
            this.buttonSearch.Text = "确定";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // tbContent
            // 
            this.tbContent.Location = new System.Drawing.Point(14, 23);
            this.tbContent.Multiline = false;
            this.tbContent.Name = "tbContent";
            this.tbContent.Size = new System.Drawing.Size(196, 28);
            this.tbContent.TabIndex = 16;
            // 
            // radioCur
            // 
            this.radioCur.AutoSize = true;
            this.radioCur.Location = new System.Drawing.Point(56, 70);
            this.radioCur.Name = "radioCur";
            this.radioCur.Size = new System.Drawing.Size(71, 16);
            this.radioCur.TabIndex = 18;
            this.radioCur.TabStop = true;
            this.radioCur.Text = "现有内容";
            this.radioCur.UseVisualStyleBackColor = true;
            // 
            // radioHis
            // 
            this.radioHis.AutoSize = true;
            this.radioHis.Location = new System.Drawing.Point(158, 70);
            this.radioHis.Name = "radioHis";
            this.radioHis.Size = new System.Drawing.Size(71, 16);
            this.radioHis.TabIndex = 18;
            this.radioHis.TabStop = true;
            this.radioHis.Text = "历史记录";
            this.radioHis.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 139);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(297, 461);
            this.flowLayoutPanel1.TabIndex = 19;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 115);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "搜索到";
            // 
            // labelSaerchCount
            // 
            this.labelSaerchCount.AutoSize = true;
            this.labelSaerchCount.Font = new System.Drawing.Font("宋体", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labelSaerchCount.Location = new System.Drawing.Point(72, 114);
            this.labelSaerchCount.Name = "labelSaerchCount";
            this.labelSaerchCount.Size = new System.Drawing.Size(14, 13);
            this.labelSaerchCount.TabIndex = 20;
            this.labelSaerchCount.Text = "0";
            this.labelSaerchCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(96, 115);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "条数据";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbContent);
            this.panel1.Controls.Add(this.buttonSearch);
            this.panel1.Controls.Add(this.radioCur);
            this.panel1.Controls.Add(this.radioHis);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 96);
            this.panel1.TabIndex = 0;
            // 
            // label_zeroTip
            // 
            this.label_zeroTip.AutoSize = true;
            this.label_zeroTip.Location = new System.Drawing.Point(169, 115);
            this.label_zeroTip.Name = "label_zeroTip";
            this.label_zeroTip.Size = new System.Drawing.Size(125, 12);
            this.label_zeroTip.TabIndex = 20;
            this.label_zeroTip.Text = "可尝试搜索历史记录！";
            this.label_zeroTip.Visible = false;
            // 
            // FormSearch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelSaerchCount);
            this.Controls.Add(this.label_zeroTip);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FormSearch";
            this.Size = new System.Drawing.Size(300, 600);
            this.m_panelContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CLabel buttonSearch;
        private CInput tbContent;
        private System.Windows.Forms.RadioButton radioCur;
        private System.Windows.Forms.RadioButton radioHis;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSaerchCount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_zeroTip;
    }
}
