using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label whose lines of text are drawn with extra space between them. The text is wrapped to
    /// the width; each new-line character starts a new line.
    /// </summary>
    public class CLabelLineSpace : Label
    {
        private static int m_nLineSpace = 6;

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush brush = new SolidBrush(ForeColor);
            float y = 0;
            float fLineHeight = Font.GetHeight(g);
            foreach (string strPara in Text.Replace("\r", "").Split('\n'))
            {
                string str = strPara;
                do
                {
                    int nChars = str.Length > 0 ? CLineSearch.fitLine(g, str, Font, Width) : 0;
                    g.DrawString(str.Substring(0, nChars), Font, brush, 0, y, StringFormat.GenericTypographic);
                    str = str.Substring(nChars);
                    y += fLineHeight + m_nLineSpace;
                }
                while (str.Length > 0);
            }
        }
    }
}
