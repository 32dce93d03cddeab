/*
 * A small popup control offers three choices: log in once, log in with auto-login, or go back. The
 * first two set the shared login form's auto-login flag and then call its thirdLogin, so the flag
 * is in place before that call. Every choice hides the control afterwards. The control clips
 * itself to a path from CDraw.GetFilletRect and paints its own fill and an inset border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Permissions;




using System.Timers;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Bussiness;




/**
*登录窗体，登录方式选择
*/
namespace jallaza.project.jyq.JyqControls.window
{
    class CThirdLoginSel : UserControl
    {
        private CLabel m_labelOnce;
        private CLabel m_labelAuto;
        private CLabel m_labelCancel;

        /// <summary>
        /// The three labels sit on one row at y=50, spaced 70 px apart at design size.
        /// </summary>
        public CThirdLoginSel()
        {

            this.Size = new Size(220, 120);

            int locY = 50;

            m_labelOnce = new CLabel();
            m_labelOnce.Location = new Point(20, locY);
            m_labelOnce.Size = new Size(60, 25);
            m_labelOnce.Text = "登陆一次";
            m_labelOnce.BackColor = CStaticData.formMsgEdgeInner;
            this.Controls.Add(m_labelOnce);
            m_labelOnce.Click += new EventHandler(this.labelOnce_Click);

            m_labelAuto = new CLabel();
            m_labelAuto.Location = new Point(90, locY);
            m_labelAuto.Size = new Size(60, 25);
            m_labelAuto.Text = "自动登陆";
            m_labelAuto.BackColor = CStaticData.formMsgEdgeInner;
            this.Controls.Add(m_labelAuto);
            m_labelAuto.Click += new EventHandler(this.labelAuto_Click);


            m_labelCancel = new CLabel();
            m_labelCancel.Location = new Point(160, locY);
            m_labelCancel.Size = new Size(40, 25);
            m_labelCancel.Text = "返回";
            m_labelCancel.BackColor = CStaticData.formMsgEdgeInner;
            this.Controls.Add(m_labelCancel);
            m_labelCancel.Click += new EventHandler(this.labelCancel_Click);


            this.BackColor = FormSkin.s_colorFixed;


            CWidgetScale.scaleWidget(this, false, 3);

            // The clip region is built after scaling, so it follows the scaled Width and Height
            // rather than the 220x120 design size.
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            this.Region = new Region(CDraw.GetFilletRect(rect, 10f, 10f, 10f, 10f));

        }



        void labelOnce_Click(object sender, EventArgs arg)
        {
            // The flag is set before thirdLogin, so that call sees the new setting on the shared
            // FormFactory.s_FormLogin instance.
            FormFactory.s_FormLogin.setAutoLogin(false);
            FormFactory.s_FormLogin.thirdLogin();
            this.Hide();
        }


        void labelAuto_Click(object sender, EventArgs arg)
        {
            FormFactory.s_FormLogin.setAutoLogin(true);
            FormFactory.s_FormLogin.thirdLogin();
            this.Hide();
        }


        void labelCancel_Click(object sender, EventArgs arg)
        {
            // Only hides the control; the login form's auto-login setting stays as it was.
            this.Hide();
        }


       

        /**
        * 绘制图形边界
        */
        protected override void OnPaint(PaintEventArgs e)
        {
            int pad = CStaticData.winPadding.All;

            Graphics g = e.Graphics;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect1 = new Rectangle(0, 0, this.Width, this.Height);

            Brush brush = new SolidBrush(CStaticData.formMsgBackColor);
            g.FillPath(brush, CDraw.GetFilletRect(rect1, 10f, 10f, 10f, 10f));

            // The border rectangle is inset 5 px on each side, so at 220x120 it is 210x110 at
            // (5,5), and the 2 px pen stays inside the clip region.
            Rectangle rect2 = new Rectangle(5, 5, this.Width - 10, this.Height - 10);
            g.DrawPath(new Pen(ModelData.setting.getTitleBackCol(), 2f), CDraw.GetFilletRect(rect2, 10f, 10f, 10f, 10f));



        }
    }


}
