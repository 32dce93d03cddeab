/*
 * A nickname editing dialog. The confirm button saves non-empty text through ModelData.userConf
 * and closes the dialog with OK. If the box is empty, it shows a tip instead and stays open.
 * OnPaint draws the rounded background and the inner frame itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
	public class FormAltAvatar : Form
	{
		private IContainer components;
		private CLabel buttonSure;
		private CLabel buttonCancel;
		private CInput cInputNick;

		public FormAltAvatar()
		{
			InitializeComponent();

			cInputNick.setTip("请输入修改的昵称");
			cInputNick.BackColor = CStaticData.formMsgBackColor;

			this.AcceptButton = this.buttonSure;
			this.buttonSure.Focus();
			
			this.buttonSure.BackColor = CStaticData.formMsgEdgeInner;
			this.buttonCancel.BackColor = CStaticData.formMsgEdgeInner;

			// These runtime positions and sizes replace the designer values, so layout edits made
			// only in InitializeComponent are overwritten here. The 217x143 size also replaces the
			// 260x120 client size.
			this.buttonSure.Location = new Point(35, buttonSure.Location.Y);
			buttonSure.Size = new Size(54, 28);
			this.buttonCancel.Location = new Point(122, buttonCancel.Location.Y);
			buttonCancel.Size = new Size(54, 28);

			this.Size = new Size(217, 143);
		}

		private void buttonSure_Click(object sender, EventArgs e)
		{
			// Only null or empty text is rejected, so text made of spaces alone is saved.
			if(!string.IsNullOrEmpty(cInputNick.Text))
			{
				ModelData.userConf.saveNick(cInputNick.Text);

				this.DialogResult = DialogResult.OK;
			}
			else
			{
				CTips cTips = new CTips("昵称不能为空！");
				// Centres the tip along the top edge. For example, a form width of 217 and a tip
				// width of 121 give x = (217 - 121) / 2 = 48.
				cTips.Location = new System.Drawing.Point((this.Width - cTips.Width) / 2, 0);
				ctlCommFun.showTips(this, cTips, 0);
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle baseRectangle = new Rectangle(0, 0, this.Width, this.Height);
			g.FillPath(new SolidBrush(CStaticData.formMsgBackColor), CDraw.GetFilletRect(baseRectangle, 10.0f, 10.0f, 10.0f, 10.0f));

			// The frame is inset 5 pixels on every side, so a 217x143 form gets its frame on a
			// 207x133 rectangle starting at (5, 5).
			Rectangle baseRectangleIn = new Rectangle(5, 5, this.Width - 10, this.Height - 10);
			g.DrawPath(new Pen(ModelData.setting.getTitleBackCol(), 2), CDraw.GetFilletRect(baseRectangleIn, 10.0f, 10.0f, 10.0f, 10.0f));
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
			this.buttonSure = new CLabel();
			this.buttonCancel = new CLabel();
			this.cInputNick = new CInput();
			this.SuspendLayout();
			// 
			// buttonSure
			// 
			this.buttonSure.Location = new Point(44, 58);
			this.buttonSure.Name = "buttonSure";
			this.buttonSure.Size = new Size(75, 30);
			this.buttonSure.TabIndex = 1;
			this.buttonSure.Text = "确定";
			this.buttonSure.Click += new EventHandler(this.buttonSure_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new Point(139, 58);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 30);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new EventHandler(this.buttonClose_Click);
			// 
			// cInputNick
			// 
			this.cInputNick.Cursor = Cursors.Hand;
			this.cInputNick.Location = new Point(28, 20);
			this.cInputNick.Multiline = false;
			this.cInputNick.Name = "cInputNick";
			this.cInputNick.Size = new Size(150, 28);
			this.cInputNick.TabIndex = 3;
			// 
			// FormAltAvatar
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(260, 120);
			this.Controls.Add(this.cInputNick);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSure);
			this.Name = "FormAltAvatar";
			this.ResumeLayout(false);
		}
	}
}
