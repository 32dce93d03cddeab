/*
 * A rounded popup panel that shows a fixed image with two captions and a close label. setType
 * switches the second caption between two texts, and OnPaint draws the rounded background and
 * border.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.window
{
    public partial class CWxGzh : UserControl
    {
        public CWxGzh()
        {
            InitializeComponent();
            this.labelImg.Image = global::jallaza.project.jyq.Resources.Resource1.userInfo_wxGzh;
            this.cLabel1.BackColor = CStaticData.formMsgEdgeInner;
        }

        /// <summary>
        /// Only 0 selects the first text, and any other value selects the second.
        /// </summary>
        public void setType(int type = 0)
        {
            if(type == 0)
            {
                this.label1.Text = "绑定微信提醒";
            }
            else
            {
                this.label1.Text = "注销微信提醒";
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            g.FillPath(new SolidBrush(CStaticData.formMsgBackColor), Tools.CDraw.GetFilletRect(rect, 10, 10, 10, 10));
            // Inset by 5 px on each side so the 2 px border lies inside the filled shape; 245x260
            // gives a 235x250 rectangle at (5,5).
            Rectangle rect2 = new Rectangle(5, 5, this.Width - 10, this.Height - 10);
            g.DrawPath(new Pen(Models.ModelData.setting.getTitleBackCol(), 2),  (Tools.CDraw.GetFilletRect(rect2, 10, 10, 10, 10)));
        }

        private void cLabel1_Click(object sender, EventArgs e)
        {
            // A null Parent gives null here, and the control then hides only itself.
            var form = (CForm)this.Parent;
            if(form != null)
            {
                this.Parent.Hide();
            }
            else
            {
                this.Hide();
            }
        }
    }
}
