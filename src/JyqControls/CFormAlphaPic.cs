using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Dialog that shows its BackgroundImage, a picture with transparency, on black in the middle
    /// of the screen. A click closes it.
    /// </summary>
    public class CFormAlphaPic : Form
    {
        public CFormAlphaPic()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackColor = Color.Black;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Close();
        }
    }
}
