using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Base of the small pop-up controls that follow the skin.
    /// </summary>
    public class CSubUserCtrSkin : UserControl, IChangeSkin
    {
        public void setBColor(CSColorSkin cSColorSkin)
        {
            throw new NotImplementedException();
        }

        public void setBImg(CImgSkin cImgSkin)
        {
            throw new NotImplementedException();
        }
    }
}
