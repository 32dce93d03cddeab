namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Global mouse hook.
    /// </summary>
    public class CMouseHookcs
    {
    }
}
