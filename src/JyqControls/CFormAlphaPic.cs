using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Dialog that shows its BackgroundImage, a picture with transparency, on black over the middle
    /// of the window that opens it. A click closes it.
    /// </summary>
    public class CFormAlphaPic : Form
    {
        public CFormAlphaPic()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackgroundImageLayout = ImageLayout.Stretch;
            BackColor = Color.Black;
        }

        /// <summary>
        /// Opened without an owner, it goes over the window that was active.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Form form = Owner ?? ActiveForm;
            if (form != null && form != this)
            {
                Location = new Point(form.Left + (form.Width - Width) / 2, form.Top + (form.Height - Height) / 2);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Close();
        }
    }
}
