using jallaza.project.jyq.Bussiness;
using System.Drawing;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Text box of an editor line that can show its text as completed.
    /// </summary>
    public class CTextBox : TextBox
    {
        public CTextBox()
        {
            // The editor line gives its own menu; Mono's text box would show its own first.
            ContextMenu = null;
        }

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

        /// <summary>
        /// Keeps CCtrData.s_KeyCtrDown with the Ctrl key, which a Ctrl+click on a line reads.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            CCtrData.s_KeyCtrDown = e.Control;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            CCtrData.s_KeyCtrDown = e.Control;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Enter or Ctrl+Enter that no handler took puts a "\r\n" line break, the one the lines
        /// hold; Mono's own text box would put "\n".
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && (e.KeyChar == '\r' || e.KeyChar == '\n') && Multiline && !ReadOnly)
            {
                SelectedText = "\r\n";
                e.Handled = true;
            }
        }
    }
}
