namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// A window or control that takes the colours or the image of a skin.
    /// </summary>
    public interface IChangeSkin
    {
        void setBColor(CSColorSkin cSColorSkin);
        void setBImg(CImgSkin cImgSkin);
    }
}
