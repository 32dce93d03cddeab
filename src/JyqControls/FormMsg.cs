/*
 * Shows a rounded message panel with a text line and one or two clickable buttons. The constructor
 * clips the control to a rounded region, and setType then picks the button layout. A confirm click
 * hides the panel, or its parent when bDia is set. It then passes the label text to the parent if
 * the parent implements IMsgCallBack, and finally runs actionSureCick once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormMsg : UserControl
    {
        /// <summary>
        /// When true, both buttons hide the parent container instead of this control.
        /// </summary>
        public bool bDia = false;

        /// <summary>
        /// Runs after a confirm click and is then cleared, so it must be set again before each
        /// showing.
        /// </summary>
        public System.Action actionSureCick;

        public FormMsg()
        {
            InitializeComponent();
            this.BackColor = System.Drawing.Color.Transparent;

            cLabel1.BackColor = CStaticData.formMsgEdgeInner;
            cLabelQuit.BackColor = CStaticData.formMsgEdgeInner;

            // Starts with one button; setType(1) or setType(2) shows the second.
            cLabelQuit.Hide();

            CWidgetScale.scaleWidget(this,false,3);

            // Width and Height are read after scaleWidget runs, so the rounded clip follows the
            // size it leaves.
            Rectangle rect = new Rectangle(0, 0, Width, Height);

            Region = new Region(CDraw.GetFilletRect(rect, 10,10,10,10));
        }

        public void setText(string val, bool alignLeft = false)
        {
            label1.Text = val;

            if (alignLeft)
            {
                label1.TextAlign = ContentAlignment.MiddleLeft;
            }
            else
            {
                label1.TextAlign = ContentAlignment.MiddleCenter;
            }
            
        }

        private void cLabel1_Click(object sender, EventArgs e)
        {
            if (bDia)
            {
                Parent.Hide();
            }
            else
            {
                Hide();
            }

            // The parent is notified only after hiding, and only if its type implements
            // IMsgCallBack.
            if (typeof(IMsgCallBack).IsAssignableFrom(Parent.GetType()))
            {
                IMsgCallBack imcb = (IMsgCallBack)Parent;

                imcb?.msgSureCallBack(label1.Text);
            }

            if (actionSureCick!=null)
            {
                actionSureCick();
                // Clearing after the call keeps a later confirm click from repeating the same
                // action.
                actionSureCick = null;
            }
        }

        private void cLabelQuit_Click(object sender, EventArgs e)
        {
            if (bDia)
            {
                Parent.Hide();
            }
            else
            {
                Hide();
            }
        }

        public void setType(int type)
        {
            switch (type)
            {
                // Any type other than 0, 1 or 2 leaves the current layout unchanged.
                case 0:
                    cLabel1.Text = "确定";
                    cLabel1.Location = new Point(CWidgetScale.getScale(81), cLabel1.Location.Y);
                    cLabel1.Width = CWidgetScale.getScale(54);

                    cLabelQuit.Hide();
                    break;
                case 1:
                    cLabel1.Text = "确定";
                    cLabel1.Width = CWidgetScale.getScale(54);
                    cLabelQuit.Text = "取消";

                    cLabel1.Location = new Point(CWidgetScale.getScale(54), cLabel1.Location.Y);
                    // Y is copied from cLabel1 so both buttons share one row.
                    cLabelQuit.Location = new Point(CWidgetScale.getScale(110), cLabel1.Location.Y);
                    cLabelQuit.Show();
                    break;
                case 2:
                    cLabel1.Text = "解決方案";
                    cLabel1.Width = CWidgetScale.getScale(90);
                    cLabel1.Location = new Point(CWidgetScale.getScale(110), cLabel1.Location.Y);

                    // This button still uses cLabelQuit_Click, which only hides the panel and
                    // fires no callback.
                    cLabelQuit.Text = "确定";
                    cLabelQuit.Location = new Point(CWidgetScale.getScale(34), cLabel1.Location.Y);
                    cLabelQuit.Show();

                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle rect = new Rectangle(0, 0, Width, Height);

            g.FillPath(new SolidBrush(CStaticData.formMsgBackColor), CDraw.GetFilletRect(rect, 10,10,10,10));

            // The 5-pixel inset keeps the 2-pixel border inside the rounded clip region.
            Rectangle rectM = new Rectangle(5, 5, Width-10, Height-10);

            g.DrawPath(new Pen(ModelData.setting.getTitleBackCol(),2F), CDraw.GetFilletRect(rectM, 10,10,10,10));
        }

    }
}
