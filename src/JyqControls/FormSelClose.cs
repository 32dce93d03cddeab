/*
 * Small rounded dialog that either hides the main window, taking it off the taskbar, or closes it.
 * Both buttons set DialogResult to OK, which ends a ShowDialog call, so the caller gets OK
 * whichever was picked.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormSelClose : Form
    {
        public FormSelClose()
        {
            InitializeComponent();
            this.AcceptButton = this.buttonMini;
            this.label1.BackColor = Color.Transparent;
            this.buttonMini.Focus();
            this.buttonClose.BackColor = CStaticData.formMsgEdgeInner;
            this.buttonMini.BackColor = CStaticData.formMsgEdgeInner;
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            // The window is clipped to a 10-pixel rounded rectangle taken from its size at
            // construction, so the corners outside the drawn frame are cut off.
            this.Region = new Region(CDraw.GetFilletRect(rect, 10, 10, 10, 10));
        }

        private void buttonMini_Click(object sender, EventArgs e)
        {
            FormFactory.getMainForm().ShowInTaskbar = false;
            FormFactory.getMainForm().Hide();
            this.DialogResult = DialogResult.OK;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            FormFactory.getMainForm().Close();
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Fills the rounded background, then draws a 2-pixel border in the title colour, inset 5
        /// pixels on each side.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            graph.FillPath(new SolidBrush(CStaticData.formMsgBackColor),
                CDraw.GetFilletRect(rect, 10, 10, 10, 10));

            Rectangle rect2 = new Rectangle(5, 5, this.Width - 10, this.Height - 10);
            Pen pen = new Pen(ModelData.setting.getTitleBackCol(), 2);
            graph.DrawPath(pen, CDraw.GetFilletRect(rect2, 10, 10, 10, 10));

        }
    }
}
