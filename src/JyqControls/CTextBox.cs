using System;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Text box of an editor line that can show its text as completed.
    /// </summary>
    public class CTextBox : TextBox
    {
        public void setComplete(bool bComplete, Color colorText)
        {
            throw new NotImplementedException();
        }
    }
}
