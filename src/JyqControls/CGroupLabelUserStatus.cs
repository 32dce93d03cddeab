using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label showing how many members a team has and how many of them are online: the online
    /// count on green in the left half, the member count on grey in the right half.
    /// </summary>
    public class CGroupLabelUserStatus : Label
    {
        private string m_strAll = string.Empty;

        public void setTextAll(string text)
        {
            m_strAll = text;
            Invalidate();
        }

        /// <summary>
        /// The online half shows Text, so a caller may set the count here or set Text itself.
        /// </summary>
        public void setTextOnline(string text)
        {
            Text = "在线" + text;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int nHalf = Width / 2;
            Rectangle rectOnline = new Rectangle(0, 0, nHalf, Height);
            Rectangle rectAll = new Rectangle(nHalf, 0, Width - nHalf, Height);
            g.FillRectangle(new SolidBrush(Color.Green), rectOnline);
            g.FillRectangle(new SolidBrush(Color.Gray), rectAll);
            TextRenderer.DrawText(g, Text, Font, rectOnline, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(g, "共" + m_strAll, Font, rectAll, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
