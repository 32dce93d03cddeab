/*
 * Draws a small clickable badge: a rounded rectangle filled with the back colour, a fixed caption,
 * and, when a positive message count is set, a red circle holding that count capped at 99. Setting
 * msgCount stores the value and invalidates the control, so the next OnPaint redraws with the new
 * count. All offsets and font sizes go through CWidgetScale.getScale, so they follow the widget
 * scaling.
 */
using System;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;
using System.Drawing;
using jallaza.project.jyq.Models;
using System.Windows.Forms.VisualStyles;
using System.Linq.Expressions;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.Resources;

namespace jallaza.project.jyq.JyqControls
{
    public class LogoControl : UserControl
    {
        /// <summary>
        /// Read by OnPaint: zero centres the caption and hides the badge, and any positive value
        /// shows the badge.
        /// </summary>
        public int m_msgCount = 0;
        public int msgCount {
            set {
                m_msgCount = value;
                Invalidate();
                Console.WriteLine("LogoControl   " + m_msgCount.ToString());
            }
        }
        public LogoControl()
        {
            Size = new Size(70, 26);
            Cursor = Cursors.Hand;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Painting fills with base.BackColor, so a colour set here still colours the rounded
        /// rectangle even though this getter reports Color.Empty.
        /// </summary>
        public override Color BackColor {
            get {
                return Color.Empty;
            }
            set {
                base.BackColor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            var rC = new Rectangle(0, 0, Width, Height);
            CDraw.fillRRect(rC, e.Graphics, 10, base.BackColor, 0);
            var xStart = CWidgetScale.getScale(4);
            var yStart = xStart;
            var font = new Font("微软雅黑", CWidgetScale.getScale(15), FontStyle.Regular, GraphicsUnit.Pixel);
            var brush = new SolidBrush(ForeColor);
            // With no badge the caption is centred horizontally; for Width 70 and a measured
            // caption width of 50, xStart becomes (70 - 50) / 2 = 10.
            if (m_msgCount == 0) {
                //居中
                xStart = (int) (Width - graphics.MeasureString("敬业签", font, 100, StringFormat.GenericTypographic).Width) / 2;
            }
            graphics.DrawString("敬业签", font, brush, xStart, yStart, StringFormat.GenericTypographic);
            // Drawing the same text again one pixel to the right thickens the strokes into a faux
            // bold.
            graphics.DrawString("敬业签", font, brush, xStart+1, yStart, StringFormat.GenericTypographic);

            //消息数绘制
            if (m_msgCount > 0) {
                // Counts above 99 are shown as 99, so at most two digits have to fit the 14-unit
                // circle.
                var count = m_msgCount > 99 ? 99 : m_msgCount;
                var ellipseSize = CWidgetScale.getScale(14);
                var rM = new Rectangle(Width - CWidgetScale.getScale(19), CWidgetScale.getScale(2), ellipseSize, ellipseSize);
                var aBrush = new SolidBrush(Color.Red);
                graphics.FillEllipse(aBrush, rM);

                var nBrush = new SolidBrush(Color.White);
                var fontM = new Font("微软雅黑", CWidgetScale.getScale(10), FontStyle.Regular, GraphicsUnit.Pixel);
                var sizeN = graphics.MeasureString(count.ToString(), fontM);
                graphics.DrawString(count.ToString(), fontM, nBrush, rM.X + (rM.Width - sizeN.Width) / 2, rM.Y + (rM.Height - sizeN.Height) / 2);
                aBrush.Dispose();
                nBrush.Dispose();
                fontM.Dispose();
            }
            font.Dispose();
            brush.Dispose();
        }
    }
}
