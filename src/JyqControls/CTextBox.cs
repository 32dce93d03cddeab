using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Text box of an editor line that can show its text as completed.
    /// </summary>
    public class CTextBox : TextBox
    {
        /// <summary>
        /// A completed text is struck through in grey and can no longer be edited; otherwise it
        /// takes colorText again.
        /// </summary>
        public void setComplete(bool bComplete, Color colorText)
        {
            Font = new Font(Font, bComplete ? FontStyle.Strikeout : FontStyle.Regular);
            ForeColor = bComplete ? Color.Gray : colorText;
            ReadOnly = bComplete;
        }
    }
}
