namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// A control that sizes itself to the display scale.
    /// </summary>
    public interface IScaleWidget
    {
        void scaleWidget();
    }
}
