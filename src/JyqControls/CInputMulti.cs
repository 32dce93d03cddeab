using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Multi-line CInput with a choice of border style.
    /// </summary>
    public class CInputMulti : CInput
    {
        public enum EN_TypeStyle
        {
            bottomLine
        }

        private bool m_bBottomLine;

        /// <summary>
        /// bottomLine draws only a line under the text instead of the whole border.
        /// </summary>
        public void setStyle(EN_TypeStyle style)
        {
            m_bBottomLine = style == EN_TypeStyle.bottomLine;
            setNoEdge(m_bBottomLine);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_bBottomLine)
            {
                e.Graphics.DrawLine(new Pen(m_colorEdge), 0, Height - 1, Width, Height - 1);
            }
        }
    }
}
