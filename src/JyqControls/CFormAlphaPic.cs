using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Dialog that shows its BackgroundImage, a picture with transparency, over the window that
    /// opens it. Black is the transparency key, so the clear parts of the picture (drawn on black)
    /// show what lies below. A click closes it.
    /// </summary>
    public class CFormAlphaPic : Form
    {
        public CFormAlphaPic()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackColor = Color.Black;
            TransparencyKey = Color.Black;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Close();
        }
    }
}
