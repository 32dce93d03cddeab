/*
 * Draws a clickable tab label with an optional icon, centred text and a 3-pixel underline in the
 * selection colour while selected. Setting Selected changes the text colour, picks the image
 * OnPaint should draw and invalidates the control, so OnPaint redraws with the new state. The
 * Image and ImageSel setters only store images. If Image is assigned after Selected was set,
 * m_imgDraw stays unchanged until Selected is set again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    class CTab : Label
    {
        public CTab():base()
        {
            // The size is given in pixels, not points, so the text height stays at 16 pixels
            // whatever the display scaling.
            Font = new Font("微软雅黑", 16, FontStyle.Regular, GraphicsUnit.Pixel);
            Cursor = Cursors.Hand;
        }

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}
		private bool m_isSelected;
        public bool Selected
        {
            get { return m_isSelected; }
            set
            {
                m_isSelected = value;
                if (m_isSelected)
                {
                    ForeColor = CLabel.s_colorSel0 ;
                    // The selected image is swapped in only when a normal image exists. If
                    // ImageSel was never set, m_imgDraw becomes null and OnPaint falls back to the
                    // normal image.
                    if (m_imgOri != null)
                    {
                        m_imgDraw = m_imgSel;
                    }
                }
                else
                {
                    ForeColor = Color.Black;
                    m_imgDraw = m_imgOri;
                }
                Invalidate();
            }
        }

        private Image m_imgDraw;
        private Image m_imgOri;
        public new Image Image { get { return null; } set { m_imgOri=value; } }
        private Image m_imgSel;
        public Image ImageSel { get { return m_imgSel; } set { m_imgSel = value; } }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g=e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            SizeF sizeText = g.MeasureString(this.Text, this.Font);
            // X1 centres the text alone. With an icon, the text is pushed right by the icon width,
            // e.g. width 100, text 40 gives X1 = 30, and a 20-pixel icon moves the text to 50.
            int X1=(int)(Size.Width - sizeText.Width) / 2, X = X1;

            if (m_imgOri != null)
            {
                //绘制图片
                Image img = m_imgDraw != null ? m_imgDraw : m_imgOri;
                // The icon is drawn at its scaled size, 2 pixels left of X1 and 5 pixels above the
                // vertical centre.
                Size size = CWidgetScale.getScaleSize(img.Size);
				Point location = new Point(X1-2, (this.Height - size.Height) / 2-5);
				g.DrawImage(img, new Rectangle(location,size));
                X += size.Width;
            }
            using (Brush brushText = new SolidBrush(ForeColor))
                g.DrawString(Text, Font, brushText,new Point(X, (int)(Size.Height - sizeText.Height) / 2));

            // The underline covers the bottom 3 pixel rows, starting at X1 and spanning the text
            // width plus the unscaled width of the normal image.
            Rectangle rect = new Rectangle(X1, this.Size.Height - 3, (int)sizeText.Width + (m_imgOri != null ? m_imgOri.Width : 0), 3);
            if (m_isSelected)
            {
                using (Brush brush = new SolidBrush(CLabel.s_colorSel0))
                    g.FillRectangle(brush, rect);
            }
        }
    }
}
