using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Icon button of the tag column: its BackColor with its BackgroundImage on it.
    /// </summary>
    public class CTagButton : UserControl
    {
        public CTagButton()
        {
            Cursor = Cursors.Hand;
        }
    }
}
