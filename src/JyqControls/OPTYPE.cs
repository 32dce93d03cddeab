namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Kind of a change reported in MainEditorControl.CItemAlter.type.
    /// </summary>
    public enum OPTYPE
    {
        DELETE = 100
    }
}
