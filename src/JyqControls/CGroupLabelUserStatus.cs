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
        private string m_strOnline = string.Empty;

        public void setTextAll(string text)
        {
            m_strAll = text;
            Invalidate();
        }

        public void setTextOnline(string text)
        {
            m_strOnline = text;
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
            TextRenderer.DrawText(g, "在线" + m_strOnline, Font, rectOnline, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(g, "共" + m_strAll, Font, rectAll, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
