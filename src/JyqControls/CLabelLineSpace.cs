using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Label whose lines of text are drawn with extra space between them.
    /// </summary>
    public class CLabelLineSpace : Label
    {
    }
}
