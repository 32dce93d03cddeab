using jallaza.project.jyq.Bussiness;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label drawn as a shadow along one edge. Made without a type it is a plain label in its
    /// BackColor.
    /// </summary>
    public class CShadow : Label
    {
        public enum EN_Type
        {
            bottom
        }

        EN_Type m_type;
        bool m_bShadow;

        public CShadow()
        {
        }

        public CShadow(EN_Type type)
        {
            m_type = type;
            m_bShadow = true;
        }

        /// <summary>
        /// The bottom shadow fades from CStaticData.shadow_colorGray at the top edge to nothing at
        /// the bottom, so it falls on what lies below the control above it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_bShadow && m_type == EN_Type.bottom && Height > 0)
            {
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, Height),
                    CStaticData.shadow_colorGray, Color.FromArgb(0, 0, 0, 0)))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
        }
    }
}
