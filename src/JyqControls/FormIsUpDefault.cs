/*
 * Asks after login whether local data should be pushed to the server. The yes button reloads the
 * main data and settings from files, renames the default tag and uploads both. The no button only
 * closes the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
	public class FormIsUpDefault : Form
	{
		private IContainer components;
		private Label label1;
		private Label label2;
		private CLabel cLabelSure;
		private CLabel cLabelNo;
		private Label labelLine;

		public FormIsUpDefault()
		{
			InitializeComponent();

			labelLine.BackColor = Color.FromArgb(228, 228, 227);
			cLabelSure.setSelected(0, 12);
			cLabelNo.setUnSelected();

			this.cLabelSure.Click += cLabelSure_Click;
			this.cLabelNo.setUnSelected();
			this.cLabelNo.Click += cLabelNo_Click;
		}
		
		public static void checkIfUpdefault()
		{
		}
		
		private void cLabelSure_Click(object sender, EventArgs e)
		{
			string strUserKey = ModelData.appConf.userKey;
			string strUserId = ModelData.appConf.userId;
			
			// The user id and key are blank only while the two files load, and they are restored
			// before the uploads. So the loads run without the logged-in identity, and the server
			// calls run with it.
			ModelData.appConf.userId = "";
			ModelData.appConf.userKey = "";

			ModelData.modelMain = ModelMain.getDataFromFile(0);
			ModelData.modelMain.setAllAltered();

			ModelData.setting = CSetting.getSettingFromFile().data;
			
			
			// FindIndex returns only the first match, so at most one tag named 默认 is renamed. If
			// there is no match, nothing changes.
			int nIndex = ModelData.modelMain.data.FindIndex(c => c.tag.text == "默认");
			if (nIndex != -1)
			  ModelData.modelMain.data[nIndex].tag.text = "本地默认";
			
			ModelData.appConf.userId = strUserId;
			ModelData.appConf.userKey = strUserKey;

			ModelData.modelMain.setDataToServLock();
			CSetting.setSettingToServ(ModelData.setting);
			
			this.DialogResult = DialogResult.OK;
		}
		
		private void cLabelNo_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.label2 = new Label();
			this.cLabelSure = new CLabel();
			this.cLabelNo = new CLabel();
			this.labelLine = new Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(82, 38);
			this.label1.Margin = new Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(110, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "登录成功！";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(10, 100);
			this.label2.Margin = new Padding(4, 0, 4, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(290, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "是否把本地数据同步到服务器？";
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// cLabelSure
			// 
			this.cLabelSure.Font = new Font("Arial Narrow", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			this.cLabelSure.Location = new Point(53, 151);
			this.cLabelSure.Name = "cLabelSure";
			this.cLabelSure.Size = new Size(88, 34);
			this.cLabelSure.TabIndex = 1;
			this.cLabelSure.Text = "是，请同步";
			// 
			// cLabelNo
			// 
			this.cLabelNo.Font = new Font("Arial Narrow", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			this.cLabelNo.Location = new Point(184, 151);
			this.cLabelNo.Name = "cLabelNo";
			this.cLabelNo.Size = new Size(88, 34);
			this.cLabelNo.TabIndex = 1;
			this.cLabelNo.Text = "否，不同步";
			// 
			// labelLine
			// 
			this.labelLine.Location = new Point(20, 85);
			this.labelLine.Margin = new Padding(4, 0, 4, 0);
			this.labelLine.Name = "labelLine";
			this.labelLine.Size = new Size(260, 2);
			this.labelLine.TabIndex = 0;
			this.labelLine.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// FormIsUpDefault
			// 
			this.AutoScaleDimensions = new SizeF(9F, 23F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(284, 223);
			this.Controls.Add(this.cLabelNo);
			this.Controls.Add(this.cLabelSure);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelLine);
			this.Controls.Add(this.label1);
			this.Font = new Font("Arial Narrow", 16F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			this.Margin = new Padding(4, 7, 4, 7);
			this.Name = "FormIsUpDefault";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
