/*
 * A small gray control that sizes itself once, in its constructor, to fit the given text with the
 * control's font, then paints that text with a 5-pixel inset.
 */
using jallaza.project.jyq.Tools;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class CTips : UserControl
    {
        string m_strTip;
        public CTips(string strTip)
        {
            m_strTip = strTip;
            this.BackColor = Color.Gray;
            this.ForeColor = Color.Black;
            // The 10-pixel padding gives a 5-pixel margin on each side, matching the (5, 5) draw
            // origin in OnPaint; for example, text measuring 80×13 gives an 90×23 control. A later
            // Font change does not resize it.
            using (Graphics g = this.CreateGraphics())
                this.Size = g.MeasureString(m_strTip, this.Font).ToSize() + new Size(10, 10);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(this.BackColor);
            graphics.DrawString(m_strTip, this.Font, new SolidBrush(this.ForeColor), new Point(5, 5));
        }
    }
}
