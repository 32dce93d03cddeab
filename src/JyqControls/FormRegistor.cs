namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Registration view, shown in the main window's center panel by FormFactory.
    /// </summary>
    public class FormRegistor : CWinBase
    {
    }
}
