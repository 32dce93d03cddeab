using System;

namespace jallaza.project.jyq.JyqControls
{
    /// <summary>
    /// Multi-line CInput with a choice of border style.
    /// </summary>
    public class CInputMulti : CInput
    {
        public enum EN_TypeStyle
        {
            bottomLine
        }

        public void setStyle(EN_TypeStyle style)
        {
            throw new NotImplementedException();
        }
    }
}
