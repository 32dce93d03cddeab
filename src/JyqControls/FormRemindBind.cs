/*
 * Reminds a logged-in user who has bound neither a mobile number nor an email. checkIsNeedShow
 * decides whether to show the reminder, and it reuses one static instance. The bind button opens
 * the account's web login page in the browser. The other button stores the current time, which
 * hides the reminder for 30 days.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
    public class FormRemindBind : Form
    {
        /// <summary>
        /// Created on first use and kept afterwards. Its position is computed only once, and
        /// because ShowDialog hides a modal form on close rather than disposing it, the same
        /// instance can be shown again.
        /// </summary>
        static private FormRemindBind form;

        private IContainer components;
        private CLabel cLabelBind;
        private CLabel cLabelNotTip;
        private Label label1;
        private Label label2;

        public FormRemindBind()
        {
            InitializeComponent();

            cLabelBind.setSelected(0, 12);
            cLabelNotTip.setSelected(0, 12);

            cLabelBind.Click += cLabelBind_Click;
			cLabelNotTip.Click += cLabelNotTip_Click;
        }

        private void cLabelBind_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // The account is escaped for the query string, and a null account becomes an empty
            // value.
            System.Diagnostics.Process.Start("https://web.notes-service.example/home/login?account=" + Uri.EscapeDataString(ModelData.userConf.cRetUserInfo.account ?? ""));
        }

        private void cLabelNotTip_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            // Stored in this format so that checkIsNeedShow can read it back with DateTime.Parse.
            ModelData.userConf.saveCloseWarningBoxTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        static public void checkIsNeedShow(CRetUserInfo cret)
        {
            if (ModelData.appConf.isLogin())
            {
                if(cret.mobileBindStatus == 0 && cret.emailBindStatus == 0)
                {
                    // For example, a time saved 29 days ago is later than now minus 30 days, so
                    // nothing shows. A time saved 31 days ago is earlier, so the reminder shows
                    // again.
                    if(string.IsNullOrEmpty(cret.closeWarningBoxTime) || DateTime.Now.AddDays(-30) > DateTime.Parse(cret.closeWarningBoxTime))
                    {
                        if (form == null)
                        {
                            form = new FormRemindBind();

                            // Aligns the form to the panel's top and centres it with an 8-pixel
                            // shift. For example, a panel width of 600 and a form width of 300
                            // give an x offset of (600 - 300) / 2 + 8 = 158.
                            form.Location = FormFactory.getMainForm().panelCenter.PointToScreen(Point.Empty) + new Size((FormFactory.getMainForm().panelCenter.Size.Width - form.Width) / 2 + 8, 0);
                            form.StartPosition = FormStartPosition.Manual;
                            form.FormBorderStyle = FormBorderStyle.None;
                        }

                        form.TopLevel = true;
                        form.TopMost = true;

                        FormFactory.getMainForm().setCanOutScreen(false);

                        form.ShowDialog(FormFactory.getMainForm());
                    }
                }
            }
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
            this.cLabelNotTip = new CLabel();
            this.cLabelBind = new CLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 14.25F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.Location = new Point(92, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(85, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "重要提示";
            // 
            // label2
            // 
            this.label2.Location = new Point(21, 43);
            this.label2.Name = "label2";
            this.label2.Size = new Size(251, 67);
            this.label2.TabIndex = 2;
            this.label2.Text = "您目前仍未绑定手机或邮箱，这会导致账号非常不安全，极易导致内容泄露。为了您的资料安全，请绑定手机或邮箱！";
            // 
            // cLabelNotTip
            // 
            this.cLabelNotTip.Cursor = Cursors.Hand;
            this.cLabelNotTip.Location = new Point(167, 113);
            this.cLabelNotTip.Name = "cLabelNotTip";
            this.cLabelNotTip.Size = new Size(81, 32);
            this.cLabelNotTip.TabIndex = 0;
            this.cLabelNotTip.Text = "30天不再提示";
            // 
            // cLabelBind
            // 
            this.cLabelBind.Cursor = Cursors.Hand;
            this.cLabelBind.Location = new Point(38, 113);
            this.cLabelBind.Name = "cLabelBind";
            this.cLabelBind.Size = new Size(81, 32);
            this.cLabelBind.TabIndex = 0;
            this.cLabelBind.Text = "立即绑定";
            // 
            // FormRemindBind
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(284, 168);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cLabelNotTip);
            this.Controls.Add(this.cLabelBind);
            this.Name = "FormRemindBind";
            this.Text = "FormRemindBind";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
