/*
 * Shows the notice that is displayed in place of the log timeline while the user is logged out;
 * its button opens the shared login form through FormFactory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class CLogNeedLogin : UserControl
    {
        public CLogNeedLogin()
        {
            InitializeComponent();
            button1.BackgroundImageLayout = ImageLayout.Zoom;
            labelText.ForeColor = Color.FromArgb(0x66, 0x65, 0x65);
            CWidgetScale.scaleWidget(this, true, 3);
        }

       

        private void button1_Click(object sender, EventArgs e)
        {
            FormFactory.showForm<FormLogin>(ref FormFactory.s_FormLogin);
        }
    }
}
