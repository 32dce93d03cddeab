using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Base of the small pop-up controls that follow the skin: they take the skin's menu colour,
    /// for an image skin too.
    /// </summary>
    public class CSubUserCtrSkin : UserControl, IChangeSkin
    {
        public void setBColor(CSColorSkin cSColorSkin)
        {
            BackColor = cSColorSkin.colorMenuBack;
        }

        public void setBImg(CImgSkin cImgSkin)
        {
            BackColor = cImgSkin.colorMenuBack;
        }
    }
}
