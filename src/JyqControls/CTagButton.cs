using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Icon button of the tag column.
    /// </summary>
    public class CTagButton : UserControl
    {
    }
}
